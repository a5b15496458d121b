// Stand-in of the Unity engine: Input, the mouse as the host sets it (EngineLoop.SetMouse).
namespace UnityEngine {
    public static class Input {
        private static bool pressed;
        private static bool pressedLastFrame;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) {
            // Only button 0 can read as pressed here; Unity also reports buttons 1 and 2.
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonDown(int button) {
            return button == 0 && pressed && !pressedLastFrame;
        }

        internal static void Set(Vector3 position, bool down) {
            mousePosition = position;
            pressed = down;
        }

        internal static void EndFrame() {
            pressedLastFrame = pressed;
        }

        internal static void Reset() {
            mousePosition = Vector3.zero;
            pressed = false;
            pressedLastFrame = false;
        }
    }
}
