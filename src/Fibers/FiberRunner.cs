using System.Collections;
using System.Collections.Generic;

namespace Fibers {
    /// <summary>
    /// Runs any number of routines side by side, each on its own fiber of the runner's bucket
    /// (Manual by default: moved by Step()).
    /// </summary>
    public class FiberRunner {
        private readonly FiberBucket bucket;
        private readonly List<Fiber> fibers = new List<Fiber>();

        public FiberRunner() : this(FiberBucket.Manual) {
        }

        public FiberRunner(FiberBucket bucket) {
            this.bucket = bucket;
        }

        public void Run(IEnumerator routine) {
            Run(routine, false);
        }

        /// <summary>
        /// Starts routine on a new fiber; stepNow takes its first step at once.
        /// </summary>
        public void Run(IEnumerator routine, bool stepNow) {
            fibers.RemoveAll(f => f.IsTerminated);
            Fiber fiber = new Fiber(bucket);
            fibers.Add(fiber);
            fiber.Start(routine);
            if (stepNow) {
                fiber.Step();
            }
        }

        public void Step() {
            foreach (Fiber fiber in fibers.ToArray()) {
                fiber.Step();
            }
            fibers.RemoveAll(f => f.IsTerminated);
        }

        /// <summary>
        /// Terminates every running routine, running their exit handlers.
        /// </summary>
        public void Terminate() {
            Fiber[] running = fibers.ToArray();
            fibers.Clear();
            foreach (Fiber fiber in running) {
                fiber.Terminate();
            }
        }

        public bool IsDone() {
            return fibers.TrueForAll(f => f.IsTerminated);
        }
    }
}
