/*
 * Contract for fiber work: an enumerator from Run, plus an OnExit callback.
 */
using System.Collections;

namespace Fibers {
    public interface IFiberRunnable {
        IEnumerator Run();
        void OnExit();
    }
}
