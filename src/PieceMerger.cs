using System;
using ECS;

/// <summary>
/// On a piece that others merge into: EntityMerged is raised once for each piece merged.
/// </summary>
public class PieceMerger : Component<PieceMerger>
{
	public event Action<PieceMerger, Entity> EntityMerged;

	public void InvokeEntityMerged(Entity merged)
	{
		if (EntityMerged != null)
			EntityMerged(this, merged);
	}

	protected override void Clone(PieceMerger source)
	{
	}
}
