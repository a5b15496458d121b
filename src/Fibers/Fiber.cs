using System;
using System.Collections;
using System.Collections.Generic;

namespace Fibers {
    /// <summary>
    /// Runs a routine one step at a time: a step goes to its next `yield return null` (or other
    /// value); a yielded IEnumerator runs nested, a yielded OnExit sets the exit handler without
    /// taking a step. A Manual fiber moves only by Step(); the others are stepped every frame.
    /// </summary>
    public class Fiber {
        public delegate void OnExitHandler();

        /// <summary>
        /// Yielded by a routine to set (or replace) the handler run when the fiber finishes or is
        /// terminated.
        /// </summary>
        public class OnExit {
            public readonly OnExitHandler Handler;

            public OnExit(OnExitHandler handler) {
                Handler = handler;
            }
        }

        private readonly FiberBucket bucket;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private OnExitHandler exitHandler;

        public Fiber() : this(FiberBucket.Update) {
        }

        public Fiber(FiberBucket bucket) {
            this.bucket = bucket;
        }

        /// <summary>
        /// True while no routine runs, also before the first Start.
        /// </summary>
        public bool IsTerminated {
            get { return routines.Count == 0; }
        }

        /// <summary>
        /// Terminates the running routine, if any, and starts routine in its place.
        /// </summary>
        public void Start(IEnumerator routine) {
            Terminate();
            routines.Push(routine);
            if (bucket != FiberBucket.Manual) {
                FiberCtrl.Add(this);
            }
        }

        /// <summary>
        /// Runs one step; false once the routine has finished.
        /// </summary>
        public bool Step() {
            while (routines.Count > 0) {
                IEnumerator routine = routines.Peek();
                if (!routine.MoveNext()) {
                    routines.Pop();
                    continue;
                }
                OnExit onExit = routine.Current as OnExit;
                if (onExit != null) {
                    exitHandler = onExit.Handler;
                } else if (routine.Current is IEnumerator) {
                    routines.Push((IEnumerator)routine.Current);
                } else {
                    return true;
                }
            }
            Exit();
            return false;
        }

        /// <summary>
        /// Stops the routine (disposing it and the routines it runs nested) and runs its exit
        /// handler.
        /// </summary>
        public void Terminate() {
            while (routines.Count > 0) {
                IDisposable routine = routines.Pop() as IDisposable;
                if (routine != null) {
                    routine.Dispose();
                }
            }
            Exit();
        }

        private void Exit() {
            OnExitHandler handler = exitHandler;
            exitHandler = null;
            if (handler != null) {
                handler();
            }
        }
    }
}
