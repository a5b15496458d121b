// Stand-ins of outside libraries that the source names only in a using: an empty namespace each
// (a namespace needs a type to exist).
namespace P31 {
    internal static class P31Placeholder {
    }
}

namespace UniRx {
    internal static class UniRxPlaceholder {
    }
}

namespace Facebook.Unity {
    internal static class FacebookUnityPlaceholder {
    }
}

namespace OpenCoding.Commons {
    internal static class OpenCodingCommonsPlaceholder {
    }
}

namespace CielaSpike {
    internal static class CielaSpikePlaceholder {
    }
}

namespace Synetro.Social.Platform {
    internal static class SynetroSocialPlatformPlaceholder {
    }
}

namespace Fibers.Actions {
    internal static class FibersActionsPlaceholder {
    }
}
