using System.Collections.Generic;
using Synetro;

namespace VelviNia.PuzzleGame.HotStreak
{
	/// <summary>
	/// The hot streak's config: its type ("Boosters" or "ExtraMoves"), when it ends (UTC, ISO 8601)
	/// and its tiers, by the wins each needs, ascending.
	/// </summary>
	[ConfigProvider("HotStreakConfig")]
	public class HotStreakConfig
	{
		[JsonSerializable("Type", null)]
		public string Type { get; set; }

		[JsonSerializable("EndTime", null)]
		public string EndTime { get; set; }

		[JsonSerializable("Tiers", typeof(HotStreakTier))]
		public List<HotStreakTier> Tiers { get; set; }
	}

	public class HotStreakTier
	{
		[JsonSerializable("WinsRequired", null)]
		public int WinsRequired { get; set; }

		[JsonSerializable("LifeSaverExtraMoves", null)]
		public int LifeSaverExtraMoves { get; set; }

		[JsonSerializable("Bonus", typeof(ItemAmount))]
		public List<ItemAmount> Bonus { get; set; }
	}
}
