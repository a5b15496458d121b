// Stand-in of the Unity engine: GameObject, a named node holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        /// <summary>A prefab template kept by Resources: never in the scene.</summary>
        internal bool isAsset;
        /// <summary>activeInHierarchy as the behaviours last saw it (drives OnEnable/OnDisable).</summary>
        internal bool live = true;

        /// <summary>
        /// This is the only constructor. Unity also offers one with no name and one that takes a
        /// list of component types to add.
        /// </summary>
        public GameObject(string name) {
            this.name = name;
            Transform t = new Transform();
            t.gameObjectRef = this;
            components.Add(t);
            EngineLoop.objects.Add(this);
        }

        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject {
            get { return this; }
        }

        public bool activeSelf {
            get { return activeFlag; }
        }

        public bool activeInHierarchy {
            get {
                Transform parent = transform.parentRef;
                return activeFlag && (parent == null ? !isAsset : parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Active when this object and its parents up to the root are, the asset flag aside.</summary>
        internal bool ActiveInTree() {
            Transform parent = transform.parentRef;
            return activeFlag && (parent == null || parent.gameObject.ActiveInTree());
        }

        public void SetActive(bool value) {
            if (activeFlag != value && !destroyed) {
                activeFlag = value;
                EngineLoop.RefreshActive(this);
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType) {
            if (componentType == typeof(Transform)) {
                return transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(require.m_Type0) == null) {
                    AddComponent(require.m_Type0 == typeof(Renderer) ? typeof(MeshRenderer) : require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObjectRef = this;
            components.Add(component);
            SerializedFields.InitDefaults(component);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T) {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach (Component c in components) {
                if (type.IsInstanceOfType(c)) {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() {
            List<T> results = new List<T>();
            foreach (Component c in components) {
                if (c is T) {
                    results.Add((T)(object)c);
                }
            }
            return results.ToArray();
        }

        public T GetComponentInChildren<T>() {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive) {
            List<T> results = new List<T>();
            GetComponentsInChildren(includeInactive, results);
            return results.Count > 0 ? results[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            List<T> results = new List<T>();
            GetComponentsInChildren(includeInactive, results);
            return results.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
            results.Clear();
            if (includeInactive || ActiveInTree()) {
                Collect(includeInactive, results);
            }
        }

        private void Collect<T>(bool includeInactive, List<T> results) {
            foreach (Component c in components) {
                if (c is T) {
                    results.Add((T)(object)c);
                }
            }
            foreach (Transform child in transform.children) {
                if (includeInactive || child.gameObject.activeFlag) {
                    child.gameObject.Collect(includeInactive, results);
                }
            }
        }

        /// <summary>
        /// Calls the method of that name (public or not, with no parameter or one taking the value)
        /// on every MonoBehaviour of this object; an error is logged when none has it.
        /// </summary>
        public void SendMessage(string methodName, object value) {
            // This is the only overload here. Unity also has SendMessage without a value and with
            // SendMessageOptions, and only the RequireReceiver option logs when nothing receives.
            bool received = false;
            if (activeInHierarchy) {
                foreach (Component c in components.ToArray()) {
                    if (c is MonoBehaviour && !c.destroyed) {
                        received |= Messages.SendByName(c, methodName, value);
                    }
                }
            }
            if (!received) {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal override void DestroyNow() {
            if (destroyed) {
                return;
            }
            Transform t = transform;
            if (t.parentRef != null) {
                t.parentRef.children.Remove(t);
                t.parentRef = null;
            }
            DestroyTree();
        }

        private void DestroyTree() {
            activeFlag = false;
            EngineLoop.RefreshActive(this);
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.DestroyTree();
            }
            for (int i = components.Count - 1; i > 0; i--) {
                if (i < components.Count) {
                    components[i].DestroyNow();
                }
            }
            transform.children.Clear();
            transform.destroyed = true;
            destroyed = true;
        }
    }
}
