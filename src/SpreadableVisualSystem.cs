/*
 * Keeps spreadable board cells visually joined. It tracks the board positions of all entities that
 * have BoardPosition, Spreadable and Renderable. When that set changes, it recomputes each
 * entity's open-edge mask and rebuilds every SpreadableMesh under the entity's renderable. Every
 * step it also feeds a scrolling wave time and the world-to-board matrix to both materials.
 */
using ECS;
using System.Collections.Generic;
using UnityEngine;

public class SpreadableVisualSystem : MonoBehaviourSystem<SpreadableVisualSystem>
{
	[SerializeField]
	private Material			material;

	[SerializeField]
	private Material			highlightMaterial;

	[SerializeField]
	private float				scrollSpeed;

	[SerializeField]
	private Transform			boardScale;

	[SerializeField]
	private SoundReference		spreadingSound;

	private HashSet<Point>		cellPoints;
	private bool				isDirty;
	private float				waveTime;
	private bool				shouldPlaySpreadingSound;
	private bool				isFirstFrame;

	/// <summary>
	/// This scratch list is shared across calls and cleared before each fill.
	/// </summary>
	private static readonly List<SpreadableMesh> spreadableMeshes = new List<SpreadableMesh>();

	private readonly Point[] offsets = new Point[]
	{
		new Point(0, 1), //top
		new Point(1, 0), //right
		new Point(0,-1), //bottom
		new Point(-1,0), //left
	};

	protected override void SetComponentTypes(ECS.System.ComponentList components)
	{
		components.Add<BoardPosition>()
					.Add<Spreadable>()
					.Add<Renderable>();
	}

	protected override void Initialize(ECS.World world)
	{
		cellPoints = new HashSet<Point>();
		isFirstFrame = true;
	}

	protected override void WorldCleared()
	{
		isFirstFrame = true;
	}

	protected override void EntityAdded(ECS.Entity e)
	{
		isDirty = true;
		cellPoints.Add(e.GetComponent<BoardPosition>().Position);
		shouldPlaySpreadingSound = true;
	}

	protected override void EntityRemoved(Entity e)
	{
		cellPoints.Remove(e.GetComponent<BoardPosition>().Position);
		isDirty = true;
	}

	protected override void Step(float dt)
	{
		if (Entities.Count == 0)
			return;

		Matrix4x4 world2Board = boardScale.worldToLocalMatrix;

		material.SetFloat("_WaveTime", waveTime);
		material.SetMatrix("_World2Board", world2Board);

		highlightMaterial.SetFloat("_WaveTime", waveTime);
		highlightMaterial.SetMatrix("_World2Board", world2Board);

		// The wave time is advanced after the materials are set, so the shaders see the previous
		// step's value.
		waveTime += scrollSpeed * dt;


		if (!isDirty)
			return;

		isDirty = false;
		if (shouldPlaySpreadingSound)
		{
			// Additions in the first rebuild after Initialize or WorldCleared make no sound. Later
			// additions play the sound once per rebuild, however many entities were added.
			if (!isFirstFrame)
				spreadingSound.Play(0f, null);
			shouldPlaySpreadingSound = false;
		}

		// Every entity is rebuilt, not only the changed ones, because adding or removing a cell
		// changes its neighbours' masks.
		for (int i = 0; i < Entities.Count; i++)
		{
			UpdateEntity(Entities[i]);
		}
		isFirstFrame = false;
	}

	private void UpdateEntity(ECS.Entity e)
	{
		Renderable renderable = e.GetComponent<Renderable>();
		BoardPosition position = e.GetComponent<BoardPosition>();

		int mask = 0;

		for (int i = 0; i < offsets.Length; i++)
		{
			if (!cellPoints.Contains(position.Position + offsets[i]))
			{
				// A bit is set when that neighbour is absent. For example, a cell with only a
				// right neighbour gets bits 0, 2 and 3, giving mask 13.
				mask |= (1 << i);
			}
		}

		spreadableMeshes.Clear();

		renderable.GameObject.GetComponentsInChildren<SpreadableMesh>(spreadableMeshes);
		for (int i = 0; i < spreadableMeshes.Count; i++)
		{
			spreadableMeshes[i].BuildMesh(mask);
		}
	}
}
