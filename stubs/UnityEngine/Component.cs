// Stand-in of the Unity engine: Component, Behaviour and MonoBehaviour.
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject gameObjectRef;

        public GameObject gameObject {
            get { return gameObjectRef; }
        }

        public Transform transform {
            get { return gameObjectRef.transform; }
        }

        internal override string GetName() {
            return gameObjectRef == null ? base.GetName() : gameObjectRef.name;
        }

        internal override void SetName(string value) {
            gameObjectRef.name = value;
        }

        public T GetComponent<T>() {
            return gameObjectRef.GetComponent<T>();
        }

        public T[] GetComponents<T>() {
            return gameObjectRef.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() {
            return gameObjectRef.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive) {
            return gameObjectRef.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>() {
            return gameObjectRef.GetComponentsInChildren<T>();
        }

        public void GetComponentsInChildren<T>(List<T> results) {
            gameObjectRef.GetComponentsInChildren(results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
            gameObjectRef.GetComponentsInChildren(includeInactive, results);
        }

        /// <summary>Removes the component from its object (OnDisable, then OnDestroy if it woke).</summary>
        internal override void DestroyNow() {
            if (destroyed) {
                return;
            }
            if (this is Transform) {
                Debug.LogError("Destroying the Transform component is not allowed.");
                return;
            }
            Behaviour behaviour = this as Behaviour;
            if (behaviour != null) {
                behaviour.DeactivateBehaviour();
                if (behaviour.awoken) {
                    Messages.Send(behaviour, Message.OnDestroy);
                }
            }
            gameObjectRef.components.Remove(this);
            destroyed = true;
        }
    }

    /// <summary>
    /// There is no public enabled property here, unlike Unity's Behaviour. Scripts cannot read or
    /// switch it; only the internal enabledFlag holds the state.
    /// </summary>
    public class Behaviour : Component {
        internal bool enabledFlag = true;
        internal bool awoken;
        internal bool started;
        private bool enabledSent;

        public bool isActiveAndEnabled {
            get { return enabledFlag && gameObjectRef.activeInHierarchy; }
        }

        /// <summary>Enabled on a live object, not destroyed: what the frame loop updates.</summary>
        internal bool Running {
            get { return enabledFlag && !destroyed && gameObjectRef.live; }
        }

        internal void ActivateBehaviour() {
            if (destroyed || !gameObjectRef.live) {
                return;
            }
            if (!awoken) {
                awoken = true;
                Messages.Send(this, Message.Awake);
            }
            if (enabledFlag && !enabledSent && !destroyed && gameObjectRef.live) {
                enabledSent = true;
                Messages.Send(this, Message.OnEnable);
            }
        }

        internal void DeactivateBehaviour() {
            if (enabledSent) {
                enabledSent = false;
                Messages.Send(this, Message.OnDisable);
            }
        }
    }

    /// <summary>
    /// The class is empty here. None of Unity's MonoBehaviour methods, such as StartCoroutine or
    /// Invoke, exist.
    /// </summary>
    public class MonoBehaviour : Behaviour {
    }
}
