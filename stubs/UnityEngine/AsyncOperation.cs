// Stand-in of the Unity engine: AsyncOperation, here always done (the stand-in loads at once).
namespace UnityEngine {
    public class AsyncOperation {
    }
}
