/// <summary>
/// Tournament ranks in ascending values, from None at zero to Gold at three.
/// </summary>
public enum TournamentRank {
	None,
	Bronze,
	Silver,
	Gold,
}
