/*
 * Exercises the entity-component world: when systems learn of entities, in which order they hear
 * of additions and removals, how a prefab puts its components on an entity, how the render system
 * treats a piece with no object, and how visual gravity moves pieces down a column with a gap.
 * Each test builds its own World, and the engine-backed tests reset EngineLoop first. The class is
 * in the "Engine" collection, so xunit runs it one test at a time with the view tests that share
 * that engine.
 */
using System.Collections.Generic;
using ECS;
using UnityEngine;
using Xunit;

namespace Tests.Simulation
{
    [Collection("Engine")]
    public class WorldTests
    {
        /// <summary>
        /// A system over entities with Health that writes one line per added or removed entity to a
        /// shared log, so the order of calls across several instances can be compared.
        /// </summary>
        private class LogSystem : ECS.System
        {
            /// <summary>
            /// Static so that every instance writes to one list; it outlives each test, so a test
            /// must clear it before reading it.
            /// </summary>
            public static readonly List<string> Log = new List<string>();
            public string Name;

            protected override void SetComponentTypes(ComponentList components)
            {
                // Health is the one component in the required set, so EntityAdded can read it
                // without a null check.
                components.Add<Health>();
            }

            protected override void EntityAdded(Entity e)
            {
                Log.Add(Name + " added " + e.GetComponent<Health>().Hitpoints);
            }

            protected override void EntityRemoved(Entity e)
            {
                Log.Add(Name + " removed");
            }
        }

        [Fact]
        public void MembershipAndRemovalWaitForUpdateAndRemovalGoesLastSystemFirst()
        {
            LogSystem.Log.Clear();
            World world = new World();
            // This system is created through the world, while the second is built by hand and
            // added; the test expects both routes to behave alike.
            LogSystem first = world.CreateSystem<LogSystem>();
            first.Name = "first";
            Entity e = world.CreateEntity();
            Health health = e.AddComponent<Health>();
            health.Hitpoints = 3;
            LogSystem second = new LogSystem { Name = "second" };
            world.AddSystem(second);
            // Adding a matching component does not register the entity at once: membership waits
            // for the next Update.
            Assert.Empty(first.Entities);
            Assert.Empty(second.Entities);

            world.Update(0f);
            // Additions follow the order the systems were added, and each sees Hitpoints of 3.
            Assert.Equal(new[] { "first added 3", "second added 3" }, LogSystem.Log);

            LogSystem.Log.Clear();
            // Remove only marks the entity: until the next Update it stays in the world and keeps
            // its components.
            e.Remove();
            Assert.Contains(e, world.Entities);
            Assert.Same(health, e.GetComponent<Health>());
            world.Update(0f);
            // Removals run in reverse, with the last system added told first.
            Assert.Equal(new[] { "second removed", "first removed" }, LogSystem.Log);
            Assert.DoesNotContain(e, world.Entities);
            Assert.Empty(first.Entities);
        }

        [Fact]
        public void EntityPrefabAddsItsComponentsFromJson()
        {
            EngineLoop.Reset();
            EntityPrefab prefab = Resources.Load<EntityPrefabDatabase>("Entities/EntityPrefabDatabase").FindPrefab("Cookie");
            Entity e = new World().CreateEntity();
            prefab.AddToEntity(e);
            Assert.Equal("Cookie", e.GetComponent<Identifiable>().Id);
            Assert.Equal(2, e.GetComponent<Matchable>().MinToTriggerAttack);
            Assert.Equal(0, e.GetComponent<CellLayer>().Layer);
            Assert.NotNull(e.GetComponent<Gravity>());
            // The entity gets its own Matchable, not the prefab's instance, so changing one entity
            // leaves the prefab as it was.
            Assert.NotSame(prefab.GetLogicComponent<Matchable>(), e.GetComponent<Matchable>());
        }

        /// <summary>
        /// Without pooling, a piece whose prefab id the database lacks gets no object, and the
        /// render system skips it each frame and when it is removed, while others are drawn.
        /// </summary>
        [Fact]
        public void RenderSystemSkipsAPieceWhosePrefabIsMissing()
        {
            EngineLoop.Reset();
            World world = new World();
            world.CreateSystem<RenderSystem>().Database = Resources.Load<EntityPrefabDatabase>("Entities/EntityPrefabDatabase");
            Entity missing = world.CreateEntity();
            missing.AddComponent<Transform2d>();
            // The database has no prefab with this id, so this piece gets no GameObject.
            missing.AddComponent<Renderable>().PrefabId = "Missing";
            Entity cookie = world.CreateEntity();
            cookie.AddComponent<Transform2d>().Position = new Vector2(10, 20);
            cookie.AddComponent<Renderable>().PrefabId = "Cookie";

            world.Update(Board.Dt);
            // Removing and then updating makes the system handle the removal of an entity that has
            // no object; the test fails if either update throws.
            missing.Remove();
            world.Update(Board.Dt);

            Assert.Null(missing.GetComponent<Renderable>().GameObject);
            // The other piece is still placed, at its Transform2d x of 10.
            Assert.True(cookie.GetComponent<Renderable>().Transform.localPosition.x == 10);
        }

        /// <summary>
        /// One column of four rows with no cell in row 1: the gap counts two units of fall, so the
        /// bottom cell's piece, far from it, starts one unit back, at the gap's row.
        /// </summary>
        [Fact]
        public void GravityPathsCrossAGapAndEndOnTheCells()
        {
            EngineLoop.Reset();
            World world = new World();
            CameraSystem camera = world.CreateSystem<CameraSystem>();
            // One column of four rows, so rows 0 to 3 map to visual positions.
            camera.SetBoardSize(1, 4);
            world.CreateSystem<ShuffleSystem>();
            world.CreateSystem<PieceVisualGravitySystem>();
            List<Cell> cells = new List<Cell>();
            // Cells are made top-down at rows 3, 2 and 0, leaving row 1 empty. Each new cell gets
            // its Up set to the one before it, and that one gets its Down set to the new cell, so
            // the row-2 cell's Down skips straight to row 0.
            foreach (int y in new[] { 3, 2, 0 })
            {
                Entity e = world.CreateEntity();
                e.AddComponent<BoardPosition>().Position = new Point(0, y);
                cells.Add(e.AddComponent<Cell>());
                if (cells.Count > 1)
                {
                    cells[cells.Count - 1].Up = cells[cells.Count - 2].Entity;
                    cells[cells.Count - 2].Down = e;
                }
            }
            // This piece belongs to the row-0 cell but starts at row 3's visual position, with
            // SpawnedIndex 0.
            Transform2d falling = Piece(world, cells[2], camera.LogicToVisual(new Point(0, 3)), 0);
            // The top cell's piece starts at zero with SpawnedIndex 1; the first update is
            // expected to move it above the board.
            Transform2d spawned = Piece(world, cells[0], Vector2.zero, 1);

            world.Update(Board.Dt);
            // After one frame the spawned piece sits 100 units above row 3.
            Assert.Equal(camera.LogicToVisual(new Point(0, 3)) + new Vector2(0, 100), spawned.Position);
            // Compared to three decimal places because the height is computed in floats.
            Assert.Equal(camera.LogicToVisual(new Point(0, 1)).y, falling.Position.y, 3);
            // 300 frames of Board.Dt are taken as long enough for both pieces to settle.
            for (int i = 0; i < 300; i++)
                world.Update(Board.Dt);
            Assert.Equal(camera.LogicToVisual(new Point(0, 0)), falling.Position);
            Assert.Equal(camera.LogicToVisual(new Point(0, 3)), spawned.Position);

            // A cell added in the gap rebuilds the paths for the next piece.
            Entity gap = world.CreateEntity();
            gap.AddComponent<BoardPosition>().Position = new Point(0, 1);
            Cell gapCell = gap.AddComponent<Cell>();
            // The new cell is linked both ways to the cells at rows 2 and 0, closing the gap.
            gapCell.Up = cells[1].Entity;
            gapCell.Down = cells[2].Entity;
            cells[1].Down = gap;
            cells[2].Up = gap;
            // A piece for the new cell, starting at row 2, must come to rest at row 1, which shows
            // the paths were rebuilt.
            Transform2d filling = Piece(world, gapCell, camera.LogicToVisual(new Point(0, 2)), 0);
            for (int i = 0; i < 300; i++)
                world.Update(Board.Dt);
            Assert.Equal(camera.LogicToVisual(new Point(0, 1)), filling.Position);
        }

        /// <summary>
        /// Builds a piece with what gravity and rendering read: a CellElement pointing at its
        /// target cell, Gravity, Velocity, a Renderable with its own GameObject so no prefab
        /// database is needed, and a Transform2d at the given start. It returns the Transform2d so
        /// the test can read positions.
        /// </summary>
        private static Transform2d Piece(World world, Cell cell, Vector2 position, int spawnedIndex)
        {
            Entity e = world.CreateEntity();
            e.AddComponent<CellElement>().Cell = cell;
            e.AddComponent<Gravity>();
            e.AddComponent<Velocity>();
            e.AddComponent<Renderable>().GameObject = new GameObject("piece");
            Transform2d transform2D = e.AddComponent<Transform2d>();
            transform2D.Position = position;
            transform2D.SpawnedIndex = spawnedIndex;
            return transform2D;
        }
    }
}
