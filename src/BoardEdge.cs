using System.Collections.Generic;
using ECS;
using UnityEngine;

/// <summary>
/// Draws the board's edge: a strip along each side of a cell with no cell beside it, built again
/// whenever the cells change.
/// </summary>
public class BoardEdge : MonoBehaviourSystem<BoardEdge>
{
    [SerializeField]
    private MeshFilter meshFilter;

    [SerializeField]
    private float width = 12f;

    [SerializeField]
    private Color color = Color.white;

    private static readonly Point[] sides = { new Point(0, 1), new Point(1, 0), new Point(0, -1), new Point(-1, 0) };

    private readonly HashSet<Point> cells = new HashSet<Point>();
    private readonly MeshBuilder builder = new MeshBuilder();
    private CameraSystem cameraSystem;
    private bool isDirty;

    protected override void SetComponentTypes(ComponentList components)
    {
        components.Add<Cell>()
                  .Add<BoardPosition>();
    }

    protected override void Initialize(World world)
    {
        cameraSystem = world.GetSystem<CameraSystem>();
    }

    protected override void EntityAdded(Entity e)
    {
        cells.Add(e.GetComponent<BoardPosition>().Position);
        isDirty = true;
    }

    protected override void EntityRemoved(Entity e)
    {
        cells.Remove(e.GetComponent<BoardPosition>().Position);
        isDirty = true;
    }

    protected override void Step(float dt)
    {
        if (!isDirty)
        {
            return;
        }
        isDirty = false;

        builder.Clear();
        float length = CameraSystem.CellSize + 2 * width;
        foreach (Point p in cells)
        {
            Vector2 center = cameraSystem.LogicToVisual(p);
            for (int i = 0; i < sides.Length; i++)
            {
                if (cells.Contains(p + sides[i]))
                {
                    continue;
                }
                Vector2 side = new Vector2(sides[i].X, sides[i].Y);
                Matrix4x4 matrix = Matrix4x4.TRS(center + side * (CameraSystem.CellSize + width) * 0.5f, Quaternion.identity, Vector3.one);
                Vector2 size = sides[i].X == 0 ? new Vector2(length, width) : new Vector2(width, length);
                builder.AddQuad(ref matrix, size, new Rect(0, 0, 1, 1), color, false);
            }
        }
        builder.ApplyToMesh(meshFilter.mesh);
    }
}
