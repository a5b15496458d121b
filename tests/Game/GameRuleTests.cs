/*
 * Checks how the session ranks its end states and handles taps after a win, on one-row levels from
 * GamePlayer.Level. TapOnce boots the game, opens a level, spends its single move on cell (0, 0),
 * and returns the view state so a caller can wait for it to close.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game screen's jobs rest on, on small levels opened as the game's start opens one.
/// </summary>
[Collection("Engine")]
public class GameRuleTests
{
    private static UIViewManager.UIViewState TapOnce(LevelProxy level)
    {
        GamePlayer.Start();
        GameView game = GamePlayer.Open(level);
        UIViewManager.UIViewState state = GamePlayer.GameState;
        GamePlayer.Settle();
        GamePlayer.Tap(new Point(0, 0));
        GamePlayer.Settle();
        Assert.True(game.Simulation.NoPossibleMatches);
        Assert.Equal(0, game.Session.MovesLeft);
        return state;
    }

    [Fact]
    public void GoalWinsOverNoMatchWhichFailsBeforeNoMoves()
    {
        // Clearing the lone power piece reaches the one-power goal, so the win outranks both
        // no-match and no-moves.
        TapOnce(GamePlayer.Level("P", "Power", 1, 1));
        Assert.Equal(LevelSession.SessionState.GoalReached, GamePlayer.Game.Session.State);
        GamePlayer.Wait(() => GamePlayer.IsOpen<BlastLogoView>());

        // With the goal unreachable, no possible match is reported ahead of no moves, and the
        // level then fails.
        UIViewManager.UIViewState lost = TapOnce(GamePlayer.Level("P", "Cookie", 5, 1));
        Assert.Equal(LevelSession.SessionState.NoPossibleMoves, GamePlayer.Game.Session.State);
        GamePlayer.Wait(() => lost.IsClosed);
        Assert.True(lost.ClosingResult == LevelSession.SessionState.Failed);
    }

    [Fact]
    public void InputIsUnboundAfterAWin()
    {
        GamePlayer.Start();
        GameView game = GamePlayer.Open(GamePlayer.Level("P", "Power", 1, 3));
        GamePlayer.Settle();
        GamePlayer.Tap(new Point(0, 0));
        GamePlayer.Settle();
        Assert.Equal(LevelSession.SessionState.GoalReached, game.Session.State);

        int clicks = 0;
        game.Simulation.World.GetSystem<ClickSystem>().LocationClicked += p => clicks++;
        GamePlayer.Tap(new Point(0, 0));
        Assert.Equal(0, clicks);
        // Three moves less the winning tap leave two; the later tap never reaches the click system
        // and spends nothing.
        Assert.Equal(2, game.Session.MovesLeft);
    }

    [Fact]
    public void ABoardLoadedWithNoMoveThatCannotBeShuffledFails()
    {
        GamePlayer.Start();
        GamePlayer.Open(GamePlayer.Level("yb", "Cookie", 5, 5));
        UIViewManager.UIViewState state = GamePlayer.GameState;
        GamePlayer.Wait(() => state.IsClosed);
        Assert.True(state.ClosingResult == LevelSession.SessionState.Failed);
    }
}
