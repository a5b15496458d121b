/*
 * Drives the full game screen through GamePlayer as a player would. Each test boots the game with
 * Start, taps board cells through mouse presses, and reads the session, the pieces on the cells,
 * the open views and the sounds played. Small one-row levels from GamePlayer.Level, or a main
 * level, replace the first level through Open. Settle and Wait are both capped at 300 frames, and
 * Wait then asserts its condition, so a state that never comes fails the test instead of hanging
 * it.
 */
using System.Linq;
using UnityEngine;
using VelviNia.Foundation;
using VelviNia.PuzzleGame.PiggyBank;
using Xunit;

/// <summary>
/// The game screen that the game's start opens, played as a player does.
/// </summary>
[Collection("Engine")]
public class GameJobTests
{
    [Fact]
    public void IntroTapsGroupsLoneTapsHintsAndMerges()
    {
        GameView game = GamePlayer.Start();
        ViewTestHost.Frames(2);
        Assert.True(game.intro.IsRunning);
        GamePlayer.Tap(new Point(0, 0));
        ViewTestHost.Frames(15);
        // A tap followed by 15 frames is expected to end the intro.
        Assert.False(game.intro.IsRunning);
        GamePlayer.Settle();
        Assert.Contains(game.BoardRoot.GetComponentsInChildren<SpreadableMesh>(), goo => goo.GetComponent<MeshFilter>().sharedMesh.vertices.Length > 0);

        Point group = GamePlayer.Best();
        GamePlayer.Tap(group);
        // One tap on a group spends one of the level's 25 moves.
        Assert.Equal(24, game.Session.MovesLeft);
        Assert.True(game.Session.Points > 0);
        GamePlayer.Settle();
        Assert.All(GamePlayer.Pieces().Values, piece => Assert.NotNull(piece));

        // First throws when there is no lone matchable piece, so this step rests on the first
        // level's layout.
        var lone = GamePlayer.Pieces().First(p => p.Value.GetComponent<Matchable>() != null && p.Value.GetComponent<Matchable>().GroupSize == 1);
        GamePlayer.Tap(lone.Key);
        ViewTestHost.Frames(2);
        Assert.Contains("deny", GamePlayer.Sounds);
        // A denied tap leaves the piece turned and costs no move.
        Assert.NotEqual(0f, lone.Value.GetComponent<Renderable>().Transform.localRotation.eulerAngles.z);
        Assert.Equal(24, game.Session.MovesLeft);

        bool hinted = false;
        for (int i = 0; i < 60 && !hinted; i++)
        {
            ViewTestHost.Frames(1);
            // The test counts the hint as shown once any board sprite switches to material index
            // 3, allowing up to 60 frames.
            hinted = game.BoardRoot.GetComponentsInChildren<UISprite>().Any(s => s.materialIndex == 3);
        }
        Assert.True(hinted);

        // Five yellows in a row with an unreachable red goal: tapping clears the whole row, which
        // is expected to merge into a power piece.
        GamePlayer.Open(GamePlayer.Level("yyyyy", "Cookie", 5, 3));
        GamePlayer.Settle();
        GamePlayer.Tap(new Point(0, 0));
        GamePlayer.Settle();
        Assert.Contains(GamePlayer.Pieces().Values, piece => piece.GetComponent<Power>() != null);
        Assert.Contains("merge", GamePlayer.Sounds);

        // Alternating yellow and blue has no group, so the board is expected to be rearranged with
        // pieces in flight: a group of two appears while some piece is still away from its cell's
        // x.
        game = GamePlayer.Open(GamePlayer.Level("ybyb", "Cookie", 5, 3));
        bool flying = false;
        for (int i = 0; i < 300; i++)
        {
            ViewTestHost.Frames(1);
            flying |= GamePlayer.Pieces().Any(p => p.Value.GetComponent<Matchable>().GroupSize == 2)
                && GamePlayer.Pieces().Any(p => Mathf.Abs(p.Value.GetComponent<Renderable>().Transform.position.x - game.Simulation.WorldPositionFromLocation(p.Key).x) > 0.01f);
        }
        Assert.True(flying);
        Assert.All(GamePlayer.Pieces(), p => Assert.Equal(game.Simulation.WorldPositionFromLocation(p.Key).x, p.Value.GetComponent<Renderable>().Transform.position.x, 2));
    }

    [Fact]
    public void PlayingToTheGoalsWinsThroughLogoAftermathAndResults()
    {
        GameView game = GamePlayer.Start();
        // The view state is kept so its closing result can still be read after the view closes.
        UIViewManager.UIViewState state = GamePlayer.GameState;
        int coins = ManagerRepository.Get<PiggyBankSystem>().Coins;
        GamePlayer.Settle();
        // Best takes a power piece first, then the biggest red or blue group, then any group, for
        // at most 25 taps while playing.
        for (int i = 0; i < 25 && game.Session.State == LevelSession.SessionState.Playing; i++)
        {
            GamePlayer.Tap(GamePlayer.Best(Colorable.ColorType.Red, Colorable.ColorType.Blue));
            GamePlayer.Settle();
        }
        Assert.Equal(LevelSession.SessionState.GoalReached, game.Session.State);

        GamePlayer.Wait(() => GamePlayer.IsOpen<BlastLogoView>());
        Assert.Contains("level_complete", GamePlayer.Sounds);
        int points = game.Session.Points;
        GameObject results = EngineLoop.Find("GameView/Result/Panel");
        GamePlayer.Wait(() => results.activeSelf);
        Assert.False(GamePlayer.IsOpen<BlastLogoView>());
        // Points keep growing after the logo and before the results show.
        Assert.True(game.Session.Points > points);
        Assert.Equal(LevelSession.SessionState.Completed, game.Session.State);
        Assert.All(game.goalArea.GetComponentsInChildren<CollectGoalIcon>(), icon => Assert.Equal("0", icon.GetComponentInChildren<UILabel>(true).text));

        GamePlayer.Click("GameView/Result/Panel/Continue");
        GamePlayer.Wait(() => state.IsClosed);
        Assert.True(state.ClosingResult == LevelSession.SessionState.Completed);
        Assert.True(ManagerRepository.Get<PiggyBankSystem>().Coins > coins);
    }

    [Fact]
    public void OutOfMovesSpendsTheLifeSaverMovesThenOffersFiveMoreThenFails()
    {
        GamePlayer.Start();
        // A stored progress of 3 is expected to grant 3 life-saver moves.
        PlayerPrefs.SetInt("HotStreakProgress", 3);
        // Two yellows, one move and an unreachable red goal: each tap clears the pair and refills
        // two yellows, so a round ends only when the moves run out.
        GameView game = GamePlayer.Open(GamePlayer.Level("yy", "Cookie", 5, 1));
        UIViewManager.UIViewState state = GamePlayer.GameState;
        GamePlayer.Settle();
        Assert.Equal(3, game.HotStreakLifeSaverUI.LifeSaverMoves);
        for (int round = 0; round < 3; round++)
        {
            for (int i = 0; i < 10 && game.Session.State == LevelSession.SessionState.Playing; i++)
            {
                GamePlayer.Tap(new Point(0, 0));
                GamePlayer.Settle();
            }
            Assert.Equal(LevelSession.SessionState.NoMoreMoves, game.Session.State);
            // Round 0 spends the life-saver moves with no view shown, round 1 buys five more, and
            // round 2 gives up.
            if (round == 0)
            {
                GamePlayer.Wait(() => game.Session.State == LevelSession.SessionState.Playing);
                Assert.Equal(3, game.Session.MovesLeft);
                Assert.False(GamePlayer.IsOpen<OutOfMovesView>());
                continue;
            }
            GamePlayer.Wait(() => GamePlayer.IsOpen<OutOfMovesView>());
            GamePlayer.Click(round == 1 ? "OutOfMovesView/AddMoves" : "OutOfMovesView/GiveUp");
            if (round == 1)
            {
                GamePlayer.Wait(() => !GamePlayer.IsOpen<OutOfMovesView>());
                GamePlayer.Settle();
                Assert.Equal(5, game.Session.MovesLeft);
                Assert.Equal(LevelSession.SessionState.Playing, game.Session.State);
            }
        }
        Assert.True(state.IsClosed && state.ClosingResult == LevelSession.SessionState.Failed);
    }

    [Fact]
    public void PauseButtonAndForegroundOpenThePauseMenu()
    {
        GameView game = GamePlayer.Start();
        GamePlayer.Settle();
        ManagerRepository.Get<ApplicationLifeCycleEvents>().RaiseApplicationWillEnterForeground();
        ViewTestHost.Frames(1);
        Assert.True(GamePlayer.IsOpen<PauseMenuView>());
        GamePlayer.Tap(GamePlayer.Best());
        // A tap while paused spends no move.
        Assert.Equal(25, game.Session.MovesLeft);
        GamePlayer.Click("PauseMenuView/Resume");
        Assert.False(GamePlayer.IsOpen<PauseMenuView>());
        GamePlayer.Tap(GamePlayer.Best());
        Assert.Equal(24, game.Session.MovesLeft);

        game = GamePlayer.Open(GamePlayer.MainLevel(1));
        UIViewManager.UIViewState state = GamePlayer.GameState;
        GamePlayer.Settle();
        GamePlayer.Click("GameView/UI/GameViewUI(Clone)/Bottom/Layout/Pause");
        Assert.True(GamePlayer.IsOpen<PauseMenuView>());
        GamePlayer.Click("PauseMenuView/Quit");
        Assert.True(state.IsClosed && state.ClosingResult == LevelSession.SessionState.Abandoned);
    }
}
