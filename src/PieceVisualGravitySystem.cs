/*
 * Animates pieces in board cells so they fall, bounce and teleport along columns of cells instead
 * of jumping to their logical spot. A nested system groups cells into gravity paths and gives each
 * cell a one-dimensional distance along its path. Each path turns a distance into a screen point
 * and a scale. Added pieces are queued, and at the next Update each gets a Body holding a distance
 * and speed on its path. Update then steps every body toward its cell's distance and writes the
 * point and scale to the piece's Transform2d and GameObject.
 */
using System;
using ECS;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable

public class PieceVisualGravitySystem : ECS.System {
    /// <summary>
    /// Gravity is added to a body's speed each frame after scaling by the smoothed frame time;
    /// Restitution is the fraction of speed kept, reversed, when a body reaches its cell.
    /// </summary>
    [Serializable]
    public class SimulationSettings {
        public float Gravity = 1.0f;
        public float Restitution = 0.25f;
    }

    private Dictionary<ECS.Entity, Body> bodies;

    private GravityPathSystem gravityPathSystem;

    /// <summary>
    /// Bodies for these entities are built at the start of the next Update, after that frame's
    /// additions and removals.
    /// </summary>
    private List<ECS.Entity> addedEntities;
    
    /// <summary>
    /// Ordered cells from a path head to its last cell, plus the mapping from a distance along them
    /// to a screen point. CalculateLocationPaths must run before GetCellPosition or Get2DCoord,
    /// since both read the tables it builds.
    /// </summary>
    private class GravityPath {
        public GravityPath() {
            Path = new List<Cell>();
        }

        public List<Cell> Path { get; set; }

        public float GetCellPosition(Cell cell) {
            return cellToPosition[cell];
        }

        private bool DoesCellHaveTeleport(Cell cell) {
            for (int j = 0; j < cell.Elements.Count; j++) {
                if (cell.Elements[j].Entity.GetComponent<Teleport>() != null) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A plain cell advances the distance by its board Y minus the next cell's board Y, or by 1
        /// if it is last. A teleport cell closes the open segment and adds two half-unit segments:
        /// one slides 100 units down while shrinking to scale 0, the other slides in from 50 units
        /// above the next cell while growing to 1. For board Y values 5, 4, 9 with a teleport on
        /// the second cell, the cells get 0, 1 and 2, and the teleport spans 1 to 2.
        /// </summary>
        public void CalculateLocationPaths(CameraSystem cameraSystem) {
            cellToPosition = new Dictionary<Cell, float>();

            locationPaths = new List<LocationPath>();
            LocationPath locationPath = null;

            bool startOfLocationPath = true;

            float position = 0;
            for (int i = 0; i < Path.Count; i++) {
                Cell cell = Path[i];
                BoardPosition boardPosition = cell.Entity.GetComponent<BoardPosition>();
                Vector2 cellPosition = cameraSystem.LogicToVisual(boardPosition.Position);
                Vector2 nextCellPosition = (i < Path.Count - 1) ? cameraSystem.LogicToVisual(Path[i + 1].Entity.GetComponent<BoardPosition>().Position) : cellPosition;

                if (startOfLocationPath) {
                    locationPath = new LocationPath();
                    locationPath.Start = cellPosition;
                    locationPath.StartPosition = position;
                    locationPath.StartScale = 1.0f;
                    locationPath.EndScale = 1.0f;
                    startOfLocationPath = false;
                    locationPaths.Add(locationPath);
                }

                // Each cell stretches the open segment to itself, so a segment ends at the last
                // cell before a teleport or at the path end.
                locationPath.EndPosition = position;
                locationPath.End = cellPosition;

                cellToPosition.Add(cell, position);

                if (!DoesCellHaveTeleport(cell)) {
                    if (i < Path.Count - 1) {
                        Cell nextCell = Path[i + 1];
                        position += cell.Entity.GetComponent<BoardPosition>().Position.Y - nextCell.Entity.GetComponent<BoardPosition>().Position.Y;
                    }
                    else {
                        position += 1;
                    }
                }
                else {
                    float teleportOutPosition = position;
                    position += 0.5f;
                    locationPaths.Add(new LocationPath {
                        Start = cellPosition,
                        End = cellPosition + new Vector2(0, -100),
                        StartScale = 1.0f,
                        EndScale = 0.0f,
                        StartPosition = teleportOutPosition,
                        EndPosition = position
                    });

                    float teleportInPosition = position;
                    position += 0.5f;
                    locationPaths.Add(new LocationPath {
                        Start = nextCellPosition + new Vector2(0, 50),
                        End = nextCellPosition,
                        StartScale = 0.0f,
                        EndScale = 1.0f,
                        StartPosition = teleportInPosition,
                        EndPosition = position
                    });

                    startOfLocationPath = true;
                }
            }
        }

        /// <summary>
        /// A negative scale means uniform size equal to its magnitude. A scale from zero to one
        /// means a squash toward the teleport shape, as applied in Update.
        /// </summary>
        public Vector2 Get2DCoord(float position, out float scale) {
            scale = 1.0f;
            // Below -1 a spawned piece waits 100 units above the path start at near-zero size.
            if (position < -1) {
                scale = -0.0002f;
                return locationPaths[0].Start + new Vector2(0, 100);
            }

            if (position < 0) {
                // Mathf.Lerp clamps its factor, so the size is 0.0002 at -1 and reaches the -1
                // clamp (full size) at about -0.5. Meanwhile the point slides down to the path
                // start at 0.
                scale = Mathf.Lerp(-0.0002f, -2.0f, 1.0f + position);
                if (scale < -1) {
                    scale = -1;
                }

                return Vector2.Lerp(locationPaths[0].Start, locationPaths[0].Start + new Vector2(0, 100), -position);
            }


            // Segments are ordered by distance, so the first one whose end is at or past the
            // distance holds it. The epsilon keeps a one-cell segment from dividing by zero.
            if (Path.Count > 1) {
                for (int i = 0; i < locationPaths.Count; i++) {
                    LocationPath locationPath = locationPaths[i];
                    if (position <= locationPath.EndPosition) {
                        float t = (position - locationPath.StartPosition) / (Mathf.Epsilon + locationPath.EndPosition - locationPath.StartPosition);
                        scale = locationPath.StartScale + (locationPath.EndScale - locationPath.StartScale) * t;
                        return Vector2.Lerp(locationPath.Start, locationPath.End, t);
                    }                    
                }
            }
           
            return locationPaths[locationPaths.Count - 1].End;
        }

        private Dictionary<Cell, float> cellToPosition;

        private class LocationPath {
            public Vector2 Start { get; set; }
            public Vector2 End { get; set; }
            public float StartPosition { get; set; }
            public float EndPosition { get; set; }
            public float StartScale { get; set; }
            public float EndScale { get; set; }
        }

        private List<LocationPath> locationPaths;
    }

    private class GravityPathNode {
        public Cell Cell { get; set; }
        public int Index { get; set; }

        public GravityPath Path {
            get; set;
        }
    }

    /// <summary>
    /// Tracks entities with Cell and BoardPosition and rebuilds the paths lazily whenever that set
    /// changes.
    /// </summary>
    private class GravityPathSystem : ECS.System {
        private Dictionary<Cell, GravityPathNode> gravityPathNodes;

        private List<GravityPath> paths;

        public override void Initialize(World world) {
            gravityPathNodes = new Dictionary<Cell, GravityPathNode>();
            paths = new List<GravityPath>();
            cameraSystem = World.GetSystem<CameraSystem>();
        }

        protected override void SetComponentTypes(ComponentList components) {
            components.Add<Cell>().Add<BoardPosition>();
        }

        protected override void EntityAdded(Entity e) {
            isDirty = true;
        }

        protected override void EntityRemoved(Entity e) {
            isDirty = true;
        }

        /// <summary>
        /// A cell with no neighbor from GetGravityNeighbor(true) starts a path.
        /// </summary>
        private void CalculatePaths() {
            gravityPathNodes.Clear();
            paths.Clear();
            for (int i = 0; i < Entities.Count; i++) {
                Entity entity = Entities[i];
                Cell cell = entity.GetComponent<Cell>();
                Entity gravityNeighbor = cell.GetGravityNeighbor(true);
                if (gravityNeighbor == null) {
                    CalculatePath(cell);
                }
            }
        }

        /// <summary>
        /// Follows GetGravityNeighbor(false) until it returns null. Each cell must be reached by
        /// only one walk, since adding it to gravityPathNodes twice throws.
        /// </summary>
        private void CalculatePath(Cell cursor) {
            GravityPath path = new GravityPath();
            paths.Add(path);

            int i = 0;
            while (true) {
                GravityPathNode node = new GravityPathNode();
                node.Index = i;
                node.Cell = cursor;
                node.Path = path;
                path.Path.Add(cursor);

                gravityPathNodes.Add(cursor, node);

                Entity neighborEntity = cursor.GetGravityNeighbor(false);
                if (neighborEntity == null) {
                    break;
                }

                cursor = neighborEntity.GetComponent<Cell>();
                i++;
            }

            path.CalculateLocationPaths(cameraSystem);
        }

        public GravityPathNode GetNode(Cell cell) {
            // Paths and nodes are cleared and rebuilt from the current cells.
            if (isDirty) {
                isDirty = false;
                CalculatePaths();
            }

            return gravityPathNodes[cell];
        }

        private bool isDirty;
        private CameraSystem cameraSystem;
    }

    /// <summary>
    /// Holds the last five frame times; Update moves bodies using their average.
    /// </summary>
    private List<float> smoothedDeltaTime;

    private ShuffleSystem shuffleSystem;

    [SerializeField] private SimulationSettings simulationSettings;

    public PieceVisualGravitySystem() {
    }

    protected override void SetComponentTypes(ECS.System.ComponentList components) {
        components.Add<Transform2d>().Add<Renderable>().Add<CellElement>().Add<Gravity>().Add<Velocity>();
    }
    /// <summary>
    /// Replaces the serialized settings with a fresh instance set to 1.0 and 0.25.
    /// </summary>
    public override void Initialize(World world) {
        bodies = new Dictionary<Entity, Body>();
        gravityPathSystem = world.CreateSystem<GravityPathSystem>();
        addedEntities = new List<Entity>();
        smoothedDeltaTime = new List<float>();
        simulationSettings = new SimulationSettings();
        simulationSettings.Gravity = 1.0f;
        simulationSettings.Restitution = 0.25f;

        shuffleSystem = World.GetSystem<ShuffleSystem>();
        shuffleSystem.ShuffleComplete += ShuffleSystemOnShuffleComplete;
    }

    /// <summary>
    /// Removing, then re-adding, drops each shuffled piece's body and queues a new one, so it
    /// restarts from its new cell.
    /// </summary>
    private void ShuffleSystemOnShuffleComplete(List<Entity> entities) {
        for (int i = 0; i < entities.Count; i++) {
            Entity entity = entities[i];
            EntityRemoved(entity);
            EntityAdded(entity);
        }
    }

    protected override void EntityAdded(ECS.Entity e) {
        addedEntities.Add(e);
    }

    protected override void EntityRemoved(ECS.Entity e) {
        Body body;
        if (bodies.TryGetValue(e, out body)) {
            bodies.Remove(e);
        }

        addedEntities.Remove(e);
    }

    /// <summary>
    /// A piece without a cell is skipped. Because the queue is cleared afterward, it gets no body
    /// until it is added again.
    /// </summary>
    private void AddEntityBody(ECS.Entity e) {
        CellElement cellElement = e.GetComponent<CellElement>();
        if (cellElement.Cell == null) {
            return;
        }

        GravityPathNode node = gravityPathSystem.GetNode(cellElement.Cell);

        Transform2d transform2D = e.GetComponent<Transform2d>();
        float position = 0;

        // A positive SpawnedIndex starts the piece before the path head: index 1 starts at -1 and
        // begins appearing at once, while higher indices wait longer.
        if (transform2D.SpawnedIndex > 0) {
            position = -transform2D.SpawnedIndex;
        } else {
            position = node.Path.GetCellPosition(cellElement.Cell);
            float scale;
            Vector2 position2D = node.Path.Get2DCoord(position, out scale);

            // A piece more than 10 units from its cell's point starts one unit back and falls into
            // place; otherwise it rests on its cell.
            if (Mathf.Abs(position2D.y - transform2D.Position.y) > 10) {
                position--;
            }
        }

        Body body = new Body(position, e);
        body.Path = node.Path;
        bodies.Add(e, body);
    }

    public override void Update(float dt) {
        smoothedDeltaTime.Add(dt);

        while (smoothedDeltaTime.Count > 5) {
            smoothedDeltaTime.RemoveAt(0);
        }

        if (smoothedDeltaTime.Count > 0) {
            float time = 0;
            for (int i = 0; i < smoothedDeltaTime.Count; i++) {
                time += smoothedDeltaTime[i];
            }

            dt = time / smoothedDeltaTime.Count;
        }

        if (addedEntities.Count > 0) {
            for (int i = 0; i < addedEntities.Count; i++) {
                AddEntityBody(addedEntities[i]);
            }

            addedEntities.Clear();
        }

        foreach (KeyValuePair<Entity, Body> pair in bodies) {
            Body body = pair.Value;
            Cell cell = body.CellElement.Cell;

            // The target is read each frame, so a piece whose cell changes moves toward the new
            // cell. That cell must be on the body's path, or the lookup throws.
            float destPosition = body.Path.GetCellPosition(cell);
            // A body that would reach or pass its target snaps onto it and bounces; with
            // Restitution 0.25, a speed of 0.4 becomes -0.1. The speed is added once per frame,
            // and only the gravity step uses the frame time.
            if (body.Position + body.Velocity < destPosition) {
                body.Position += body.Velocity;
            }
            else {
                body.Position = destPosition;
                body.Velocity = -body.Velocity * simulationSettings.Restitution;
            }

            body.Velocity += simulationSettings.Gravity * dt;

            float scale;

            body.Transform2D.Position = body.Path.Get2DCoord(body.Position, out scale);

            // Because PrevScale starts at float.MaxValue, the first frame always sets the scale.
            if (scale != body.PrevScale) {
                body.PrevScale = scale;
                UnityEngine.Transform t = body.Renderable.Transform;
                if (scale < 0) {
                    t.localScale = Vector3.one * -scale;
                }
                else {
                    // Scale 1 gives full size, and 0 gives the flattened 0.02 by 0.4 shape at a
                    // teleport point.
                    t.localScale = Vector3.LerpUnclamped(new Vector3(0.02f, 0.4f, 1.0f), Vector3.one, scale);
                }
            }
        }
    }

    /// <summary>
    /// Each body keeps its own speed, separate from the entity's Velocity component.
    /// </summary>
    private class Body {
        public Body(float position, ECS.Entity entity) {
            Position = position;
            Entity = entity;
            CellElement = entity.GetComponent<CellElement>();
            Transform2D = entity.GetComponent<Transform2d>();
            Renderable = entity.GetComponent<Renderable>();
            PrevScale = float.MaxValue;
        }

        public float Position { get; set; }
        public float Velocity { get; set; }
        public ECS.Entity Entity { get; set; }

        public GravityPath Path { get; set; }

        public CellElement CellElement {
            get; set;
        }

        public Transform2d Transform2D {
            get; set;
        }

        public Renderable Renderable {
            get; set;
        }

        public float PrevScale { get; set; }
    }
}
