// Stand-in of the Unity engine: the namespaces UnityEngine.UI, UnityEngine.Serialization and
// UnityEngine.SceneManagement, named by scripts' usings only.
namespace UnityEngine.UI {
}

namespace UnityEngine.Serialization {
}

namespace UnityEngine.SceneManagement {
}
