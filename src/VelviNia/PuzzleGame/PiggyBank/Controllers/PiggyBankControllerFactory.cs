/*
 * Builds the piggy bank's controllers around the one PiggyBankSystem it was given. Each call
 * returns a new controller, and each session controller gets a fresh provider, so coin counts
 * never carry over between plays.
 */
using VelviNia.PuzzleGame.PiggyBank.Providers;

namespace VelviNia.PuzzleGame.PiggyBank.Controllers
{
    public class PiggyBankControllerFactory
    {
        private readonly PiggyBankSystem system;

        public PiggyBankControllerFactory(PiggyBankSystem system)
        {
            this.system = system;
        }

        public PiggyBankStateController CreateStateController()
        {
            return new PiggyBankStateController(system);
        }

        public PiggyBankGameSessionController CreateGameSessionController()
        {
            return new PiggyBankGameSessionController(system, new PiggyBankProvider());
        }
    }
}
