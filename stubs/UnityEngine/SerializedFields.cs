// Stand-in of the Unity engine: which fields the engine serializes, their defaults and their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal static class SerializedFields {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> allFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The instance fields of the type and its bases, less those of the engine's object model.</summary>
        internal static FieldInfo[] All(Type type) {
            FieldInfo[] fields;
            if (!allFields.TryGetValue(type, out fields)) {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                    && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
                    list.AddRange(t.GetFields(Flags));
                }
                fields = list.ToArray();
                allFields[type] = fields;
            }
            return fields;
        }

        /// <summary>Public fields and [SerializeField] ones, as the engine saves them (the engine's own fields all).</summary>
        internal static bool IsSerialized(FieldInfo field) {
            if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false) || field.DeclaringType.Namespace == "UnityEngine";
        }

        internal static FieldInfo Find(Type type, string name) {
            foreach (FieldInfo field in All(type)) {
                if (field.Name == name && IsSerialized(field)) {
                    return field;
                }
            }
            return null;
        }

        /// <summary>A [Serializable] class outside the framework, which the engine stores by value.</summary>
        internal static bool IsSerializableClass(Type type) {
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal))
                && !typeof(Object).IsAssignableFrom(type);
        }

        /// <summary>As the engine does: serialized arrays, lists and [Serializable] class fields are never null.</summary>
        internal static void InitDefaults(object target) {
            foreach (FieldInfo field in All(target.GetType())) {
                Type type = field.FieldType;
                if (!IsSerialized(field) || field.GetValue(target) != null || field.DeclaringType.Namespace == "UnityEngine") {
                    continue;
                }
                if (type.IsArray) {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                } else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                    field.SetValue(target, Activator.CreateInstance(type));
                } else if (IsSerializableClass(type)) {
                    object value = Activator.CreateInstance(type, true);
                    InitDefaults(value);
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// A copy of a field's value for a clone: engine objects through the map (those outside it stay),
        /// arrays and lists copied, [Serializable] class instances copied deeply, other values as they are.
        /// </summary>
        internal static object Copy(object value, Dictionary<Object, Object> map) {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value == null || value is string || value.GetType().IsValueType) {
                return value;
            }
            Type type = value.GetType();
            if (type.IsArray) {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) {
                    array.SetValue(Copy(source.GetValue(i), map), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) {
                    list.Add(Copy(item, map));
                }
                return list;
            }
            if (IsSerializableClass(type)) {
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo field in All(type)) {
                    field.SetValue(copy, Copy(field.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Fills a freshly made clone from its original: serialized fields by Copy; the others keep
        /// what the clone's constructor gave them.
        /// </summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map) {
            foreach (FieldInfo field in All(source.GetType())) {
                if (IsSerialized(field)) {
                    field.SetValue(target, Copy(field.GetValue(source), map));
                }
            }
        }
    }
}
