// Stand-in of the Unity engine: Transform, the position, rotation and scale of an object in the tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() {
            localRotation = Quaternion.identity;
            localScale = Vector3.one;
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; }

        public Vector3 localScale { get; set; }

        public Vector3 position {
            get { return parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
            set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parentRef == null ? localRotation : parentRef.rotation * localRotation; }
            set { localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }

        public Vector3 lossyScale {
            get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); }
        }

        public Transform parent {
            get { return parentRef; }
            set { SetParent(value, true); }
        }

        public int childCount {
            get { return children.Count; }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        /// <summary>True for the transform itself and for any transform below it.</summary>
        public bool IsChildOf(Transform parent) {
            for (Transform t = this; t != null; t = t.parentRef) {
                if (t == parent) {
                    return true;
                }
            }
            return false;
        }

        public void SetParent(Transform parent) {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays) {
            if (parent == parentRef) {
                return;
            }
            Attach(parent, worldPositionStays);
            EngineLoop.RefreshActive(gameObject);
        }

        /// <summary>SetParent without the activation messages.</summary>
        internal void Attach(Transform parent, bool worldPositionStays) {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parentRef != null) {
                parentRef.children.Remove(this);
            }
            parentRef = parent;
            if (parent != null) {
                parent.children.Add(this);
            }
            if (worldPositionStays) {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
        }

        /// <summary>The child at a '/'-separated path of names below this transform, or null.</summary>
        public Transform Find(string n) {
            Transform current = this;
            foreach (string part in n.Split('/')) {
                Transform next = null;
                foreach (Transform child in current.children) {
                    if (child.name == part) {
                        next = child;
                        break;
                    }
                }
                if (next == null) {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentRef == null ? inParent : parentRef.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 inParent = parentRef == null ? point : parentRef.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
        }

        /// <summary>World to local: the parent's world-to-local, then this translation, rotation and scale undone.</summary>
        public Matrix4x4 worldToLocalMatrix {
            get {
                Matrix4x4 local = Matrix4x4.Scale(Divide(Vector3.one, localScale)) * Matrix4x4.Rotate(Quaternion.Inverse(localRotation))
                    * Matrix4x4.Translate(-localPosition);
                return parentRef == null ? local : local * parentRef.worldToLocalMatrix;
            }
        }

        public IEnumerator GetEnumerator() {
            return children.ToArray().GetEnumerator();
        }

        private static Vector3 Divide(Vector3 a, Vector3 b) {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
