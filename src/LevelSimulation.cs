using System;
using System.Collections.Generic;
using ECS;
using UnityEngine;

/// <summary>
/// The rules of a level over its ECS world. A tap on a group of same-coloured pieces (or a power
/// piece) clears it; pieces then fall down their column's chain and new ones drop in from the top.
/// Once every piece has landed, bonus drops at the bottom are collected, a spreadable may spread,
/// the groups are worked out again and a board with no move is shuffled. IsRunning is true from
/// a tap until then.
/// </summary>
public class LevelSimulation
{
	private const int PowerGroupSize = 5;
	private const float MergeTime = 0.4f;
	private const string BasicPiece = "Cookie";
	private const string PowerPiece = "Power";
	private const int ShuffleTries = 20;

	private static readonly Point[] Neighbors = { new Point(0, 1), new Point(1, 0), new Point(0, -1), new Point(-1, 0) };

	private class Merge
	{
		public PieceMerger Target;
		public List<Entity> Pieces;
		public bool Told;
		public float Time;
	}

	private class AftermathPiece
	{
		public Entity Piece;
		public float Time;
		public bool IsPower;
	}

	private EntityPrefabDatabase database;
	private CameraSystem cameraSystem;
	private ClickSystem clickSystem;
	private ShuffleSystem shuffleSystem;
	private SpawnerSystem spawnerSystem;
	private CollectSlotCollectSystem collectSystem;

	private Level level;
	private System.Random random;
	private Cell[,] grid;
	private List<List<Cell>> chains = new List<List<Cell>>();
	private List<CollectGoal> goals = new List<CollectGoal>();
	private List<Merge> merges = new List<Merge>();
	private List<AftermathPiece> aftermath = new List<AftermathPiece>();
	private float aftermathTime;
	private bool boardChanged;
	private bool settlePending;
	private bool spreadPending;

	public event Action IsRunningChanged;
	public event Action<Point> ClickResultedInAnAttack;
	public event Action CollectGoalCollected;

	public World World { get; private set; }
	public Scoring Scoring { get; private set; }
	public bool IsRunning { get; private set; }

	/// <summary>
	/// Set when the board had no move and shuffling could not make one.
	/// </summary>
	public bool NoPossibleMatches { get; private set; }

	public bool IsGoalComplete
	{
		get
		{
			for (int i = 0; i < goals.Count; i++)
			{
				if (!goals[i].IsComplete)
					return false;
			}
			return true;
		}
	}

	public void Initialize(EntityPrefabDatabase database, bool editor)
	{
		this.database = database;
		Scoring = new Scoring();
		World = new World();
		cameraSystem = World.CreateSystem<CameraSystem>();
		shuffleSystem = World.CreateSystem<ShuffleSystem>();
		clickSystem = World.CreateSystem<ClickSystem>();
		collectSystem = World.CreateSystem<CollectSlotCollectSystem>();
		spawnerSystem = World.CreateSystem<SpawnerSystem>();
		World.CreateSystem<CellElementAlignerSystem>();
		World.CreateSystem<CellElementResetCellSystem>();
		World.CreateSystem<PieceVisualGravitySystem>();
		World.CreateSystem<RenderSystem>().Database = database;
		if (editor)
			World.CreateSystem<SpreadableVisualEditorSystem>();
		World.CreateSystem<ZSorterSystem>();
	}

	/// <summary>
	/// Builds the level's board in the (cleared) world. With maxMatchGroupSize above 0, pieces of
	/// random colour are recoloured until no group is bigger.
	/// </summary>
	public void LoadLevel(Level level, LevelDifficulty difficulty, int seed, int maxMatchGroupSize)
	{
		this.level = level;
		random = new System.Random(seed);
		goals.Clear();
		merges.Clear();
		aftermath.Clear();
		chains.Clear();
		NoPossibleMatches = false;
		spreadPending = false;

		cameraSystem.SetBoardSize(level.Width, level.Height);
		grid = new Cell[level.Width, level.Height];
		for (int x = 0; x < level.Width; x++)
		{
			List<Cell> chain = new List<Cell>();
			for (int y = level.Height - 1; y >= 0; y--)
			{
				if (!level.HasCell(x, y))
					continue;
				Entity e = World.CreateEntity();
				e.AddComponent<BoardPosition>().Position = new Point(x, y);
				Cell cell = e.AddComponent<Cell>();
				grid[x, y] = cell;
				if (chain.Count > 0)
				{
					cell.Up = chain[chain.Count - 1].Entity;
					chain[chain.Count - 1].Down = e;
				}
				chain.Add(cell);
			}
			if (chain.Count > 0)
				chains.Add(chain);
		}

		List<Entity> randomPieces = new List<Entity>();
		for (int l = 0; l < level.layers.Count; l++)
		{
			for (int x = 0; x < level.Width; x++)
			{
				for (int y = 0; y < level.Height; y++)
				{
					Level.PieceKey key = level.GetPiece(l, x, y);
					if (key == null || grid[x, y] == null)
						continue;
					Entity piece = CreatePiece(key.id, grid[x, y], key.randomColor ? RandomColor() : key.color);
					if (key.randomColor)
						randomPieces.Add(piece);
				}
			}
		}
		if (maxMatchGroupSize > 0)
			LimitGroups(randomPieces, maxMatchGroupSize);

		for (int i = 0; i < level.collectGoals.Count; i++)
		{
			CollectGoal goal = World.CreateEntity().AddComponent<CollectGoal>();
			goal.GoalType = new EntityType { Id = level.collectGoals[i].id };
			goal.Color = level.collectGoals[i].color;
			goal.AmountLeft = level.collectGoals[i].amount;
			goals.Add(goal);
		}

		ComputeGroups();
		boardChanged = true;
		settlePending = true;
		SetRunning(false);
	}

	/// <summary>
	/// A tap at a world position.
	/// </summary>
	public void Hit(Vector3 position)
	{
		Point p = cameraSystem.WorldToLogic(position);
		clickSystem.Click(p);
		if (IsRunning || settlePending)
			return;

		Entity piece = PieceAt(CellAt(p), 0);
		if (piece == null)
			return;
		bool power = piece.GetComponent<Power>() != null;
		Matchable matchable = piece.GetComponent<Matchable>();
		if (!power && (matchable == null || matchable.GroupSize < matchable.MinToTriggerAttack))
			return;

		if (ClickResultedInAnAttack != null)
			ClickResultedInAnAttack(p);
		SetRunning(true);
		spreadPending = true;
		List<Entity> targets = power ? Cross(p) : FindGroup(piece);
		Attack(p, targets, !power && targets.Count >= PowerGroupSize);
	}

	public void Step(float dt)
	{
		World.Update(dt);
		StepMerges(dt);
		StepAftermath(dt);
		if (!IsRunning && !settlePending)
			return;

		if (boardChanged)
		{
			boardChanged = false;
			Fall();
		}
		if (merges.Count > 0 || aftermath.Count > 0 || IsMoving())
			return;
		if (collectSystem.Collect())
		{
			boardChanged = true;
			return;
		}
		if (spreadPending)
		{
			spreadPending = false;
			Spread();
		}
		if (!ComputeGroups())
			NoPossibleMatches = !shuffleSystem.Shuffle(random, ComputeGroups, ShuffleTries);
		settlePending = false;
		// A board loaded with no move is told as a settled move is, so the level fails.
		if (!IsRunning && NoPossibleMatches && IsRunningChanged != null)
			IsRunningChanged();
		SetRunning(false);
	}

	/// <summary>
	/// Turns up to count random pieces into power pieces, piece i after i * totalTime / count +
	/// pieceDuration seconds (onSpawn is told each one's position and delay at once); once all
	/// are placed and the board is still, they go off.
	/// </summary>
	public void SpawnAftermathPieces(int count, float pieceDuration, float totalTime, Action<Vector3, float> onSpawn)
	{
		List<Entity> pieces = new List<Entity>();
		for (int i = 0; i < chains.Count; i++)
		{
			for (int j = 0; j < chains[i].Count; j++)
			{
				Entity piece = PieceAt(chains[i][j], 0);
				if (piece != null && piece.GetComponent<Matchable>() != null)
					pieces.Add(piece);
			}
		}

		aftermathTime = 0f;
		for (int i = 0; i < count && pieces.Count > 0; i++)
		{
			int index = random.Next(pieces.Count);
			float delay = i * totalTime / count;
			onSpawn(WorldPositionFromLocation(Location(pieces[index])), delay);
			aftermath.Add(new AftermathPiece { Piece = pieces[index], Time = delay + pieceDuration });
			pieces.RemoveAt(index);
		}
		if (aftermath.Count > 0)
			SetRunning(true);
	}

	public Vector3 WorldPositionFromLocation(Point location)
	{
		return cameraSystem.LogicToWorld(location);
	}

	public void Destroy()
	{
		World.Destroy();
	}

	private void SetRunning(bool running)
	{
		if (IsRunning == running)
			return;
		IsRunning = running;
		if (IsRunningChanged != null)
			IsRunningChanged();
	}

	/// <summary>
	/// Clears the targets and any spreadable on or beside them, counting goals and points; with
	/// merge, the targets instead slide into a new power piece at the location.
	/// </summary>
	private void Attack(Point location, List<Entity> targets, bool merge)
	{
		List<Entity> cleared = new List<Entity>(targets);
		for (int i = 0; i < targets.Count; i++)
		{
			Point p = Location(targets[i]);
			for (int n = -1; n < Neighbors.Length; n++)
			{
				Entity spreadable = SpreadableAt(CellAt(n < 0 ? p : p + Neighbors[n]));
				if (spreadable != null && !cleared.Contains(spreadable))
				{
					cleared.Add(spreadable);
					spreadPending = false;
				}
			}
		}

		for (int i = 0; i < cleared.Count; i++)
		{
			for (int g = 0; g < goals.Count; g++)
			{
				if (goals[g].Collect(cleared[i]))
				{
					if (CollectGoalCollected != null)
						CollectGoalCollected();
					break;
				}
			}
		}
		Scoring.ScorePieces(location, cleared.Count, merge);

		if (merge)
		{
			Cell cell = CellAt(location);
			for (int i = 0; i < targets.Count; i++)
			{
				targets[i].RemoveComponent<Gravity>();
				targets[i].GetComponent<CellElement>().Cell = null;
			}
			Entity power = CreatePiece(PowerPiece, cell, default(Colorable.ColorType));
			merges.Add(new Merge { Target = power.AddComponent<PieceMerger>(), Pieces = targets });
		}
		for (int i = merge ? targets.Count : 0; i < cleared.Count; i++)
			RemovePiece(cleared[i]);
		boardChanged = true;
	}

	/// <summary>
	/// The merged pieces are told to the merger once it has joined the world's systems, and
	/// removed MergeTime later.
	/// </summary>
	private void StepMerges(float dt)
	{
		for (int i = merges.Count - 1; i >= 0; i--)
		{
			Merge merge = merges[i];
			if (!merge.Told)
			{
				merge.Told = true;
				for (int j = 0; j < merge.Pieces.Count; j++)
					merge.Target.InvokeEntityMerged(merge.Pieces[j]);
				continue;
			}
			merge.Time += dt;
			if (merge.Time >= MergeTime)
			{
				for (int j = 0; j < merge.Pieces.Count; j++)
					merge.Pieces[j].Remove();
				merges.RemoveAt(i);
			}
		}
	}

	private void StepAftermath(float dt)
	{
		if (aftermath.Count == 0)
			return;
		aftermathTime += dt;
		bool placed = true;
		for (int i = 0; i < aftermath.Count; i++)
		{
			AftermathPiece a = aftermath[i];
			if (a.IsPower)
				continue;
			if (aftermathTime < a.Time)
			{
				placed = false;
				continue;
			}
			Cell cell = a.Piece.GetComponent<CellElement>().Cell;
			RemovePiece(a.Piece);
			a.Piece = CreatePiece(PowerPiece, cell, default(Colorable.ColorType));
			a.IsPower = true;
			placed = false;
		}
		if (!placed || IsMoving())
			return;

		for (int i = 0; i < aftermath.Count; i++)
		{
			if (aftermath[i].Piece.GetComponent<CellElement>().Cell != null)
			{
				Point p = Location(aftermath[i].Piece);
				Attack(p, Cross(p), false);
			}
		}
		aftermath.Clear();
	}

	/// <summary>
	/// Moves the falling pieces of each chain down into the empty cells below them (a piece that
	/// does not fall holds up the ones above it), then fills the top of the chain.
	/// </summary>
	private void Fall()
	{
		for (int c = 0; c < chains.Count; c++)
		{
			List<Cell> chain = chains[c];
			int free = chain.Count - 1;
			for (int i = chain.Count - 1; i >= 0; i--)
			{
				Entity piece = PieceAt(chain[i], 0);
				if (piece == null)
					continue;
				if (piece.GetComponent<Gravity>() == null)
				{
					free = i - 1;
					continue;
				}
				if (free != i)
					piece.GetComponent<CellElement>().Cell = chain[free];
				free--;
			}
			if (free >= 0)
				spawnerSystem.Fill(chain, free + 1, SpawnPiece);
		}
	}

	private Entity SpawnPiece(string id, Cell cell)
	{
		return CreatePiece(id ?? BasicPiece, cell, RandomColor());
	}

	/// <summary>
	/// True while a falling piece is not yet shown on its cell; a landed piece's SpawnedIndex
	/// goes back to 0.
	/// </summary>
	private bool IsMoving()
	{
		bool moving = false;
		for (int c = 0; c < chains.Count; c++)
		{
			for (int i = 0; i < chains[c].Count; i++)
			{
				Cell cell = chains[c][i];
				Vector2 target = cameraSystem.LogicToVisual(cell.Entity.GetComponent<BoardPosition>().Position);
				for (int j = 0; j < cell.Elements.Count; j++)
				{
					Entity e = cell.Elements[j].Entity;
					Transform2d transform2D = e.GetComponent<Transform2d>();
					if (e.GetComponent<Gravity>() == null || transform2D == null)
						continue;
					if ((transform2D.Position - target).sqrMagnitude > 1f)
						moving = true;
					else
						transform2D.SpawnedIndex = 0;
				}
			}
		}
		return moving;
	}

	/// <summary>
	/// After a move that cleared no spreadable, one spreads onto a free neighbouring cell.
	/// </summary>
	private void Spread()
	{
		List<Cell> cells = new List<Cell>();
		List<string> ids = new List<string>();
		for (int c = 0; c < chains.Count; c++)
		{
			for (int i = 0; i < chains[c].Count; i++)
			{
				Entity spreadable = SpreadableAt(chains[c][i]);
				if (spreadable == null)
					continue;
				Point p = chains[c][i].Entity.GetComponent<BoardPosition>().Position;
				for (int n = 0; n < Neighbors.Length; n++)
				{
					Cell cell = CellAt(p + Neighbors[n]);
					if (cell != null && SpreadableAt(cell) == null)
					{
						cells.Add(cell);
						ids.Add(spreadable.GetComponent<Identifiable>().Id);
					}
				}
			}
		}
		if (cells.Count == 0)
			return;
		int pick = random.Next(cells.Count);
		CreatePiece(ids[pick], cells[pick], default(Colorable.ColorType));
	}

	/// <summary>
	/// Numbers every group of same-coloured matchable pieces and sizes it; true when a group can
	/// be tapped or a power piece is on the board.
	/// </summary>
	private bool ComputeGroups()
	{
		HashSet<Entity> seen = new HashSet<Entity>();
		bool canMove = false;
		int group = 0;
		for (int c = 0; c < chains.Count; c++)
		{
			for (int i = 0; i < chains[c].Count; i++)
			{
				Entity piece = PieceAt(chains[c][i], 0);
				if (piece == null || seen.Contains(piece))
					continue;
				canMove |= piece.GetComponent<Power>() != null;
				Matchable matchable = piece.GetComponent<Matchable>();
				if (matchable == null)
					continue;
				List<Entity> members = FindGroup(piece);
				for (int m = 0; m < members.Count; m++)
				{
					seen.Add(members[m]);
					members[m].GetComponent<Matchable>().MatchGroup = group;
					members[m].GetComponent<Matchable>().GroupSize = members.Count;
				}
				canMove |= members.Count >= matchable.MinToTriggerAttack;
				group++;
			}
		}
		return canMove;
	}

	/// <summary>
	/// The piece and the matchable pieces of its colour joined to it side by side.
	/// </summary>
	private List<Entity> FindGroup(Entity piece)
	{
		List<Entity> group = new List<Entity> { piece };
		Colorable colorable = piece.GetComponent<Colorable>();
		if (colorable == null)
			return group;
		for (int i = 0; i < group.Count; i++)
		{
			Point p = Location(group[i]);
			for (int n = 0; n < Neighbors.Length; n++)
			{
				Entity other = PieceAt(CellAt(p + Neighbors[n]), 0);
				if (other == null || group.Contains(other) || other.GetComponent<Matchable>() == null)
					continue;
				Colorable otherColor = other.GetComponent<Colorable>();
				if (otherColor != null && otherColor.Color == colorable.Color)
					group.Add(other);
			}
		}
		return group;
	}

	private void LimitGroups(List<Entity> pieces, int maxGroupSize)
	{
		for (int tries = 0; tries < 100; tries++)
		{
			bool changed = false;
			for (int i = 0; i < pieces.Count; i++)
			{
				if (pieces[i].GetComponent<Colorable>() != null && FindGroup(pieces[i]).Count > maxGroupSize)
				{
					pieces[i].GetComponent<Colorable>().Color = RandomColor();
					changed = true;
				}
			}
			if (!changed)
				return;
		}
	}

	/// <summary>
	/// The layer-0 pieces in the location's row and column.
	/// </summary>
	private List<Entity> Cross(Point location)
	{
		List<Entity> targets = new List<Entity>();
		for (int x = 0; x < grid.GetLength(0); x++)
		{
			Entity piece = PieceAt(grid[x, location.Y], 0);
			if (piece != null)
				targets.Add(piece);
		}
		for (int y = 0; y < grid.GetLength(1); y++)
		{
			Entity piece = PieceAt(grid[location.X, y], 0);
			if (piece != null && y != location.Y)
				targets.Add(piece);
		}
		return targets;
	}

	private Entity CreatePiece(string id, Cell cell, Colorable.ColorType color)
	{
		Entity e = World.CreateEntity();
		database.FindPrefab(id).AddToEntity(e);
		e.AddComponent<Renderable>().PrefabId = id;
		Point p = cell.Entity.GetComponent<BoardPosition>().Position;
		e.AddComponent<BoardPosition>().Position = p;
		e.AddComponent<Transform2d>().Position = cameraSystem.LogicToVisual(p);
		e.AddComponent<Velocity>();
		e.AddComponent<CellElement>().Cell = cell;
		Colorable colorable = e.GetComponent<Colorable>();
		if (colorable != null)
			colorable.Color = color;
		return e;
	}

	private void RemovePiece(Entity piece)
	{
		piece.GetComponent<CellElement>().Cell = null;
		piece.Remove();
	}

	private Colorable.ColorType RandomColor()
	{
		return level.spawnColors[random.Next(level.spawnColors.Count)];
	}

	private Cell CellAt(Point p)
	{
		if (p.X < 0 || p.Y < 0 || p.X >= grid.GetLength(0) || p.Y >= grid.GetLength(1))
			return null;
		return grid[p.X, p.Y];
	}

	private Point Location(Entity piece)
	{
		return piece.GetComponent<CellElement>().Cell.Entity.GetComponent<BoardPosition>().Position;
	}

	private static Entity PieceAt(Cell cell, int layer)
	{
		if (cell == null)
			return null;
		for (int i = 0; i < cell.Elements.Count; i++)
		{
			CellLayer cellLayer = cell.Elements[i].Entity.GetComponent<CellLayer>();
			if (cellLayer != null && cellLayer.Layer == layer)
				return cell.Elements[i].Entity;
		}
		return null;
	}

	private static Entity SpreadableAt(Cell cell)
	{
		if (cell == null)
			return null;
		for (int i = 0; i < cell.Elements.Count; i++)
		{
			if (cell.Elements[i].Entity.GetComponent<Spreadable>() != null)
				return cell.Elements[i].Entity;
		}
		return null;
	}
}
