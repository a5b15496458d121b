using ECS;

/// <summary>
/// A hazard on a cell that spreads to a neighbouring cell after a move that clears none beside it.
/// </summary>
public class Spreadable : Component<Spreadable>
{
	protected override void Clone(Spreadable source)
	{
	}
}
