// Stand-in of the Unity engine: UnityEngine.Object, the base of every engine object.
namespace UnityEngine {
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

        public override string ToString() {
            return name + " (" + GetType().FullName + ")";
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

        /// <summary>
        /// Destroys the object at the end of the frame (after t seconds of game time when t > 0).
        /// </summary>
        public static void Destroy(Object obj, float t) {
            if (obj) {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void Destroy(Object obj) {
            Destroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj) {
            if (obj) {
                obj.DestroyNow();
            }
        }

        public static void DontDestroyOnLoad(Object target) {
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

        public static Object Instantiate(Object original) {
            return Cloner.Clone(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent) {
            return Cloner.Clone(original, parent, false);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) {
            return Cloner.Clone(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

    }
}
