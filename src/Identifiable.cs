using ECS;

/// <summary>
/// The entity's prefab id.
/// </summary>
public class Identifiable : Component<Identifiable>
{
	public string Id { get; set; }

	protected override void Clone(Identifiable source)
	{
		Id = source.Id;
	}
}
