// Stand-in of the Unity engine: Texture and Texture2D, holders of a size and the image file's bytes.
namespace UnityEngine {
    public class Texture : Object {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public enum TextureFormat {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public sealed class Texture2D : Texture {
        private byte[] imageData;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data) {
            return LoadImage(data, false);
        }

        /// <summary>Keeps a PNG file's bytes and takes its size; false for other data.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable) {
            if (data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') {
                return false;
            }
            imageData = data;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        private static int BigEndian(byte[] data, int offset) {
            int value = 0;
            for (int i = 0; i < 4; i++) {
                value = (value << 8) | data[offset + i];
            }
            return value;
        }
    }
}
