/// <summary>
/// Maps a feature type to the player level that unlocks it, reading each threshold from its config.
/// Daily quests add two to theirs, and any other feature returns zero.
/// </summary>
public class GameFeaturesManager
{
	public static int GetUnlockLevelForGameFeature(FeatureType feature)
	{
        switch(feature)
        {
            case FeatureType.DailyQuests: return Synetro.ConfigurationManager.Get<DailyQuestConfig>().LevelRequiredForDailyQuests + 2;
            case FeatureType.VIB: return Synetro.ConfigurationManager.Get<VipProgramConfig>().LevelRequiredForVip;
            case FeatureType.Tournament: return Synetro.ConfigurationManager.Get<TournamentConfig>().LevelNrRequiredForTournament;
        }
        return 0;
	}
}
