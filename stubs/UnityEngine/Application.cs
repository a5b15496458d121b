// Stand-in of the Unity engine: Application (always playing, never the editor).
namespace UnityEngine {
    public static class Application {
        public static bool isPlaying {
            get { return true; }
        }
    }
}
