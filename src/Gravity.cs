using ECS;

/// <summary>
/// A piece that falls down its cell's gravity chain.
/// </summary>
public class Gravity : Component<Gravity>
{
	protected override void Clone(Gravity source)
	{
	}
}
