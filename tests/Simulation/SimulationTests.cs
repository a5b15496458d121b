/*
 * Runs LevelSimulation without any view on boards that Board writes as strings. The tests check
 * taps, clearing, goals, scoring, merging into power pieces, falling and spawning, bonus drops,
 * goo, shuffling and the aftermath. Board.Load resets the engine, builds a two-layer level from
 * the rows and the shipped entity database, and normally steps until the board is still. Tap hits
 * a cell's world position, and At and Rows read the layer-0 piece back by cell. Coordinates are
 * (x, y), with y = 0 on the bottom row, which is the last string of the array.
 */
using System.Collections.Generic;
using System.Linq;
using ECS;
using UnityEngine;
using Xunit;

namespace Tests.Simulation
{
    /// <summary>
    /// Small boards in code, the pieces from the shipped entity database. Rows are top first:
    /// r g b y cookies, P power, D bonus drop, o goo (second layer), '.' nothing.
    /// </summary>
    internal static class Board
    {
        public const float Dt = 1f / 30f;

        /// <summary>
        /// goo defaults to an empty second layer of the same widths; settle false leaves the board
        /// unstepped, so handlers can be attached before anything runs.
        /// </summary>
        public static LevelSimulation Load(string[] pieces, string[] goo = null, bool settle = true, params Level.CollectGoal[] goals)
        {
            EngineLoop.Reset();
            Level level = new Level();
            // Every position of every row is a cell, so a '.' in the pieces marks an empty cell.
            level.cells = pieces.Select(r => new string('#', r.Length)).ToArray();
            level.pieceKeys = new List<Level.PieceKey> {
                Key("r", "Cookie", Colorable.ColorType.Red), Key("g", "Cookie", Colorable.ColorType.Green),
                Key("b", "Cookie", Colorable.ColorType.Blue), Key("y", "Cookie", Colorable.ColorType.Yellow),
                Key("P", "Power", 0), Key("D", "BonusDrop", 0), Key("o", "Goo", 0) };
            level.layers.Add(new Level.Layer { rows = pieces });
            level.layers.Add(new Level.Layer { rows = goo ?? pieces.Select(r => new string('.', r.Length)).ToArray() });
            // Refills are yellow, which is why cleared cells come back as 'y' in the expected
            // rows.
            level.spawnColors.Add(Colorable.ColorType.Yellow);
            level.collectGoals.AddRange(goals);
            LevelSimulation sim = new LevelSimulation();
            sim.Initialize(Resources.Load<EntityPrefabDatabase>("Entities/EntityPrefabDatabase"), false);
            sim.LoadLevel(level, LevelDifficulty.Normal, 1, 0);
            if (settle)
                Settle(sim);
            return sim;
        }

        private static Level.PieceKey Key(string key, string id, Colorable.ColorType color)
        {
            return new Level.PieceKey { key = key, id = id, color = color };
        }

        public static void Settle(LevelSimulation sim)
        {
            // The first step runs unconditionally, so a board not yet marked running still gets
            // stepped. The loop then allows 600 more steps, 20 s at Dt, and the assert fails if
            // the board is still running.
            sim.Step(Dt);
            for (int i = 0; i < 600 && sim.IsRunning; i++)
                sim.Step(Dt);
            Assert.False(sim.IsRunning);
        }

        public static void Tap(LevelSimulation sim, int x, int y)
        {
            sim.Hit(sim.WorldPositionFromLocation(new Point(x, y)));
        }

        public static Entity At(LevelSimulation sim, int x, int y, int layer = 0)
        {
            // Only pieces placed in a cell count, so an empty cell, or a piece whose Cell is null,
            // gives null.
            return sim.World.Entities.FirstOrDefault(e => e.GetComponent<CellElement>() != null && e.GetComponent<CellElement>().Cell != null
                && e.GetComponent<CellElement>().Cell.Entity.GetComponent<BoardPosition>().Position == new Point(x, y)
                && e.GetComponent<CellLayer>().Layer == layer);
        }

        /// <summary>
        /// The board's pieces as rows, top first: colour initial, P, D, or '.'.
        /// </summary>
        public static string[] Rows(LevelSimulation sim, int width, int height)
        {
            string[] rows = new string[height];
            for (int y = 0; y < height; y++)
            {
                char[] row = new char[width];
                for (int x = 0; x < width; x++)
                {
                    Entity e = At(sim, x, y);
                    // The cases are checked in order: nothing, a power piece, any other
                    // non-matchable piece shown as D, and otherwise the lower-cased first letter
                    // of the colour name, so Red gives r.
                    row[x] = e == null ? '.' : e.GetComponent<Power>() != null ? 'P' : e.GetComponent<Matchable>() == null ? 'D'
                        : char.ToLower(e.GetComponent<Colorable>().Color.ToString()[0]);
                }
                // y = 0 is the bottom row, so it fills the last string: with height 2, y = 0 goes
                // to rows[1].
                rows[height - 1 - y] = new string(row);
            }
            return rows;
        }

        public static int Count<T>(LevelSimulation sim) where T : class, IComponent
        {
            return sim.World.Entities.Count(e => e.GetComponent<T>() != null);
        }
    }

    [Collection("Engine")]
    public class SimulationTests
    {
        [Fact]
        public void TapClearsAGroupButNotALonePieceAndRunsUntilSettled()
        {
            // Bottom row b g b, top row r r g: only the top-left reds form a group, so (0, 0) is a
            // lone blue and (1, 1) is in the red pair.
            LevelSimulation sim = Board.Load(new[] { "rrg", "bgb" });
            List<Point> clicks = new List<Point>();
            List<Point> attacks = new List<Point>();
            List<bool> running = new List<bool>();
            sim.World.GetSystem<ClickSystem>().LocationClicked += clicks.Add;
            sim.ClickResultedInAnAttack += attacks.Add;
            sim.IsRunningChanged += () => running.Add(sim.IsRunning);

            // A lone piece is clicked but not attacked, and it does not start the board.
            Board.Tap(sim, 0, 0);
            sim.Step(Board.Dt);
            Assert.Empty(attacks);
            Assert.Empty(running);

            Board.Tap(sim, 1, 1);
            Assert.Equal(new[] { new Point(0, 0), new Point(1, 1) }, clicks);
            Assert.Equal(new[] { new Point(1, 1) }, attacks);
            Assert.True(sim.IsRunning);
            // While the board is running, a further tap makes no attack.
            Board.Tap(sim, 2, 0);
            Assert.Single(attacks);

            Board.Settle(sim);
            Assert.Equal(new[] { true, false }, running);
            // The red pair is refilled with yellow, forming a new group of two that shares one
            // match group.
            Assert.Equal(new[] { "yyg", "bgb" }, Board.Rows(sim, 3, 2));
            Matchable yellow = Board.At(sim, 0, 1).GetComponent<Matchable>();
            Assert.Equal(2, yellow.GroupSize);
            Assert.Equal(yellow.MatchGroup, Board.At(sim, 1, 1).GetComponent<Matchable>().MatchGroup);
            Assert.Equal(1, Board.At(sim, 2, 1).GetComponent<Matchable>().GroupSize);
        }

        [Fact]
        public void ClearedPiecesCountDownTheirGoalsAndScorePointsUntilEveryGoalIsComplete()
        {
            LevelSimulation sim = Board.Load(new[] { "rrgg" }, null, true,
                new Level.CollectGoal { id = "Cookie", color = Colorable.ColorType.Red, amount = 2 },
                new Level.CollectGoal { id = "Cookie", color = Colorable.ColorType.Green, amount = 2 });
            List<string> collected = new List<string>();
            // Each entry is the goal's AmountLeft after a piece, and whether that piece still has
            // a transform and is still in the world when collected.
            sim.World.Entities.Select(e => e.GetComponent<CollectGoal>()).First(g => g != null).GoalCollected += (goal, piece) =>
                collected.Add(goal.AmountLeft + " " + (piece.GetComponent<Renderable>().Transform != null && piece.World.Entities.Contains(piece)));
            int goalPieces = 0;
            sim.CollectGoalCollected += () => goalPieces++;
            List<string> points = new List<string>();
            sim.Scoring.PointsScored += (p, n, merge) => points.Add(p.X + "," + p.Y + " " + n + " " + merge);

            Board.Tap(sim, 0, 0);
            Assert.Equal(new[] { "1 True", "0 True" }, collected);
            Assert.Equal(2, goalPieces);
            // One points event covers the whole pair, at the tapped cell, and it does not come
            // from a merge.
            Assert.Equal(new[] { "0,0 20 False" }, points);
            Board.Settle(sim);
            Assert.False(sim.IsGoalComplete);
            Board.Tap(sim, 3, 0);
            Board.Settle(sim);
            Assert.True(sim.IsGoalComplete);
        }

        [Fact]
        public void BigGroupMergesIntoAPowerPieceAtTheTappedCell()
        {
            // Five reds sit between two greens; tapping the middle one puts a power piece on that
            // cell at once.
            LevelSimulation sim = Board.Load(new[] { "grrrrrg" });
            List<Entity> pieces = Enumerable.Range(1, 5).Select(x => Board.At(sim, x, 0)).ToList();
            List<bool> fromMerge = new List<bool>();
            sim.Scoring.PointsScored += (p, n, merge) => fromMerge.Add(merge);

            Board.Tap(sim, 3, 0);
            Entity power = Board.At(sim, 3, 0);
            Assert.NotNull(power.GetComponent<Power>());
            List<Entity> merged = new List<Entity>();
            power.GetComponent<PieceMerger>().EntityMerged += (merger, e) => merged.Add(e);
            sim.Step(Board.Dt);
            Assert.Equal(5, merged.Distinct().Count());
            Assert.All(merged, e => Assert.Contains(e, pieces));
            Assert.Equal(new[] { true }, fromMerge);
            // The merged reds stay in the world while merging and are gone one step after
            // settling; the other four cells refill yellow.
            Assert.All(pieces, e => Assert.Contains(e, sim.World.Entities));

            Board.Settle(sim);
            sim.Step(Board.Dt);
            Assert.All(pieces, e => Assert.DoesNotContain(e, sim.World.Entities));
            Assert.Equal(new[] { "gyyPyyg" }, Board.Rows(sim, 7, 1));
        }

        [Fact]
        public void PowerPieceClearsItsRowAndColumn()
        {
            LevelSimulation sim = Board.Load(new[] { "rgb", "gPr", "bgr" });
            int points = 0;
            sim.Scoring.PointsScored += (p, n, merge) => points += n;
            Board.Tap(sim, 1, 1);
            // The power piece clears its row and column before any step, and the corners stay.
            Assert.Equal(new[] { "r.b", "...", "b.r" }, Board.Rows(sim, 3, 3));
            Assert.Equal(50, points);
        }

        [Fact]
        public void PiecesFallAndTheSpawnerFillsFromTheTopAskingItsFunctionFirst()
        {
            LevelSimulation sim = Board.Load(new[] { "g", "g", "r", "r" });
            int asked = 0;
            // The post-increment makes only the first call return BonusDrop; the second call
            // returns null and gets the yellow refill.
            sim.World.GetSystem<SpawnerSystem>().CustomSpawnFunction = () => asked++ == 0 ? "BonusDrop" : null;
            Board.Tap(sim, 0, 0);
            sim.Step(Board.Dt);
            // The two greens fall to the bottom and two pieces spawn above them: the drop lower
            // and first in spawn order, the yellow on top.
            Assert.Equal(new[] { "y", "D", "g", "g" }, Board.Rows(sim, 1, 4));
            Assert.Equal(2, asked);
            Assert.Equal(1, Board.At(sim, 0, 2).GetComponent<Transform2d>().SpawnedIndex);
            Assert.Equal(2, Board.At(sim, 0, 3).GetComponent<Transform2d>().SpawnedIndex);

            Board.Settle(sim);
            Transform2d landed = Board.At(sim, 0, 3).GetComponent<Transform2d>();
            // Once landed, the spawn index is back to 0 and the piece sits on its cell's visual
            // position.
            Assert.Equal(0, landed.SpawnedIndex);
            Assert.Equal(sim.World.GetSystem<CameraSystem>().LogicToVisual(new Point(0, 3)), landed.Position);
        }

        [Fact]
        public void BonusDropIsCollectedAtTheBottom()
        {
            // The drop falls to the bottom row when the reds under it clear, is collected there,
            // and the column then refills yellow.
            LevelSimulation sim = Board.Load(new[] { "D", "r", "r" });
            List<string> collected = new List<string>();
            sim.World.GetSystem<CollectSlotCollectSystem>().EntityCollected += e =>
                collected.Add(e.GetComponent<Identifiable>().Id + " " + e.GetComponent<BoardPosition>().Position.Y);
            Board.Tap(sim, 0, 0);
            Board.Settle(sim);
            Assert.Equal(new[] { "BonusDrop 0" }, collected);
            Assert.Equal(new[] { "y", "y", "y" }, Board.Rows(sim, 1, 3));
        }

        [Fact]
        public void GooGoesBesideAClearedGroupAndSpreadsAfterAMoveThatClearedNone()
        {
            LevelSimulation sim = Board.Load(new[] { "rrbgg" }, new[] { "....o" });
            Board.Tap(sim, 0, 0);
            // After the reds clear, the row reads y y b g g and goo is expected on (3, 0) as well,
            // two in all.
            Board.Settle(sim);
            Assert.NotNull(Board.At(sim, 3, 0, 1));
            Assert.Equal(2, Board.Count<Spreadable>(sim));

            Board.Tap(sim, 0, 0);
            Board.Settle(sim);
            // Another tap on the yellow pair leaves three goo pieces.
            Assert.Equal(3, Board.Count<Spreadable>(sim));

            Board.Tap(sim, 3, 0);
            Board.Settle(sim);
            // Clearing the green pair at x = 3 and 4 leaves no goo at all.
            Assert.Equal(0, Board.Count<Spreadable>(sim));
        }

        [Fact]
        public void BoardWithoutAMoveIsShuffled()
        {
            // The board is left unsettled so the shuffle handlers are attached first; the
            // checkerboard has no pair, so the first steps shuffle all four pieces.
            LevelSimulation sim = Board.Load(new[] { "rg", "gr" }, null, false);
            List<string> log = new List<string>();
            ShuffleSystem shuffle = sim.World.GetSystem<ShuffleSystem>();
            shuffle.ShuffleStarted += l => log.Add(l.Count + " " + string.Join(",", Board.Rows(sim, 2, 2)));
            shuffle.ShuffleComplete += l => log.Add(l.Count + " " + (string.Join(",", Board.Rows(sim, 2, 2)) != "rg,gr"));
            Board.Settle(sim);
            Assert.Equal(new[] { "4 rg,gr", "4 True" }, log);
            Assert.False(sim.NoPossibleMatches);
            Assert.Contains(sim.World.Entities, e => e.GetComponent<Matchable>() != null && e.GetComponent<Matchable>().GroupSize == 2);
        }

        [Fact]
        public void AftermathTurnsPiecesIntoPowerPiecesThatGoOff()
        {
            LevelSimulation sim = Board.Load(new[] { "rgb", "gbr", "brg" });
            List<float> delays = new List<float>();
            Vector3 spawned = Vector3.zero;
            // The callback runs during the call, once here, with delay 0 and the spawn's world
            // position.
            sim.SpawnAftermathPieces(1, 0.2f, 1f, (position, delay) => { spawned = position; delays.Add(delay); });
            int attacks = 0, points = 0;
            sim.ClickResultedInAnAttack += p => attacks++;
            sim.Scoring.PointsScored += (p, n, merge) => points += n;
            Assert.Equal(new[] { 0f }, delays);
            Assert.True(sim.IsRunning);

            bool becamePower = false;
            for (int i = 0; i < 600 && sim.IsRunning; i++)
            {
                sim.Step(Board.Dt);
                // Records whether a power piece ever sits in a cell at the reported position.
                becamePower |= sim.World.Entities.Any(e => e.GetComponent<Power>() != null && e.GetComponent<CellElement>().Cell != null
                    && sim.WorldPositionFromLocation(e.GetComponent<BoardPosition>().Position) == spawned);
            }
            Assert.True(becamePower);
            // The aftermath scores 50 points without counting an attack, and no power piece is
            // left when it ends.
            Assert.Equal(0, attacks);
            Assert.Equal(50, points);
            Assert.Equal(0, Board.Count<Power>(sim));
        }
    }
}
