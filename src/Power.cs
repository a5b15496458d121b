using ECS;

/// <summary>
/// A piece that clears its row and column when tapped.
/// </summary>
public class Power : Component<Power>
{
	protected override void Clone(Power source)
	{
	}
}
