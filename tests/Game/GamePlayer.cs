using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ECS;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game screen as a player does, after the game's start: finds the open GameView, taps
/// the board's cells, waits for the board to settle, and reads the pieces on the cells.
/// </summary>
internal static class GamePlayer
{
    public static readonly List<string> Sounds = new List<string>();

    static GamePlayer()
    {
        AudioDevice.SoundPlayed += (clip, delay) => Sounds.Add(clip);
    }

    public static UIViewManager.UIViewState GameState
    {
        get { return UIViewManager.Instance.Views.FirstOrDefault(s => s.View is GameView); }
    }

    public static GameView Game
    {
        get { return (GameView)GameState.View; }
    }

    /// <summary>
    /// Boots the game, which opens the first level. The game views of earlier boots, which the
    /// engine's reset destroyed without closing them, are unhooked from the foreground first.
    /// </summary>
    public static GameView Start()
    {
        typeof(ActivityManager).GetField("onResumeEvent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ViewTestHost.Boot();
        Sounds.Clear();
        return Game;
    }

    /// <summary>
    /// Ends the open level once its intro is over and opens the given one as the start does.
    /// </summary>
    public static GameView Open(LevelProxy level)
    {
        Settle();
        Game.Close(null);
        Boot.PlayLevel(level);
        ViewTestHost.Frames(1);
        return Game;
    }

    public static LevelProxy MainLevel(int index)
    {
        return Resources.Load<VelviNia.PuzzleGame.MainLevels.MainLevelDatabase>("Levels/MainLevelDatabase").GetLevel(index);
    }

    /// <summary>
    /// A one-row level of the pieces ('P' power, 'y' yellow and 'b' blue cookie) refilled with yellow cookies,
    /// with one goal of red pieces of the id.
    /// </summary>
    public static LevelProxy Level(string pieces, string goalId, int goalAmount, int moves)
    {
        Level level = new Level();
        level.cells = new[] { new string('#', pieces.Length) };
        level.pieceKeys = new List<Level.PieceKey> {
            new Level.PieceKey { key = "P", id = "Power" },
            new Level.PieceKey { key = "y", id = "Cookie", color = Colorable.ColorType.Yellow },
            new Level.PieceKey { key = "b", id = "Cookie", color = Colorable.ColorType.Blue } };
        level.layers.Add(new Level.Layer { rows = new[] { pieces } });
        level.spawnColors.Add(Colorable.ColorType.Yellow);
        level.collectGoals.Add(new Level.CollectGoal { id = goalId, color = Colorable.ColorType.Red, amount = goalAmount });
        level.moves = moves;
        return new LevelProxy(null, 1, level, LevelDifficulty.Normal);
    }

    public static void Tap(Point p)
    {
        Camera camera = Game.ViewCamera;
        Vector3 offset = Game.Simulation.WorldPositionFromLocation(p) - camera.transform.position;
        Vector3 screen = new Vector3((offset.x / (camera.orthographicSize * camera.aspect) + 1f) * 0.5f * Screen.width,
            (offset.y / camera.orthographicSize + 1f) * 0.5f * Screen.height, 0f);
        EngineLoop.SetMouse(screen, true);
        ViewTestHost.Frames(1);
        EngineLoop.SetMouse(screen, false);
    }

    /// <summary>
    /// Fast-forwards the intro with a tap and runs frames until the board is still.
    /// </summary>
    public static void Settle()
    {
        if (Game.intro.IsRunning)
        {
            Tap(new Point(0, 0));
        }
        for (int i = 0; i < 300 && (Game.intro.IsRunning || Game.Simulation.IsRunning); i++)
        {
            ViewTestHost.Frames(1);
        }
        ViewTestHost.Frames(1);
    }

    public static void Wait(System.Func<bool> condition)
    {
        for (int i = 0; i < 300 && !condition(); i++)
        {
            ViewTestHost.Frames(1);
        }
        Assert.True(condition());
    }

    /// <summary>
    /// The layer-0 piece on each cell.
    /// </summary>
    public static Dictionary<Point, Entity> Pieces()
    {
        Dictionary<Point, Entity> pieces = new Dictionary<Point, Entity>();
        foreach (Entity e in Game.Simulation.World.Entities.Where(e => e.GetComponent<Cell>() != null))
        {
            CellElement piece = e.GetComponent<Cell>().Elements.FirstOrDefault(c => c.Entity.GetComponent<CellLayer>().Layer == 0);
            pieces[e.GetComponent<BoardPosition>().Position] = piece != null ? piece.Entity : null;
        }
        return pieces;
    }

    /// <summary>
    /// A cell of the biggest group of the colours (any colour when none given), or of a power piece.
    /// </summary>
    public static Point Best(params Colorable.ColorType[] colors)
    {
        var pieces = Pieces().Where(p => p.Value != null).ToList();
        var power = pieces.Where(p => p.Value.GetComponent<Power>() != null).ToList();
        if (power.Count > 0)
        {
            return power[0].Key;
        }
        var groups = pieces.Where(p => p.Value.GetComponent<Matchable>() != null && p.Value.GetComponent<Matchable>().GroupSize >= 2).ToList();
        var wanted = groups.Where(p => colors.Contains(p.Value.GetComponent<Colorable>().Color)).ToList();
        return (wanted.Count > 0 ? wanted : groups).OrderByDescending(p => p.Value.GetComponent<Matchable>().GroupSize).First().Key;
    }

    public static void Click(string path)
    {
        ViewTestHost.Click(path);
        ViewTestHost.Frames(1);
    }

    public static bool IsOpen<T>() where T : UIView
    {
        return UIViewManager.Instance.Views.Any(s => s.View is T);
    }
}
