using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fibers {
    /// <summary>
    /// Routines to yield from a fiber: waits, and other routines run side by side or one after
    /// another.
    /// </summary>
    public static class FiberHelper {
        public enum WaitFlag {
            None
        }

        /// <summary>
        /// Ends on the first step at which the frames' deltaTime since the wait began adds up to
        /// time; zero or less ends at once.
        /// </summary>
        public static IEnumerator Wait(float time, WaitFlag flags = WaitFlag.None) {
            float waited = 0f;
            while (waited < time) {
                yield return null;
                waited += Time.deltaTime;
            }
        }

        /// <summary>
        /// Steps every routine once per step, each on a fiber of its own, until all have ended.
        /// </summary>
        public static IEnumerator RunParallel(params IEnumerator[] routines) {
            List<Fiber> fibers = new List<Fiber>();
            foreach (IEnumerator routine in routines) {
                Fiber fiber = new Fiber(FiberBucket.Manual);
                fiber.Start(routine);
                fibers.Add(fiber);
            }
            while (true) {
                bool running = false;
                foreach (Fiber fiber in fibers) {
                    if (!fiber.IsTerminated && fiber.Step()) {
                        running = true;
                    }
                }
                if (!running) {
                    yield break;
                }
                yield return null;
            }
        }

        public static IEnumerator RunSerial(params IEnumerator[] routines) {
            foreach (IEnumerator routine in routines) {
                yield return routine;
            }
        }

        public static IEnumerator RunDelayed(float delay, Action action) {
            yield return Wait(delay);
            action();
        }
    }
}
