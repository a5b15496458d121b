/*
 * Builds a cell's mesh from four corner quads whose texture rectangles depend on a 4-bit edge
 * mask. Bits 0 to 3 stand for top, right, bottom and left, which SpreadableVisualSystem sets when
 * the neighbour on that side is missing. BuildMesh fills a builder shared by every instance and
 * writes it into a mesh. This component creates that mesh on first use and destroys it with
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class SpreadableMesh : MonoBehaviour
{
	private MeshFilter			meshFilter;
	/// <summary>
	/// The builder is static and cleared at the start of each BuildMesh, so one builder serves all
	/// instances and its contents last only until the next build.
	/// </summary>
	private static MeshBuilder		meshBuilder;

	private Mesh				mesh;
	public bool					onlyDoCorners;
	public int					Mask;
	public float				scaleX = 0.5f;

	private void Awake()
	{
		EnsureMesh();
	}

	private void OnDestroy()
	{
		// EnsureMesh creates the mesh with new Mesh, so it is destroyed here explicitly along with
		// the component.
		Destroy(mesh);
	}

	private void EnsureMesh()
	{
		// This guard lets BuildMesh run even if it is called before Awake; the mesh is created
		// once and reused.
		if (mesh != null)
			return;

		meshFilter = GetComponent<MeshFilter>();
		mesh = new Mesh();
		meshFilter.sharedMesh = mesh;
	}

	/// <summary>
	/// Chooses the texture rectangle for one corner quad from the two mask bits beside that corner.
	/// When both edges are open it returns a full quarter; when only one is open it returns a
	/// zero-width or zero-height strip; when neither is open it returns a smaller inner piece.
	/// Example: with scaleX 0.5, placement 0 and mask 9 (top and left), the result is Rect(0, 0.5,
	/// 0.25, 0.5). The x and width values scale by scaleX, and placements other than 0 to 3 get an
	/// empty rect.
	/// </summary>
	private Rect GetTexcoords(int dirMask, int placement)
	{
		if (placement == 0)
		{
			//up left
			if ((dirMask & (1 << 0)) == 1 << 0 && (dirMask & (1 << 3)) == 1 << 3) // start line
				return new Rect(0f, 0.5f, 0.5f*scaleX, 0.5f);
			else if ((dirMask & (1 << 0)) == 1 << 0) //corner
				return new Rect(0.5f*scaleX, 0.5f, 0f, 0.5f);
			else if ((dirMask & (1 << 3)) == 1 << 3) //end
				return new Rect(0f, 0.5f, 0.5f*scaleX, 0f);
			else //culdesac
				return new Rect(0.25f*scaleX, 0.5f, 0.25f*scaleX, 0.25f);
		}
		if (placement == 1)
		{
			//up right
			if ((dirMask & (1 << 0)) == 1 << 0 && (dirMask & (1 << 1)) == 1 << 1) // start line
				return new Rect(0.5f*scaleX, 0.5f, 0.5f*scaleX, 0.5f);
			else if ((dirMask & (1 << 0)) == 1 << 0) //corner
				return new Rect(0.5f*scaleX, 0.5f, 0f, 0.5f);
			else if ((dirMask & (1 << 1)) == 1 << 1) //end
				return new Rect(0.5f*scaleX, 0.5f, 0.5f*scaleX, 0f);
			else //culdesac
				return new Rect(0.5f*scaleX, 0.5f, 0.25f*scaleX, 0.25f);
		}
		if (placement == 2)
		{
			//down righ
			if ((dirMask & (1 << 1)) == 1 << 1 && (dirMask & (1 << 2)) == 1 << 2) // start line
				return new Rect(0.5f*scaleX, 0f, 0.5f*scaleX, 0.5f);
			else if ((dirMask & (1 << 1)) == 1 << 1) //corner
				return new Rect(0.5f*scaleX, 0.5f, 0.5f*scaleX, 0f);
			else if ((dirMask & (1 << 2)) == 1 << 2) //end
				return new Rect(0.5f*scaleX, 0f, 0f, 0.5f);
			else //culdesac
				return new Rect(0.5f*scaleX, 0.25f, 0.25f*scaleX, 0.25f);
		}
		if (placement == 3)
		{
			//down left
			if ((dirMask & (1 << 2)) == 1 << 2 && (dirMask & (1 << 3)) == 1 << 3) // start line
				return new Rect(0f, 0f, 0.5f*scaleX, 0.5f);
			else if ((dirMask & (1 << 2)) == 1 << 2) //corner
				return new Rect(0.5f*scaleX, 0f, 0f, 0.5f);
			else if ((dirMask & (1 << 3)) == 1 << 3) //end
				return new Rect(0f, 0.5f, 0.5f*scaleX, 0f);
			else //culdesac
				return new Rect(0.25f*scaleX, 0.25f, 0.25f*scaleX, 0.25f);
		}
		return new Rect(0f, 0f, 0f, 0f);
	}

	public void BuildMesh(int enabledMask)
	{
		EnsureMesh();

		if (meshBuilder == null)
			meshBuilder = new MeshBuilder();
		meshBuilder.Clear();
		mesh.Clear();

		// The corner centres are in local units, ordered up-left, up-right, down-right, down-left
		// to match the placement numbers in GetTexcoords.
		Vector3[] points = new Vector3[]
		{
			new Vector3(-0.5f, 0.5f),
			new Vector3( 0.5f, 0.5f),
			new Vector3( 0.5f,-0.5f),
			new Vector3(-0.5f,-0.5f),
		};

		for (int i = 0; i < points.Length; i++)
		{
			if (onlyDoCorners)
			{
				// This test does not depend on i. It keeps all four quads when any two adjacent
				// edges are open and skips all of them otherwise, so nothing is added to the
				// builder.
				bool draw = 
					(enabledMask & (1 << 0)) == (1 << 0) && (enabledMask & (1 << 1)) == (1 << 1) ||
					(enabledMask & (1 << 1)) == (1 << 1) && (enabledMask & (1 << 2)) == (1 << 2) ||
					(enabledMask & (1 << 2)) == (1 << 2) && (enabledMask & (1 << 3)) == (1 << 3) ||
					(enabledMask & (1 << 3)) == (1 << 3) && (enabledMask & (1 << 0)) == (1 << 0);
				if (!draw)
					continue;
			}

			Matrix4x4 transform = Matrix4x4.TRS(points[i], Quaternion.identity, Vector3.one * 0.5f);
			if (i == 2 || i == 3) // don't ask me why but this makes it look exactly like art.
			{
				if ((enabledMask & (1 << 2)) == (1 << 2))
				{
					// When the bottom edge is open, the two lower quads are stretched.
					// InverseLerp(1, 2, 1.25) is 0.25, so in the half-scaled corner frame they
					// shift down 0.25 and grow 1.25 times in y. In mesh units that is 0.125 down
					// with a y scale of 0.625.
					transform = transform * Matrix4x4.TRS(new Vector3(0, -Mathf.InverseLerp(1f, 2f, 1.25f)), Quaternion.identity, new Vector3(1f, 1.25f, 1f));
				}
			}
			meshBuilder.AddQuad(ref transform, Vector2.one, GetTexcoords(enabledMask, i), Color.white, false);
		}

		meshBuilder.ApplyToMesh(mesh);
	}

	/// <summary>
	/// Builds a triangle fan around center. With segments = 2, t is 1/3 and the fan gets center,
	/// p0, p0 + 1/3 of the way, p0 + 2/3, p1, p1 + 1/3, p1 + 2/3, p2.
	/// </summary>
	private void CreateCorner(Vector2 center, Vector2 p0, Vector2 p1, Vector2 p2, int segments, bool bend)
	{
		int vertexBegin = meshBuilder.vertices.Count;

		meshBuilder.vertices.Add(center);
		meshBuilder.colors.Add(new Color(0f, 0f, 0f, 0f));

		meshBuilder.vertices.Add(p0);
		meshBuilder.colors.Add(new Color(1f, 0f, 0f, 0f));

		float t = 1f / (segments + 1);
		for (int i = 0; i < segments; i++)
		{
			meshBuilder.vertices.Add(Vector2.Lerp(p0, p1, (i + 1) * t));
			meshBuilder.colors.Add(new Color(1f, 0f, 0f, 0f));
		}

		meshBuilder.vertices.Add(p1);
		meshBuilder.colors.Add(new Color(1f, 0f, 0f, 0f));

		for (int i = 0; i < segments; i++)
		{
			meshBuilder.vertices.Add(Vector2.Lerp(p1, p2, (i + 1) * t));
			meshBuilder.colors.Add(new Color(1f, 0f, 0f, 0f));
		}

		meshBuilder.vertices.Add(p2);
		meshBuilder.colors.Add(new Color(1f, 0f, 0f, 0f));

		int vertexCount = meshBuilder.vertices.Count - vertexBegin;

		for (int i = 0; i < vertexCount; i++)
		{
			meshBuilder.uvs.Add(meshBuilder.vertices[vertexBegin + i]);
		}

		for (int i = 0; i < vertexCount - 2; i++)// counting just boundary vertices
		{
			meshBuilder.triangles.Add(vertexBegin);
			meshBuilder.triangles.Add(vertexBegin + i + 1);
			meshBuilder.triangles.Add(vertexBegin + i + 2);
		}


		if (bend)
		{
			// Bending moves every boundary vertex to unit distance from center.
			for (int i = 0; i < vertexCount - 1; i++)// except center
			{
				int currVertex = vertexBegin + 1 + i;
				Vector2 temp = meshBuilder.vertices[currVertex] - (Vector3)center;
				meshBuilder.vertices[currVertex] = center + temp.normalized;
			}
		}
	}
}
