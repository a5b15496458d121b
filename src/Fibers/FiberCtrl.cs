using System.Collections.Generic;
using UnityEngine;

namespace Fibers {
    /// <summary>
    /// Steps the fibers of the Update and Pool buckets once a frame. Lives on a GameObject of its
    /// own, created on first need (and again if it was destroyed).
    /// </summary>
    public class FiberCtrl : MonoBehaviour {
        private static FiberCtrl instance;
        private static FiberRunner pool;

        private readonly List<Fiber> fibers = new List<Fiber>();

        /// <summary>
        /// Runs routines that nobody holds, stepped every frame.
        /// </summary>
        public static FiberRunner Pool {
            get {
                if (pool == null) {
                    pool = new FiberRunner(FiberBucket.Pool);
                }
                return pool;
            }
        }

        internal static void Add(Fiber fiber) {
            if (instance == null) {
                instance = new GameObject("FiberCtrl").AddComponent<FiberCtrl>();
            }
            if (!instance.fibers.Contains(fiber)) {
                instance.fibers.Add(fiber);
            }
        }

        private void Update() {
            foreach (Fiber fiber in fibers.ToArray()) {
                if (!fiber.Step()) {
                    fibers.Remove(fiber);
                }
            }
        }
    }
}
