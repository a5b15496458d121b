// Stand-in of the Unity engine: Resources, loading the files under src/Resources embedded in the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Loads "Resources/&lt;path&gt;.&lt;ext&gt;": ScriptableObjects and prefabs from their JSON form
    /// (see JsonAsset), a TextAsset from any file, a blank placeholder for art.
    /// </summary>
    public static class Resources {
        private const string Prefix = "Resources/";
        private static Dictionary<string, List<string>> files;
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>
        /// Unlike Unity's Resources, this stub has no single-argument Load(path), LoadAll,
        /// LoadAsync or UnloadAsset.
        /// </summary>
        public static T Load<T>(string path) where T : Object {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance) {
            if (typeof(TextAsset).IsAssignableFrom(systemTypeInstance)) {
                return LoadText(path);
            }
            // A texture or material comes back for any path here, even one with no file under
            // Resources, where Unity gives null.
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture)) {
                return Cached(path + "|texture", delegate {
                    Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                    texture.name = Path.GetFileName(path);
                    return texture;
                });
            }
            if (systemTypeInstance == typeof(Material)) {
                return Cached(path + "|material", delegate {
                    Material material = new Material();
                    material.name = Path.GetFileName(path);
                    return material;
                });
            }
            // Other types, Object among them, find only JSON files, so loading a picture as Object
            // gives null here, unlike Unity, which returns the asset of any type at that path.
            string json = FindFile(path, ".json");
            if (json == null) {
                return null;
            }
            Object asset;
            if (!cache.TryGetValue(path, out asset)) {
                asset = JsonAsset.Read(path, System.Text.Encoding.UTF8.GetString(Read(json)), cache);
            }
            if (asset != null && !systemTypeInstance.IsInstanceOfType(asset) && asset is GameObject
                && typeof(Component).IsAssignableFrom(systemTypeInstance)) {
                return ((GameObject)asset).GetComponent(systemTypeInstance);
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static AsyncOperation UnloadUnusedAssets() {
            // Nothing is unloaded here, unlike Unity; cached assets stay until Clear.
            return new AsyncOperation();
        }

        internal static void Clear() {
            foreach (Object asset in cache.Values) {
                if (!(asset is GameObject)) {
                    Object.DestroyImmediate(asset);
                }
            }
            cache.Clear();
        }

        private static Object LoadText(string path) {
            string file = FindFile(path, null);
            return file == null ? null : Cached(path + "|text", delegate {
                TextAsset text = new TextAsset(Read(file));
                text.name = Path.GetFileName(path);
                return text;
            });
        }

        private static Object Cached(string key, Func<Object> make) {
            Object asset;
            if (!cache.TryGetValue(key, out asset)) {
                asset = make();
                cache[key] = asset;
            }
            return asset;
        }

        /// <summary>The embedded name of the file at that path (with that extension if given), or null.</summary>
        private static string FindFile(string path, string extension) {
            if (files == null) {
                files = new Dictionary<string, List<string>>();
                foreach (string name in typeof(Resources).Assembly.GetManifestResourceNames()) {
                    string normal = name.Replace('\\', '/');
                    if (normal.StartsWith(Prefix, StringComparison.Ordinal)) {
                        string key = normal.Substring(Prefix.Length);
                        int dot = key.LastIndexOf('.');
                        if (dot > key.LastIndexOf('/')) {
                            key = key.Substring(0, dot);
                        }
                        if (!files.ContainsKey(key)) {
                            files[key] = new List<string>();
                        }
                        files[key].Add(name);
                    }
                }
            }
            List<string> found;
            if (!files.TryGetValue(path.Replace('\\', '/'), out found)) {
                return null;
            }
            foreach (string name in found) {
                if (extension == null || name.EndsWith(extension, StringComparison.OrdinalIgnoreCase)) {
                    return name;
                }
            }
            return null;
        }

        private static byte[] Read(string name) {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream(name)) {
                MemoryStream memory = new MemoryStream();
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
