/*
 * An ECS component holding an entity's board Point; cloning copies it.
 */
using ECS;

public class BoardPosition : Component<BoardPosition>
{
	public Point Position { get; set; }

	protected override void Clone(BoardPosition source)
	{
		Position = source.Position;
	}
}
