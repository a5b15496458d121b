using System.Collections.Generic;
using ECS;

/// <summary>
/// A board cell: the elements on it, and its links along its gravity chain.
/// </summary>
public class Cell : Component<Cell>
{
	public Cell()
	{
		Elements = new List<CellElement>();
	}

	public List<CellElement> Elements { get; private set; }

	/// <summary>
	/// The cell above, that pieces fall in from.
	/// </summary>
	public Entity Up { get; set; }

	/// <summary>
	/// The next cell down the chain.
	/// </summary>
	public Entity Down { get; set; }

	public Entity GetGravityNeighbor(bool up)
	{
		return up ? Up : Down;
	}

	protected override void Clone(Cell source)
	{
	}
}
