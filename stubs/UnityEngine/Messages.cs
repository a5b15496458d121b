// Stand-in of the Unity engine: the messages (Awake, Start, Update...) found by name on each script type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal enum Message {
        Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy
    }

    internal static class Messages {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, MethodInfo[]> byType = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<string, List<MethodInfo>> byName = new Dictionary<string, List<MethodInfo>>();

        /// <summary>The methods of that name declared by the type or its script bases, most derived first.</summary>
        private static List<MethodInfo> Find(Type type, string name) {
            string key = type.AssemblyQualifiedName + "/" + name;
            List<MethodInfo> found;
            if (!byName.TryGetValue(key, out found)) {
                found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject)
                    && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
                    foreach (MethodInfo m in t.GetMethods(Flags)) {
                        if (m.Name == name && !m.IsGenericMethodDefinition) {
                            found.Add(m);
                        }
                    }
                }
                byName[key] = found;
            }
            return found;
        }

        private static MethodInfo[] Lookup(Type type) {
            MethodInfo[] methods;
            if (!byType.TryGetValue(type, out methods)) {
                string[] names = Enum.GetNames(typeof(Message));
                methods = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++) {
                    methods[i] = Find(type, names[i]).Find(m => m.GetParameters().Length == 0);
                }
                byType[type] = methods;
            }
            return methods;
        }

        internal static void Send(Object target, Message message) {
            MethodInfo method = Lookup(target.GetType())[(int)message];
            if (method != null) {
                Invoke(method, target, null);
            }
        }

        /// <summary>
        /// Calls the target's method of that name taking the value (or nothing); false when it has none.
        /// </summary>
        internal static bool SendByName(Object target, string name, object value) {
            MethodInfo chosen = null;
            foreach (MethodInfo m in Find(target.GetType(), name)) {
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType
                    : parameters[0].ParameterType.IsInstanceOfType(value))) {
                    chosen = m;
                    break;
                }
                if (parameters.Length == 0 && chosen == null) {
                    chosen = m;
                }
            }
            if (chosen == null) {
                return false;
            }
            Invoke(chosen, target, chosen.GetParameters().Length == 0 ? null : new object[] { value });
            return true;
        }

        /// <summary>Runs the method; an exception it throws is logged and the caller goes on, as in the engine.</summary>
        internal static void Invoke(MethodInfo method, object target, object[] args) {
            try {
                method.Invoke(target, args);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
