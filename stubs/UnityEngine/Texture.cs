// Stand-in of the Unity engine: Texture and Texture2D, holders of a size (nothing draws).
namespace UnityEngine {
    public class Texture : Object {
        public int width { get; set; }

        public int height { get; set; }
    }

    public enum TextureFormat {
        RGBA32 = 4
    }

    public sealed class Texture2D : Texture {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes a PNG file's size; false for other data.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable) {
            if (data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') {
                return false;
            }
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
