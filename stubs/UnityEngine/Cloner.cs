// Stand-in of the Unity engine: Object.Instantiate, copying a GameObject tree with its components.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    internal static class Cloner {
        internal static Object Clone(Object original, Transform parent, bool worldSpace) {
            if (original == null) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            if (source == null) {
                return CloneAsset(original);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map) {
                if (pair.Key is Component && !(pair.Key is Transform)) {
                    SerializedFields.CopyFields(pair.Key, pair.Value, map);
                }
            }
            Transform from = source.transform;
            Transform to = copy.transform;
            if (parent == null || worldSpace) {
                to.localPosition = from.position;
                to.localRotation = from.rotation;
                to.localScale = from.lossyScale;
            }
            if (parent != null) {
                to.Attach(parent, worldSpace);
            }
            foreach (Object o in map.Values) {
                MonoBehaviour behaviour = o as MonoBehaviour;
                if (behaviour != null) {
                    EngineLoop.behaviours.Add(behaviour);
                }
            }
            EngineLoop.RefreshActive(copy);
            return component != null ? map[component] : copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
            GameObject copy = new GameObject(source.name);
            copy.live = false;
            copy.activeFlag = source.activeSelf;
            copy.layer = source.layer;
            Transform from = source.transform;
            Transform to = copy.transform;
            map[source] = copy;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (parent != null) {
                to.Attach(parent, false);
            }
            foreach (Component c in source.components) {
                if (!(c is Transform)) {
                    Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                    made.gameObjectRef = copy;
                    copy.components.Add(made);
                    map[c] = made;
                    Behaviour behaviour = c as Behaviour;
                    if (behaviour != null) {
                        ((Behaviour)made).enabledFlag = behaviour.enabledFlag;
                    }
                }
            }
            foreach (Transform child in from.children) {
                CopyTree(child.gameObject, to, map);
            }
            return copy;
        }

        private static Object CloneAsset(Object original) {
            Object copy;
            ScriptableObject asset = original as ScriptableObject;
            if (asset != null) {
                copy = ScriptableObject.Create(original.GetType(), delegate(ScriptableObject made) {
                    Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                    map[original] = made;
                    SerializedFields.CopyFields(original, made, map);
                });
            } else {
                copy = original.Duplicate();
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
