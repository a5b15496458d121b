/*
 * Keeps one play of a level. The constructor stores the proxy and resets, and Reset seeds the
 * play, restores the asset's moves and clears points, state and stats. The other methods only
 * adjust those values or raise an event.
 */
using System;

/// <summary>
/// One play of a level: moves, points, state and stats.
/// </summary>
public class LevelSession
{
	public enum SessionState
	{
		Playing,
		GoalReached,
		Completed,
		Failed,
		NoMoreMoves,
		NoPossibleMoves,
		Abandoned
	}

	public class ClickStats
	{
		public void AddClick(Point location, object booster = null)
		{
		}
	}

	public class SessionStats
	{
		public readonly ClickStats Clicks = new ClickStats();
		public int BonusDropsCollected;
	}

	public event Action InGameBoosterUsed;
	public event Action CollectGoalPieceCollected;

	public LevelSession(LevelProxy level)
	{
		// This is set before Reset, because Reset reads the move count through LevelAsset.
		Level = level;
		Reset(-1);
	}

	public LevelProxy Level { get; private set; }

	public Level LevelAsset
	{
		get { return Level.LevelAsset as Level; }
	}

	public int LevelSeed { get; private set; }
	public int MovesLeft { get; private set; }
	public int Points { get; private set; }
	public SessionState State { get; private set; }
	public SessionStats Stats { get; private set; }

	/// <summary>
	/// Starts the play over; a negative seed picks one.
	/// </summary>
	public void Reset(int seed)
	{
		// A seed of 0 or more is kept as given. A negative one is drawn from Random.Next, which is
		// never negative.
		LevelSeed = seed >= 0 ? seed : new Random().Next();
		MovesLeft = LevelAsset.moves;
		Points = 0;
		State = SessionState.Playing;
		// A fresh SessionStats starts the click and bonus drop counts over.
		Stats = new SessionStats();
	}

	public void UseMove()
	{
		MovesLeft--;
	}

	public void AddExtraMoves(int moves)
	{
		MovesLeft += moves;
	}

	public void AddPoints(int points)
	{
		Points += points;
	}

	public void SetState(SessionState state)
	{
		State = state;
	}

	public void InvokeCollectGoalPiece()
	{
		if (CollectGoalPieceCollected != null)
			CollectGoalPieceCollected();
	}
}
