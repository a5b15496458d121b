using ECS;

/// <summary>
/// Marks a cell whose pieces drop through to the next cell of the chain.
/// </summary>
public class Teleport : Component<Teleport>
{
	protected override void Clone(Teleport source)
	{
	}
}
