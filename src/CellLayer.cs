using ECS;

/// <summary>
/// The layer an element takes on its cell: 0 holds the pieces that are tapped.
/// </summary>
public class CellLayer : Component<CellLayer>
{
	public int Layer { get; set; }

	protected override void Clone(CellLayer source)
	{
		Layer = source.Layer;
	}
}
