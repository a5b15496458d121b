namespace VelviNia.PuzzleGame.PiggyBank.Providers
{
    /// <summary>
    /// Counts a play's coins: CoinsPerGoalPiece for each goal piece collected.
    /// </summary>
    public class PiggyBankProvider
    {
        public const int CoinsPerGoalPiece = 1;

        public LevelSession Session { get; private set; }

        public int Coins { get; private set; }

        public void RegisterLevelSession(LevelSession session)
        {
            Session = session;
            session.CollectGoalPieceCollected += () => Coins += CoinsPerGoalPiece;
        }
    }
}
