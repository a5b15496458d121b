using UnityEngine;

/// <summary>
/// Counts toward the achievements what a play does: the moves made and the goal pieces collected.
/// </summary>
public class AchievementsLevelSessionListener
{
    private const string MovesKey = "achievements.moves";
    private const string GoalPiecesKey = "achievements.goalPieces";

    public void Initialize(LevelSession session, LevelSimulation simulation)
    {
        simulation.ClickResultedInAnAttack += location => Count(MovesKey);
        session.CollectGoalPieceCollected += () => Count(GoalPiecesKey);
    }

    private static void Count(string key)
    {
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
    }
}
