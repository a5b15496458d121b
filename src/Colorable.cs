/*
 * Gives a piece one of four colours, copied along when the piece is cloned from a prefab.
 */
using ECS;

public class Colorable : Component<Colorable>
{
	public enum ColorType
	{
		Red,
		Green,
		Blue,
		Yellow
	}

	public ColorType Color { get; set; }

	protected override void Clone(Colorable source)
	{
		Color = source.Color;
	}
}
