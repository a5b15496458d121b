using System;

/// <summary>
/// Points for cleared pieces: PointsPerPiece each, told with the location they were scored at.
/// </summary>
public class Scoring
{
	private const int PointsPerPiece = 10;

	/// <summary>
	/// Location, points, and whether they came from a merge (shown without floating points).
	/// </summary>
	public event Action<Point, int, bool> PointsScored;

	public void ScorePieces(Point location, int pieces, bool fromMerge)
	{
		if (PointsScored != null)
			PointsScored(location, pieces * PointsPerPiece, fromMerge);
	}
}
