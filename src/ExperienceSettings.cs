/*
 * Chooses one of three serialized speed entries for a level by comparing a level number with two
 * thresholds read from ExperienceConfig. Each entry scales goal flight time, merging and board
 * setup, and each scale defaults to 1.
 */
using Synetro;

[SingletonAssetPath("Assets/[Database]/Resources/ExperienceSettings.asset")]
public class ExperienceSettings : SingletonAsset<ExperienceSettings>
{
	[UnityEngine.SerializeField] private Entry slow;
	[UnityEngine.SerializeField] private Entry medium;
	[UnityEngine.SerializeField] private Entry fast;

	/// <summary>
	/// Retrieves gameplay speed variables depending on config values and level progress.
	/// </summary>
	/// <returns>The appropriate entry for the level.</returns>
	/// <param name="levelProxy">Level proxy.</param>
	public ExperienceSettings.Entry GetAppropriateForLevel(LevelProxy levelProxy)
	{
		var setting = ConfigurationManager.Get<ExperienceConfig>();
		int currentLevel = levelProxy.HumanNumber;

		// Levels outside the main level database use the player's farthest unlocked main level
		// instead of their own number.
		if (!(levelProxy.LevelCollection is VelviNia.PuzzleGame.MainLevels.MainLevelDatabase))
		{
			currentLevel = VelviNia.PuzzleGame.MainLevels.MainProgressionManager.Instance.GetFarthestUnlockedLevelIndex();
		}

		// Comparisons are strict and fast is tested first: with thresholds 20 and 10, level 21
		// gets fast, level 20 gets medium and level 10 gets slow.
		if (currentLevel > setting.HighSpeedAtLevel)
		{
			return fast;
		}
		else if (currentLevel > setting.MediumSpeedAtLevel)
		{
			return medium;
		}

		return slow;
	}

	[System.Serializable]
	public class Entry
	{
		public float collectGoalFlyDuration = 1f;
		public float mergeSpeedScale = 1f;
		public float boardEstablishSpeedScale = 1f;
	}
}
