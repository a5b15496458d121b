// Stand-in of the Unity engine: MeshFilter and the renderers, plain holders (nothing draws).
namespace UnityEngine {
    public class Renderer : Component {
        private Material shared;
        private Material instance;

        public int sortingOrder { get; set; }

        public Material sharedMaterial {
            get { return shared; }
            set {
                shared = value;
                instance = null;
            }
        }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material {
            get {
                if (instance == null) {
                    instance = shared == null ? new Material() : (Material)shared.Duplicate();
                    shared = instance;
                }
                return instance;
            }
        }
    }

    public class MeshRenderer : Renderer {
    }

    public class ParticleSystemRenderer : Renderer {
    }

    public sealed class MeshFilter : Component {
        private Mesh shared;
        private Mesh instance;

        public Mesh sharedMesh {
            get { return shared; }
            set {
                shared = value;
                instance = null;
            }
        }

        /// <summary>This filter's own copy of the shared mesh, made on first use.</summary>
        public Mesh mesh {
            get {
                if (instance == null) {
                    instance = shared == null ? new Mesh() : (Mesh)shared.Duplicate();
                    shared = instance;
                }
                return instance;
            }
        }
    }
}
