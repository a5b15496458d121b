using System.Collections.Generic;
using UnityEngine;

namespace VelviNia.PuzzleGame.MainLevels
{
	/// <summary>
	/// The main levels, in play order.
	/// </summary>
	public class MainLevelDatabase : ScriptableObject
	{
		public List<Level> levels = new List<Level>();

		public LevelProxy GetLevel(int index)
		{
			return new LevelProxy(this, index, levels[index], LevelDifficulty.Normal);
		}
	}
}
