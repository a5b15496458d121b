// Stand-in of the Unity engine: Mesh, a holder of vertex data (nothing draws it).
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Mesh : Object {
        private Vector3[] vertexArray = new Vector3[0];
        private Vector2[] uvArray = new Vector2[0];
        private Color[] colorArray = new Color[0];
        private int[] triangleArray = new int[0];

        public Mesh() {
        }

        public Vector3[] vertices {
            get { return (Vector3[])vertexArray.Clone(); }
            set { vertexArray = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv {
            get { return (Vector2[])uvArray.Clone(); }
            set { uvArray = (Vector2[])value.Clone(); }
        }

        public Color[] colors {
            get { return (Color[])colorArray.Clone(); }
            set { colorArray = (Color[])value.Clone(); }
        }

        public int[] triangles {
            get { return (int[])triangleArray.Clone(); }
            set { triangleArray = (int[])value.Clone(); }
        }

        public int vertexCount {
            get { return vertexArray.Length; }
        }

        public void SetVertices(List<Vector3> inVertices) {
            vertexArray = inVertices.ToArray();
        }

        public void SetColors(List<Color> inColors) {
            colorArray = inColors.ToArray();
        }

        public void SetUVs(int channel, List<Vector2> uvs) {
            if (channel == 0) {
                uvArray = uvs.ToArray();
            }
        }

        public void SetTriangles(List<int> inTriangles, int submesh) {
            triangleArray = inTriangles.ToArray();
        }

        public void Clear() {
            vertexArray = new Vector3[0];
            uvArray = new Vector2[0];
            colorArray = new Color[0];
            triangleArray = new int[0];
        }

        public void RecalculateBounds() {
        }
    }
}
