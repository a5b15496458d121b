using UnityEngine;

/// <summary>
/// Maps board locations to the board's local space (Transform2d space, 100 units a cell, the
/// board centred) and to the world through Root; each Update moves Root onto BoardArea.
/// </summary>
public class CameraSystem : ECS.System
{
	public const float CellSize = 100f;

	private int width;
	private int height;

	public Transform Root { get; set; }

	public UIElement BoardArea { get; set; }

	public void SetBoardSize(int width, int height)
	{
		this.width = width;
		this.height = height;
	}

	public Vector2 LogicToVisual(Point p)
	{
		return new Vector2((p.X - (width - 1) * 0.5f) * CellSize, (p.Y - (height - 1) * 0.5f) * CellSize);
	}

	public Vector3 LogicToWorld(Point p)
	{
		Vector3 local = LogicToVisual(p);
		return Root != null ? Root.TransformPoint(local) : local;
	}

	/// <summary>
	/// The location under a world position (no cell need be there).
	/// </summary>
	public Point WorldToLogic(Vector3 position)
	{
		Vector3 local = Root != null ? Root.InverseTransformPoint(position) : position;
		return new Point(Mathf.RoundToInt(local.x / CellSize + (width - 1) * 0.5f), Mathf.RoundToInt(local.y / CellSize + (height - 1) * 0.5f));
	}

	public override void Update(float dt)
	{
		if (Root != null && BoardArea != null)
			Root.position = BoardArea.transform.position;
	}

	protected override void SetComponentTypes(ECS.System.ComponentList components)
	{
	}
}
