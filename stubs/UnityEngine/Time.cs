// Stand-in of the Unity engine: Time, advanced by EngineLoop.Frame.
namespace UnityEngine {
    public static class Time {
        static Time() {
            Reset();
        }

        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float timeScale { get; set; }

        internal static void Advance(float dt) {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset() {
            timeScale = 1f;
            deltaTime = 0f;
            time = 0f;
            unscaledDeltaTime = 0f;
        }
    }
}
