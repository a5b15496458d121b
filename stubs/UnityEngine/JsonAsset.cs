// Stand-in of the Unity engine: the asset files' JSON form (ScriptableObjects and prefabs; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Reads a ScriptableObject ({"type", "fields"}) or a prefab (a tree of {"name", "active", "layer",
    /// "position", "rotation", "scale", "id", "components", "children"}) from JSON text.
    /// </summary>
    internal class JsonAsset {
        private static Dictionary<string, Type> typesByName;
        private readonly Dictionary<string, Object> ids = new Dictionary<string, Object>();
        private readonly List<KeyValuePair<object, Hashtable>> fills = new List<KeyValuePair<object, Hashtable>>();
        private readonly HashSet<Component> claimed = new HashSet<Component>();

        /// <summary>The asset, put in the cache under its path before its references are read.</summary>
        internal static Object Read(string path, string json, Dictionary<string, Object> cache) {
            // Assets are read from JSON text here, while Unity itself stores them in its own YAML
            // or binary serialized form.
            Hashtable root = MiniJsonExtensions.Deserialize(json) as Hashtable;
            if (root == null) {
                Debug.LogError("Resources/" + path + ".json is not a JSON object.");
                return null;
            }
            JsonAsset reader = new JsonAsset();
            if (root.ContainsKey("type")) {
                Type type = FindType(root["type"] as string);
                if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) {
                    Debug.LogError("Resources/" + path + ".json: no ScriptableObject type " + root["type"]);
                    return null;
                }
                return ScriptableObject.Create(type, delegate(ScriptableObject made) {
                    made.name = System.IO.Path.GetFileName(path);
                    cache[path] = made;
                    reader.Fill(made, root["fields"] as Hashtable);
                });
            }
            GameObject prefab = reader.Build(root, null);
            cache[path] = prefab;
            foreach (KeyValuePair<object, Hashtable> fill in reader.fills) {
                reader.Fill(fill.Key, fill.Value);
            }
            return prefab;
        }

        private GameObject Build(Hashtable node, Transform parent) {
            GameObject o = new GameObject(node["name"] as string ?? "GameObject");
            o.live = false;
            if (parent == null) {
                o.isAsset = true;
            } else {
                o.transform.Attach(parent, false);
            }
            o.activeFlag = !node.ContainsKey("active") || true.Equals(node["active"]);
            if (node.ContainsKey("layer")) {
                o.layer = Convert.ToInt32(node["layer"], CultureInfo.InvariantCulture);
            }
            if (node.ContainsKey("position")) {
                o.transform.localPosition = (Vector3)Value(node["position"], typeof(Vector3));
            }
            if (node.ContainsKey("rotation")) {
                o.transform.localRotation = (Quaternion)Value(node["rotation"], typeof(Quaternion));
            }
            if (node.ContainsKey("scale")) {
                o.transform.localScale = (Vector3)Value(node["scale"], typeof(Vector3));
            }
            Register(node, o);
            foreach (object item in node["components"] as ArrayList ?? new ArrayList()) {
                Hashtable entry = (Hashtable)item;
                Type type = FindType(entry["type"] as string);
                if (type == null || !typeof(Component).IsAssignableFrom(type)) {
                    Debug.LogError("No component type " + entry["type"] + " (in " + o.name + ")");
                    continue;
                }
                Component component = o.components.Find(c => c.GetType() == type && claimed.Add(c)) ?? o.AddComponent(type);
                claimed.Add(component);
                if (entry.ContainsKey("enabled") && component is Behaviour) {
                    ((Behaviour)component).enabledFlag = true.Equals(entry["enabled"]);
                }
                Register(entry, component);
                if (entry["fields"] is Hashtable) {
                    fills.Add(new KeyValuePair<object, Hashtable>(component, (Hashtable)entry["fields"]));
                }
            }
            foreach (object child in node["children"] as ArrayList ?? new ArrayList()) {
                Build((Hashtable)child, o.transform);
            }
            return o;
        }

        private void Register(Hashtable node, Object o) {
            if (node["id"] != null) {
                ids[Convert.ToString(node["id"], CultureInfo.InvariantCulture)] = o;
            }
        }

        private void Fill(object target, Hashtable fields) {
            if (fields == null) {
                return;
            }
            foreach (DictionaryEntry entry in fields) {
                FieldInfo field = SerializedFields.Find(target.GetType(), (string)entry.Key);
                if (field == null) {
                    Debug.LogWarning("No serialized field " + entry.Key + " in " + target.GetType().Name);
                } else {
                    field.SetValue(target, Value(entry.Value, field.FieldType));
                }
            }
        }

        private object Value(object json, Type type) {
            if (json == null) {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            CultureInfo invariant = CultureInfo.InvariantCulture;
            if (type == typeof(string)) {
                return Convert.ToString(json, invariant);
            }
            if (type.IsEnum) {
                // Enum fields may be given as names, matched ignoring case, or as numbers, while
                // Unity's own serialized assets store enums as numbers.
                return json is string ? Enum.Parse(type, (string)json, true) : Enum.ToObject(type, Convert.ToInt64(json, invariant));
            }
            if (type.IsPrimitive || type == typeof(decimal)) {
                return Convert.ChangeType(json, type, invariant);
            }
            if (typeof(Object).IsAssignableFrom(type)) {
                return Reference((Hashtable)json, type);
            }
            if (type == typeof(AnimationCurve)) {
                List<Keyframe> keys = new List<Keyframe>();
                foreach (object key in (ArrayList)((Hashtable)json)["keys"]) {
                    float[] k = Floats(key);
                    keys.Add(k.Length >= 4 ? new Keyframe(k[0], k[1], k[2], k[3]) : new Keyframe(k[0], k[1]));
                }
                return new AnimationCurve(keys.ToArray());
            }
            if (json is ArrayList && type.IsValueType) {
                float[] f = Floats(json);
                float at2 = f.Length > 2 ? f[2] : 0f;
                if (type == typeof(Vector2)) {
                    return new Vector2(f[0], f[1]);
                }
                if (type == typeof(Vector3)) {
                    return new Vector3(f[0], f[1], at2);
                }
                if (type == typeof(Quaternion)) {
                    // Rotations are read as three Euler angles in degrees, not as the four
                    // quaternion components that Unity's serialized assets store.
                    return Quaternion.Euler(f[0], f[1], at2);
                }
                if (type == typeof(Color)) {
                    return new Color(f[0], f[1], at2, f.Length > 3 ? f[3] : 1f);
                }
                if (type == typeof(Rect)) {
                    return new Rect(f[0], f[1], f[2], f[3]);
                }
            }
            if (type.IsArray) {
                ArrayList items = (ArrayList)json;
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) {
                    array.SetValue(Value(items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (ArrayList)json) {
                    list.Add(Value(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            object value = Activator.CreateInstance(type, true);
            SerializedFields.InitDefaults(value);
            Fill(value, (Hashtable)json);
            return value;
        }

        /// <summary>{"ref": local id} to an object of this file, {"asset": path} to another asset.</summary>
        private Object Reference(Hashtable json, Type type) {
            Object found = null;
            if (json.ContainsKey("asset")) {
                found = Resources.Load((string)json["asset"], type);
            } else if (json.ContainsKey("ref")) {
                ids.TryGetValue(Convert.ToString(json["ref"], CultureInfo.InvariantCulture), out found);
            }
            if (found == null || type.IsInstanceOfType(found)) {
                return found;
            }
            GameObject o = found is Component ? ((Component)found).gameObject : found as GameObject;
            if (o != null && type == typeof(GameObject)) {
                return o;
            }
            return o != null && typeof(Component).IsAssignableFrom(type) ? o.GetComponent(type) : null;
        }

        private static float[] Floats(object json) {
            ArrayList items = (ArrayList)json;
            float[] values = new float[items.Count];
            for (int i = 0; i < values.Length; i++) {
                values[i] = Convert.ToSingle(items[i], CultureInfo.InvariantCulture);
            }
            return values;
        }

        /// <summary>
        /// A type by name: full (or assembly-qualified) name, else a global type of the game, else an engine one, else any.
        /// </summary>
        internal static Type FindType(string name) {
            if (name == null) {
                return null;
            }
            Assembly assembly = typeof(Object).Assembly;
            Type type = assembly.GetType(name) ?? Type.GetType(name);
            if (type != null) {
                return type;
            }
            if (typesByName == null) {
                typesByName = new Dictionary<string, Type>();
                foreach (Type t in assembly.GetTypes()) {
                    Type known;
                    if (!typesByName.TryGetValue(t.Name, out known) || Rank(t) < Rank(known)) {
                        typesByName[t.Name] = t;
                    }
                }
            }
            typesByName.TryGetValue(name, out type);
            return type;
        }

        private static int Rank(Type t) {
            return t.Namespace == null && !t.IsNested ? 0 : t.Namespace == "UnityEngine" ? 1 : 2;
        }
    }
}
