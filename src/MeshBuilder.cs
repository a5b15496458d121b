using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects vertices, colours, texture coordinates and triangles, then hands them to a mesh.
/// </summary>
public class MeshBuilder
{
    public List<Vector3> vertices = new List<Vector3>();
    public List<Color> colors = new List<Color>();
    public List<Vector2> uvs = new List<Vector2>();
    public List<int> triangles = new List<int>();

    public void Clear()
    {
        vertices.Clear();
        colors.Clear();
        uvs.Clear();
        triangles.Clear();
    }

    /// <summary>
    /// Adds a quad of the size centred on the matrix's origin, textured with the uv rectangle
    /// (mirrored left to right when flipX).
    /// </summary>
    public void AddQuad(ref Matrix4x4 matrix, Vector2 size, Rect uv, Color color, bool flipX)
    {
        int first = vertices.Count;
        float x = size.x * 0.5f;
        float y = size.y * 0.5f;
        vertices.Add(matrix.MultiplyPoint(new Vector3(-x, -y, 0)));
        vertices.Add(matrix.MultiplyPoint(new Vector3(-x, y, 0)));
        vertices.Add(matrix.MultiplyPoint(new Vector3(x, y, 0)));
        vertices.Add(matrix.MultiplyPoint(new Vector3(x, -y, 0)));
        float left = flipX ? uv.xMax : uv.xMin;
        float right = flipX ? uv.xMin : uv.xMax;
        uvs.Add(new Vector2(left, uv.yMin));
        uvs.Add(new Vector2(left, uv.yMax));
        uvs.Add(new Vector2(right, uv.yMax));
        uvs.Add(new Vector2(right, uv.yMin));
        for (int i = 0; i < 4; i++)
        {
            colors.Add(color);
        }
        triangles.Add(first);
        triangles.Add(first + 1);
        triangles.Add(first + 2);
        triangles.Add(first);
        triangles.Add(first + 2);
        triangles.Add(first + 3);
    }

    public void ApplyToMesh(Mesh mesh)
    {
        mesh.Clear();
        mesh.vertices = vertices.ToArray();
        mesh.colors = colors.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = triangles.ToArray();
    }
}
