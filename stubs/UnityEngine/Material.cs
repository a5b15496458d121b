// Stand-in of the Unity engine: Material, a plain holder of named properties (nothing draws).
using System.Collections.Generic;

namespace UnityEngine {
    public class Material : Object {
        /// <summary>
        /// Values are only kept in this dictionary and reach no shader, unlike Unity, where they
        /// change how things are drawn.
        /// </summary>
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) {
            properties[name] = value;
        }

        public void SetMatrix(string name, Matrix4x4 value) {
            properties[name] = value;
        }

        public void SetTexture(string name, Texture value) {
            properties[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value) {
            properties[name + "_ST_Offset"] = value;
        }

        public Vector2 GetTextureOffset(string name) {
            object value;
            return properties.TryGetValue(name + "_ST_Offset", out value) ? (Vector2)value : Vector2.zero;
        }

        internal override Object Duplicate() {
            Material copy = (Material)base.Duplicate();
            copy.properties = new Dictionary<string, object>(properties);
            return copy;
        }
    }
}
