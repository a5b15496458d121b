using UnityEngine;

namespace Synetro
{
	/// <summary>
	/// The player's inventory: the coins, kept in PlayerPrefs under "Coins".
	/// </summary>
	public class InventoryManager
	{
		private static InventoryManager instance;

		public static InventoryManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new InventoryManager();
				}
				return instance;
			}
		}

		public int Coins
		{
			get { return PlayerPrefs.GetInt("Coins", 0); }
		}
	}
}
