// Stand-ins of outside libraries that the source names only in a using: an empty namespace each.
namespace P31 {
}

namespace UniRx {
}

namespace Facebook.Unity {
}

namespace OpenCoding.Commons {
}

namespace CielaSpike {
}

namespace Synetro.Social.Platform {
}

namespace Fibers.Actions {
}
