using System;
using System.Collections.Generic;
using ECS;

/// <summary>
/// Takes off the board the falling pieces that no match can clear (bonus drops) once they
/// reach the bottom of their chain.
/// </summary>
public class CollectSlotCollectSystem : ECS.System
{
	public event Action<Entity> EntityCollected;

	protected override void SetComponentTypes(ECS.System.ComponentList components)
	{
		components.Add<CellElement>().Add<Identifiable>().Add<Gravity>().Add<BoardPosition>();
	}

	/// <summary>
	/// Collects what lies at the bottom; true when anything was.
	/// </summary>
	public bool Collect()
	{
		bool any = false;
		List<Entity> entities = new List<Entity>(Entities);
		for (int i = 0; i < entities.Count; i++)
		{
			Entity e = entities[i];
			CellElement element = e.GetComponent<CellElement>();
			if (e.GetComponent<Matchable>() != null || e.GetComponent<Power>() != null || element.Cell == null || element.Cell.GetGravityNeighbor(false) != null)
				continue;
			if (EntityCollected != null)
				EntityCollected(e);
			element.Cell = null;
			e.Remove();
			any = true;
		}
		return any;
	}
}
