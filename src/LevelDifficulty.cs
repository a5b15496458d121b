/// <summary>
/// Level difficulty rating; Unspecified is zero, so it is the default value.
/// </summary>
public enum LevelDifficulty {
	Unspecified,
	Normal,
	Hard
}
