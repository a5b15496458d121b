// Stand-in of the Unity engine: Material and Shader, plain holders of named properties.
using System.Collections.Generic;

namespace UnityEngine {
    public class Material : Object {
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) {
            this.shader = shader;
        }

        public Material(Material source) {
            shader = source.shader;
            properties = new Dictionary<string, object>(source.properties);
            name = source.name;
        }

        public Shader shader { get; set; }

        private T Get<T>(string name, T fallback) {
            object value;
            return properties.TryGetValue(name, out value) ? (T)value : fallback;
        }

        public void SetFloat(string name, float value) {
            properties[name] = value;
        }

        public float GetFloat(string name) {
            return Get(name, 0f);
        }

        public void SetMatrix(string name, Matrix4x4 value) {
            properties[name] = value;
        }

        public Matrix4x4 GetMatrix(string name) {
            return Get(name, Matrix4x4.identity);
        }

        public void SetTexture(string name, Texture value) {
            properties[name] = value;
        }

        public Texture GetTexture(string name) {
            return Get<Texture>(name, null);
        }

        public void SetTextureOffset(string name, Vector2 value) {
            properties[name + "_ST_Offset"] = value;
        }

        public Vector2 GetTextureOffset(string name) {
            return Get(name + "_ST_Offset", Vector2.zero);
        }

        internal override Object Duplicate() {
            Material copy = (Material)base.Duplicate();
            copy.properties = new Dictionary<string, object>(properties);
            return copy;
        }
    }

    public sealed class Shader : Object {
        private Shader() {
        }

        /// <summary>A shader of that name (the stand-in has no shader code).</summary>
        public static Shader Find(string name) {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }
}
