using UnityEngine;

/// <summary>
/// Sets the depth of each board element from its layer: pieces over the other layers, and a
/// Renderable marked InFront over all of them.
/// </summary>
public class ZSorterSystem : ECS.System
{
	protected override void SetComponentTypes(ECS.System.ComponentList components)
	{
		components.Add<Renderable>().Add<Transform2d>().Add<CellLayer>();
	}

	public override void Update(float dt)
	{
		for (int i = 0; i < Entities.Count; i++)
		{
			Renderable renderable = Entities[i].GetComponent<Renderable>();
			if (renderable.Transform == null)
				continue;
			ZLayer layer = renderable.InFront ? ZLayer.AboveTilesAndPieces : Entities[i].GetComponent<CellLayer>().Layer == 0 ? ZLayer.BoardPiece : ZLayer.BelowBoardPiece;
			Vector3 position = renderable.Transform.localPosition;
			position.z = -(int)layer * 0.1f;
			renderable.Transform.localPosition = position;
		}
	}
}
