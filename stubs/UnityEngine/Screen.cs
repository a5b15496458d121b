// Stand-in of the Unity engine: Screen, sized by the host (EngineLoop.SetScreenSize; 1080 x 1920 by default).
namespace UnityEngine {
    public static class Screen {
        static Screen() {
            Reset();
        }

        public static int width { get; private set; }

        public static int height { get; private set; }

        internal static void Set(int w, int h) {
            width = w;
            height = h;
        }

        internal static void Reset() {
            Set(1080, 1920);
        }
    }
}
