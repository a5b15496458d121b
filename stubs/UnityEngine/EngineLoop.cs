// Stand-in of the Unity engine: the frame loop and the host's controls (for the example program and tests).
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Drives the engine stand-in: the host calls Frame once per frame and feeds mouse and screen.
    /// </summary>
    public static class EngineLoop {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>Where PlayerPrefs keeps its file; null keeps it in memory.</summary>
        public static string SettingsFolder { get; set; }

        /// <summary>
        /// One frame of dt seconds: Start on behaviours not yet started, then Update, then LateUpdate
        /// on every enabled behaviour of an active object, then the destroys that are due.
        /// </summary>
        public static void Frame(float dt) {
            Time.Advance(dt);
            MonoBehaviour[] current = behaviours.ToArray();
            foreach (MonoBehaviour b in current) {
                if (!b.started && b.Running) {
                    b.started = true;
                    Messages.Send(b, Message.Start);
                }
            }
            foreach (MonoBehaviour b in current) {
                if (b.started && b.Running) {
                    Messages.Send(b, Message.Update);
                }
            }
            foreach (MonoBehaviour b in current) {
                if (b.started && b.Running) {
                    Messages.Send(b, Message.LateUpdate);
                }
            }
            DestroyDue();
            Input.EndFrame();
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>Destroys every object at once and resets Time, Input, Screen, Resources and the PlayerPrefs cache.</summary>
        public static void Reset() {
            foreach (GameObject o in objects.ToArray()) {
                if (!o.destroyed && o.transform.parentRef == null) {
                    o.DestroyNow();
                }
            }
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Reset();
        }

        public static void SetMouse(Vector3 screenPosition, bool pressed) {
            Input.Set(screenPosition, pressed);
        }

        public static void SetScreenSize(int width, int height) {
            Screen.Set(width, height);
        }

        /// <summary>The object at a '/'-separated path of names from a root object, or null.</summary>
        public static GameObject Find(string path) {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject o in objects) {
                if (!o.destroyed && !o.isAsset && o.transform.parentRef == null && o.name == rootName) {
                    Transform found = slash < 0 ? o.transform : o.transform.Find(path.Substring(slash + 1));
                    if (found != null) {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>Destroys what Object.Destroy marked, and what their OnDestroy marks.</summary>
        private static void DestroyDue() {
            while (pendingDestroy.Count > 0) {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                obj.DestroyNow();
            }
        }

        internal static void ComponentAdded(Component component) {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null) {
                behaviours.Add(behaviour);
            }
            Behaviour b = component as Behaviour;
            if (b != null && component.gameObjectRef.live) {
                b.ActivateBehaviour();
            }
        }

        /// <summary>
        /// Sends Awake/OnEnable or OnDisable to the behaviours of the tree whose activeInHierarchy changed.
        /// </summary>
        internal static void RefreshActive(GameObject o) {
            bool now = o.activeInHierarchy;
            if (now != o.live) {
                o.live = now;
                foreach (Component c in o.components.ToArray()) {
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.destroyed) {
                        if (now) {
                            b.ActivateBehaviour();
                        } else {
                            b.DeactivateBehaviour();
                        }
                    }
                }
            }
            foreach (Transform child in o.transform.children.ToArray()) {
                RefreshActive(child.gameObject);
            }
        }
    }
}
