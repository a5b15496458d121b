/*
 * Holds an entity's hit points; cloning copies them from the source.
 */
using ECS;

public class Health : Component<Health>
{
	public int Hitpoints { get; set; }

	protected override void Clone(Health source)
	{
		Hitpoints = source.Hitpoints;
	}
}
