/// <summary>
/// Named depth values for layering. Declaration order differs from numeric order: for example,
/// BackgroundAttachment at -50 is declared after BoardTile at 0.
/// </summary>
public enum ZLayer
{
	BehindWall = -1500,
	AboveWall = -500,
	BoardTile = 0,
	BackgroundAttachment = -50,
	BelowBoardPiece = 75,
	BoardPiece = 100,
	BoardPieceEffect = 125,
	ForegroundAttachment = 350,
	BoardMask = 200,
	BoardEdge = 300,
	AboveTilesAndPieces = 500,
	AboveTilesAndPieces2 = 550,
	AboveTilesAndPieces3 = 560,
	EffectOverlay = 600
}
