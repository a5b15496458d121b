/// <summary>
/// Offered when the moves run out: five more moves to play on, or give the level up.
/// </summary>
public class OutOfMovesView : UIView
{
    public enum OutOfMovesResult
    {
        AddMoves,
        GiveUp
    }

    private void AddMovesClicked(UIEvent e)
    {
        Close(OutOfMovesResult.AddMoves);
    }

    private void GiveUpClicked(UIEvent e)
    {
        Close(OutOfMovesResult.GiveUp);
    }
}
