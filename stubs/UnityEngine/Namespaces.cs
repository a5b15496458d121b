// Stand-in of the Unity engine: the namespaces UnityEngine.UI, UnityEngine.Serialization and
// UnityEngine.SceneManagement, named by scripts' usings only (a namespace needs a type to exist).
namespace UnityEngine.UI {
    internal static class UnityEngineUIPlaceholder {
    }
}

namespace UnityEngine.Serialization {
    internal static class UnityEngineSerializationPlaceholder {
    }
}

namespace UnityEngine.SceneManagement {
    internal static class UnityEngineSceneManagementPlaceholder {
    }
}
