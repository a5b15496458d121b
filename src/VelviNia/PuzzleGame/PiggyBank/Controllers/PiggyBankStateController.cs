namespace VelviNia.PuzzleGame.PiggyBank.Controllers
{
    public class PiggyBankStateController
    {
        private readonly PiggyBankSystem system;

        public PiggyBankStateController(PiggyBankSystem system)
        {
            this.system = system;
        }

        /// <summary>
        /// A piggy bank collects until it is full.
        /// </summary>
        public bool IsActive()
        {
            return system.Coins < PiggyBankSystem.Capacity;
        }
    }
}
