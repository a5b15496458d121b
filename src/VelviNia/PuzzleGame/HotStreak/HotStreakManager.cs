using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace VelviNia.PuzzleGame.HotStreak
{
	/// <summary>
	/// The hot streak: the levels won in a row (kept in PlayerPrefs under "HotStreakProgress") and
	/// the tiers they reach, as the config sets them. Registered in ManagerRepository.
	/// </summary>
	public class HotStreakManager
	{
		private readonly HotStreakConfig config = Synetro.ConfigurationManager.Get<HotStreakConfig>();

		public int Progress
		{
			get { return PlayerPrefs.GetInt("HotStreakProgress", 0); }
		}

		/// <summary>
		/// The wins the last tier needs.
		/// </summary>
		public int MaxWins
		{
			get { return config.Tiers[config.Tiers.Count - 1].WinsRequired; }
		}

		/// <summary>
		/// The highest tier the progress reaches, or -1 for none.
		/// </summary>
		public int CurrentTierIndex
		{
			get { return config.Tiers.FindLastIndex(t => t.WinsRequired <= Progress); }
		}

		public int SecondsLeft
		{
			get
			{
				DateTime end = DateTime.Parse(config.EndTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
				return Math.Max(0, (int)(end - DateTime.UtcNow).TotalSeconds);
			}
		}

		public string GetHotStreakType()
		{
			return config.Type;
		}

		public List<HotStreakTier> GetTiers()
		{
			return config.Tiers;
		}

		public List<ItemAmount> GetBonusForTier(int tier)
		{
			return config.Tiers[tier].Bonus;
		}

		/// <summary>
		/// The time left as hours:minutes:seconds, or "Expired".
		/// </summary>
		public string GetTimeRemainingForHotStreakAsString()
		{
			int seconds = SecondsLeft;
			if (seconds <= 0)
			{
				return L.Get("Expired");
			}
			return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}
	}
}
