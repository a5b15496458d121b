// Stand-in of the Unity engine: Animation, a component whose clips the stand-in does not hold:
// Play starts nothing, so it is never playing.
namespace UnityEngine {
    public sealed class Animation : Behaviour {
        public bool Play() {
            return false;
        }
    }
}
