// Stand-in of the Unity engine: TextAsset, a file under Resources read as it is.
using System.IO;

namespace UnityEngine {
    public class TextAsset : Object {
        private readonly byte[] data;

        internal TextAsset(byte[] data) {
            this.data = data;
        }

        public byte[] bytes {
            get { return (byte[])data.Clone(); }
        }

        public string text {
            get {
                using (StreamReader reader = new StreamReader(new MemoryStream(data), true)) {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
