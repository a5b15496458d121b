// Stand-in of the Unity engine: Application (always playing, never the editor).
using System.IO;

namespace UnityEngine {
    public static class Application {
        public static bool isPlaying {
            get { return true; }
        }

        /// <summary>EngineLoop.SettingsFolder, or the temporary folder when none is set.</summary>
        public static string persistentDataPath {
            get { return EngineLoop.SettingsFolder ?? Path.GetTempPath(); }
        }
    }
}
