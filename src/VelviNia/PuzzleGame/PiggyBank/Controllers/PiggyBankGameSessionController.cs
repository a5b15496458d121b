using VelviNia.PuzzleGame.PiggyBank.Providers;

namespace VelviNia.PuzzleGame.PiggyBank.Controllers
{
    /// <summary>
    /// One play's share of the piggy bank: what its provider counted goes in when the level was won.
    /// </summary>
    public class PiggyBankGameSessionController
    {
        private readonly PiggyBankSystem system;

        public PiggyBankGameSessionController(PiggyBankSystem system, PiggyBankProvider provider)
        {
            this.system = system;
            Provider = provider;
        }

        public PiggyBankProvider Provider { get; private set; }

        public void GameSessionEnded()
        {
            if (Provider.Session.State == LevelSession.SessionState.Completed)
            {
                system.AddCoins(Provider.Coins);
            }
        }
    }
}
