// Stand-in of the device's on-screen keyboard (Unity's TouchScreenKeyboard): the host types into
// the open keyboard and presses done or cancel.
namespace UnityEngine {
    public class TouchScreenKeyboard {
        public enum Status {
            Visible,
            Done,
            Canceled
        }

        /// <summary>Host side: the keyboard on screen, or null.</summary>
        public static TouchScreenKeyboard Current { get; private set; }

        public string text { get; set; }

        public Status status { get; private set; }

        public static TouchScreenKeyboard Open(string text) {
            Current = new TouchScreenKeyboard();
            Current.text = text;
            return Current;
        }

        /// <summary>Host side: the user closes the keyboard with done (or cancel).</summary>
        public void Close(bool done) {
            status = done ? Status.Done : Status.Canceled;
            if (Current == this) {
                Current = null;
            }
        }
    }
}
