using UnityEngine;

/// <summary>
/// Decides when a bonus drop joins the pieces falling in: once MovesBetweenDrops moves were made
/// since the last one. Counts the drops collected.
/// </summary>
public class BonusDropManager
{
    private const int MovesBetweenDrops = 5;
    private const string CollectedKey = "bonusDrops.collected";

    private static BonusDropManager instance;

    private int moves;

    public static BonusDropManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BonusDropManager();
            }
            return instance;
        }
    }

    public bool CanSpawnItem
    {
        get { return moves >= MovesBetweenDrops; }
    }

    public void ResetMoves()
    {
        moves = 0;
    }

    public void MarkMove()
    {
        moves++;
    }

    public void CollectDrop()
    {
        PlayerPrefs.SetInt(CollectedKey, PlayerPrefs.GetInt(CollectedKey) + 1);
    }
}
