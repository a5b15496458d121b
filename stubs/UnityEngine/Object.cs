// Stand-in of the Unity engine: UnityEngine.Object, the base of every engine object.
namespace UnityEngine {
    /// <summary>
    /// Unlike Unity's Object, this stub does not override ToString, so logging an object shows its
    /// type's full name instead of its name and type; it also lacks Destroy with a delay and the
    /// Instantiate overloads that take only a parent or a position and rotation.
    /// </summary>
    public class Object {
        private static int nextInstanceId;
        private int instanceId = ++nextInstanceId;
        private string objectName = "";
        internal bool destroyed;

        public string name {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() {
            return objectName;
        }

        internal virtual void SetName(string value) {
            objectName = value;
        }

        public int GetInstanceID() {
            return instanceId;
        }

        public override bool Equals(object other) {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && other != null) {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode() {
            return instanceId;
        }

        public static implicit operator bool(Object o) {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            bool aNull = ReferenceEquals(a, null);
            bool bNull = ReferenceEquals(b, null);
            if (aNull && bNull) {
                return true;
            }
            if (aNull) {
                return b.destroyed;
            }
            if (bNull) {
                return a.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj) {
            if (obj) {
                EngineLoop.pendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj) {
            if (obj) {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow() {
            destroyed = true;
        }

        /// <summary>
        /// What Instantiate makes of an asset that is no GameObject: a copy with a new instance id,
        /// fields copied member-wise.
        /// </summary>
        internal virtual Object Duplicate() {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextInstanceId;
            copy.destroyed = false;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Cloner.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }
    }
}
