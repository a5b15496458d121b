using Synetro;

/// <summary>
/// The config of the tournaments: the level from which they are open.
/// </summary>
[ConfigProvider("TournamentConfig")]
public class TournamentConfig
{
	[JsonSerializable("LevelNrRequiredForTournament", null)]
	public int LevelNrRequiredForTournament { get; set; }
}
