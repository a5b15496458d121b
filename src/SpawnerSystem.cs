using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the empty cells at the top of a gravity chain with new pieces that drop in from above
/// the board: the lowest new piece has SpawnedIndex 1, the next 2, and so on.
/// </summary>
public class SpawnerSystem : ECS.System
{
	/// <summary>
	/// Asked first for each new piece: a prefab id, or null for an ordinary piece.
	/// </summary>
	public Func<string> CustomSpawnFunction { get; set; }

	protected override void SetComponentTypes(ECS.System.ComponentList components)
	{
	}

	/// <summary>
	/// Fills chain[0..count-1]; createPiece makes the piece of a prefab id (null: ordinary) on a cell.
	/// </summary>
	public void Fill(List<Cell> chain, int count, Func<string, Cell, ECS.Entity> createPiece)
	{
		CameraSystem camera = World.GetSystem<CameraSystem>();
		Vector2 top = camera.LogicToVisual(chain[0].Entity.GetComponent<BoardPosition>().Position);
		for (int i = count - 1; i >= 0; i--)
		{
			string id = CustomSpawnFunction != null ? CustomSpawnFunction() : null;
			Transform2d transform2D = createPiece(id, chain[i]).GetComponent<Transform2d>();
			transform2D.SpawnedIndex = count - i;
			transform2D.Position = top + new Vector2(0, CameraSystem.CellSize);
		}
	}
}
