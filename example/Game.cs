/*
 * Game-screen commands built on FindGameView, which picks the GameView out of UIViewManager's view
 * list and remembers its state, so that its closing result is printed once after the view is gone.
 * Board rebuilds a grid from each Cell entity's BoardPosition and prints it top row first. Tap
 * turns a board location into screen pixels through the orthographic camera, then presses and
 * releases the mouse over two frames. Wait, settle and play run frames and then call FindGameView
 * so that a close shows up. Waiting loops stop after 30 seconds of frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ECS;
using UnityEngine;

/// <summary>
/// The host's game-screen commands: prints the open GameView's board, moves, score, goals and
/// the open views, taps the board's cells and pauses. Prints the game view's closing.
/// </summary>
public static partial class Host
{
    /// <summary>
    /// The last GameView state seen, shared by the commands and cleared once its close has been
    /// printed.
    /// </summary>
    private static UIViewManager.UIViewState gameViewState;

    private static GameView FindGameView()
    {
        UIViewManager.UIViewState state = UIViewManager.Instance.Views.FirstOrDefault(s => s.View is GameView);
        // A found view replaces the remembered state; the remembered state is reported only when
        // no GameView is in the list and it has closed.
        if (state != null)
        {
            gameViewState = state;
        }
        else if (gameViewState != null && gameViewState.IsClosed)
        {
            Console.WriteLine("GameView closed with " + gameViewState.ClosingResult);
            gameViewState = null;
        }
        return state != null ? (GameView)state.View : null;
    }

    [Command("board", "prints the game: the board (top row first; * blinks as a hint, ~ wobbles), moves, score, goals, views")]
    private static void Board(string[] args)
    {
        GameView view = FindGameView();
        Console.WriteLine("piggy bank " + VelviNia.Foundation.ManagerRepository.Get<VelviNia.PuzzleGame.PiggyBank.PiggyBankSystem>().Coins + " coins");
        if (view == null)
        {
            Console.WriteLine("no game view open");
            return;
        }
        LevelSimulation simulation = view.Simulation;
        Dictionary<Point, string> cells = new Dictionary<Point, string>();
        int width = 0;
        int height = 0;
        foreach (Entity e in simulation.World.Entities)
        {
            if (e.GetComponent<Cell>() != null)
            {
                Point p = e.GetComponent<BoardPosition>().Position;
                // Size comes from the largest coordinates: cells reaching x 8 and y 9 give width 9
                // and height 10; positions with no cell print blank.
                width = Math.Max(width, p.X + 1);
                height = Math.Max(height, p.Y + 1);
                cells[p] = Describe(e.GetComponent<Cell>());
            }
        }
        // Columns are one wider than the longest description; with no cells 1 is used, since Max
        // throws on an empty sequence.
        int column = cells.Count == 0 ? 1 : cells.Values.Max(s => s.Length) + 1;
        // Y counts upward from the bottom (tap treats 0 0 as bottom left), so rows print from
        // height - 1 down to 0, each led by its y.
        for (int y = height - 1; y >= 0; y--)
        {
            string row = y + " |";
            for (int x = 0; x < width; x++)
            {
                string cell;
                row += (cells.TryGetValue(new Point(x, y), out cell) ? cell : "").PadRight(column);
            }
            Console.WriteLine(row);
        }
        Console.WriteLine("   " + string.Concat(Enumerable.Range(0, width).Select(x => x.ToString().PadRight(column))));
        LevelSession session = view.Session;
        Console.WriteLine("moves " + session.MovesLeft + ", score " + session.Points + ", state " + session.State
            + (view.intro.IsRunning ? ", intro running" : "") + (simulation.IsRunning ? ", board moving" : "") + ", music " + (AudioDevice.Music ?? "none"));
        foreach (Entity e in simulation.World.Entities.Where(e => e.GetComponent<CollectGoal>() != null))
        {
            CollectGoal goal = e.GetComponent<CollectGoal>();
            Console.WriteLine("goal " + goal.GoalType.Id + " " + goal.Color + ": " + goal.AmountLeft + " left");
        }
        Console.WriteLine("views: " + string.Join(", ", UIViewManager.Instance.Views.Select(s => s.View.GetType().Name)));
    }

    private static string Describe(Cell cell)
    {
        List<string> parts = new List<string>();
        // Elements sort by their CellLayer layer, and those without one sort as 9; OrderBy is
        // stable, so equal layers keep their order. Each element gives its PrefabId or ?, then,
        // for a matchable coloured piece, a dot and the colour name's first letter; elements are
        // joined with +.
        foreach (CellElement element in cell.Elements.OrderBy(c => c.Entity.GetComponent<CellLayer>() != null ? c.Entity.GetComponent<CellLayer>().Layer : 9))
        {
            Entity e = element.Entity;
            Renderable renderable = e.GetComponent<Renderable>();
            Colorable colorable = e.GetComponent<Colorable>();
            string text = renderable != null ? renderable.PrefabId : "?";
            if (colorable != null && e.GetComponent<Matchable>() != null)
            {
                text += "." + colorable.Color.ToString().Substring(0, 1);
            }
            if (renderable != null && renderable.GameObject != null)
            {
                // * marks an element whose child sprites include one at material index 3, and ~
                // marks any nonzero z rotation, however small.
                if (renderable.GameObject.GetComponentsInChildren<UISprite>().Any(s => s.materialIndex == 3))
                {
                    text += "*";
                }
                if (renderable.Transform.localRotation.eulerAngles.z != 0f)
                {
                    text += "~";
                }
            }
            parts.Add(text);
        }
        return string.Join("+", parts);
    }

    [Command("tap", "tap <x> <y>: once the board is still (the game takes no tap while it runs), taps the board's cell (0 0 is bottom left): presses and releases, a frame each")]
    private static void Tap(string[] args)
    {
        GameView view = FindGameView();
        if (view == null)
        {
            Console.WriteLine("no game view open");
            return;
        }
        // 30 / FrameTime is 900 frames, or 30 seconds; the loop ends as soon as the simulation
        // stops.
        for (int i = 0; i < 30 / FrameTime && view.Simulation.IsRunning; i++)
        {
            Frames(1);
        }
        Point p = new Point(int.Parse(args[0]), int.Parse(args[1]));
        Camera camera = view.ViewCamera;
        // This is the offset from the camera centre in world units. orthographicSize is half the
        // view height and size times aspect is half its width, so each axis maps -1..1 to
        // 0..screen size. With size 5, aspect 0.5 and a 540x1080 screen, offset (1.25, -2.5) lands
        // at (405, 270).
        Vector3 offset = view.Simulation.WorldPositionFromLocation(p) - camera.transform.position;
        Vector3 screen = new Vector3((offset.x / (camera.orthographicSize * camera.aspect) + 1f) * 0.5f * Screen.width,
            (offset.y / camera.orthographicSize + 1f) * 0.5f * Screen.height, 0f);
        // Press and release each get their own frame, so the game sees the button down and then
        // up.
        EngineLoop.SetMouse(screen, true);
        Frames(1);
        EngineLoop.SetMouse(screen, false);
        Frames(1);
        Console.WriteLine("tapped " + p.X + " " + p.Y);
    }

    [Command("wait", "wait [seconds]: runs frames for that long (default 1)")]
    private static void Wait(string[] args)
    {
        // Seconds parse with the invariant culture, so 2.5 means two and a half seconds: 2.5 /
        // FrameTime rounds to 75 frames, and no argument gives 30 frames.
        Frames((int)Math.Round((args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 1f) / FrameTime));
        FindGameView();
    }

    [Command("settle", "runs frames until the intro is over and the board is still (at most 30 s)")]
    private static void Settle(string[] args)
    {
        GameView view = FindGameView();
        // Stops when there is no view, when both the intro and the simulation are idle, or after
        // 900 frames; one more frame always runs afterwards.
        for (int i = 0; view != null && i < 30 / FrameTime && (view.intro.IsRunning || view.Simulation.IsRunning); i++)
        {
            Frames(1);
        }
        Frames(1);
        FindGameView();
    }

    [Command("play", "play <n>: closes the game view and opens the main levels' level n (1 is the first), then runs a frame")]
    private static void Play(string[] args)
    {
        GameView view = FindGameView();
        if (view != null)
        {
            // The board is left to settle before the view closes; Settle ignores the args it is
            // passed.
            Settle(args);
            view.Close(null);
        }
        // Level numbers start at 1 and the database at 0: play 1 loads GetLevel(0).
        Boot.PlayLevel(Resources.Load<VelviNia.PuzzleGame.MainLevels.MainLevelDatabase>("Levels/MainLevelDatabase").GetLevel(int.Parse(args[0]) - 1));
        Frames(1);
        FindGameView();
    }

    [Command("pause", "clicks the game's pause button (hidden on the first level), then runs a frame")]
    private static void Pause(string[] args)
    {
        GameView view = FindGameView();
        // The first UIButton under GameViewLayout, inactive ones included, is taken as the pause
        // button; an inactive one counts as hidden.
        UIButton button = view != null ? view.GetComponentInChildren<GameViewLayout>(true).GetComponentInChildren<UIButton>(true) : null;
        if (button == null || !button.gameObject.activeSelf)
        {
            Console.WriteLine(button == null ? "no game view open" : "the pause button is hidden (first level)");
            return;
        }
        button.Click();
        Frames(1);
        Console.WriteLine("views: " + string.Join(", ", UIViewManager.Instance.Views.Select(s => s.View.GetType().Name)));
    }
}
