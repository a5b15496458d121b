using System;
using System.Collections.Generic;
using ECS;

/// <summary>
/// Deals the falling matchable pieces onto each other's cells until a group can be made.
/// </summary>
public class ShuffleSystem : ECS.System
{
	public event Action<List<Entity>> ShuffleStarted;
	public event Action<List<Entity>> ShuffleComplete;

	protected override void SetComponentTypes(ECS.System.ComponentList components)
	{
		components.Add<CellElement>().Add<Matchable>().Add<Gravity>();
	}

	/// <summary>
	/// Tries up to tries deals; false when none made hasMatch true.
	/// </summary>
	public bool Shuffle(System.Random random, Func<bool> hasMatch, int tries)
	{
		List<Entity> pieces = new List<Entity>();
		List<Cell> cells = new List<Cell>();
		for (int i = 0; i < Entities.Count; i++)
		{
			Cell cell = Entities[i].GetComponent<CellElement>().Cell;
			if (cell != null)
			{
				pieces.Add(Entities[i]);
				cells.Add(cell);
			}
		}

		if (ShuffleStarted != null)
			ShuffleStarted(pieces);

		bool found = false;
		for (int t = 0; t < tries && !found; t++)
		{
			for (int i = cells.Count - 1; i > 0; i--)
			{
				int j = random.Next(i + 1);
				Cell swap = cells[i];
				cells[i] = cells[j];
				cells[j] = swap;
			}
			for (int i = 0; i < pieces.Count; i++)
				pieces[i].GetComponent<CellElement>().Cell = cells[i];
			found = hasMatch();
		}

		if (ShuffleComplete != null)
			ShuffleComplete(pieces);
		return found;
	}
}
