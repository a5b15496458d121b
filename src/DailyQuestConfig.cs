using Synetro;

/// <summary>
/// The config of the daily quests: the level from which they are open.
/// </summary>
[ConfigProvider("DailyQuestConfig")]
public class DailyQuestConfig
{
	[JsonSerializable("LevelRequiredForDailyQuests", null)]
	public int LevelRequiredForDailyQuests { get; set; }
}
