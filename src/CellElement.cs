using ECS;

/// <summary>
/// Something that stands on a cell; setting Cell keeps both cells' Elements in step.
/// </summary>
public class CellElement : Component<CellElement>
{
	private Cell cell;

	public Cell Cell
	{
		get { return cell; }
		set
		{
			if (cell != null)
				cell.Elements.Remove(this);
			cell = value;
			if (cell != null)
				cell.Elements.Add(this);
		}
	}

	protected override void Clone(CellElement source)
	{
	}
}
