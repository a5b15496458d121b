using System;
using UnityEngine;
using VelviNia.PuzzleGame.PiggyBank.Controllers;

namespace VelviNia.PuzzleGame.PiggyBank
{
    /// <summary>
    /// The piggy bank: coins saved from won levels, up to Capacity. Registered in ManagerRepository
    /// by the game's start.
    /// </summary>
    public class PiggyBankSystem
    {
        public const int Capacity = 500;
        private const string CoinsKey = "piggyBank.coins";

        public PiggyBankSystem()
        {
            ControllerFactory = new PiggyBankControllerFactory(this);
        }

        public PiggyBankControllerFactory ControllerFactory { get; private set; }

        public int Coins
        {
            get { return PlayerPrefs.GetInt(CoinsKey); }
        }

        public void AddCoins(int coins)
        {
            PlayerPrefs.SetInt(CoinsKey, Math.Min(Capacity, Coins + coins));
        }
    }
}
