using System.Collections.Generic;
using ConfigSchema;
using Synetro;


[ConfigProvider("LoadingScreensConfig")]
public class LoadingScreensConfig
{
	[Required, Description("Display timings for the loading screens for various levels.")]
	[JsonSerializable("LoadingScreenTimers", typeof (LoadingScreenTimerInterval))]
	public List<LoadingScreenTimerInterval> LoadingScreenTimers { get; set; }

	/// <summary>
	/// Entries must be ascending by StartingLevel, since the scan stops at the first one above
	/// level. With starts 1, 10, 20, levels 10 to 19 use the 10 entry; levels up to 1 use the first.
	/// </summary>
	public int DisplaySecondsForLevelProgress(int level)
	{
		int LoadingScreenIndex = 0;
		for (int i = 0; i < LoadingScreenTimers.Count && LoadingScreenTimers[i].StartingLevel <= level; i++)
		{
			LoadingScreenIndex = i;
		}

		return LoadingScreenTimers[LoadingScreenIndex].DisplaySeconds;
	}
}

public class LoadingScreenTimerInterval
{
	[Required, Description("The level from which this timer interval is in effect.")]
	[JsonSerializable("StartingLevel", null)]
	public int StartingLevel { get; set; }

	[Required, Description("The number of seconds the loading screen is displayed.")]
	[JsonSerializable("DisplaySeconds", null)]
	public int DisplaySeconds { get; set; }
}
