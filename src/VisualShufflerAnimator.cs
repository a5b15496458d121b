/*
 * Animates pieces to their new cells after a board shuffle. ShuffleStarted records each shuffled
 * entity with the cell it occupied. ShuffleComplete zeroes the velocity of the entities and starts
 * one parallel animation per recorded piece. Each piece waits at its old cell while a collect-goal
 * animation runs, then flies to its current board position. Initialize must run before Step or
 * Destroy, and the owner calls Step to advance the manual fiber.
 */
using System.Collections;
using System.Collections.Generic;
using ECS;
using Fibers;
using UnityEngine;

public class VisualShufflerAnimator : MonoBehaviour
{
	public float flyDuration;

	public AnimationCurve flyCurve;

	private LevelSimulation levelSimulation;

	private ShuffleSystem shuffleSystem;

	private Fiber fiber;

	private List<TravelInfo> travelInfos;

	private CollectGoalCreator collectGoalCreator;

	public void Initialize(LevelSimulation levelSimulation, CollectGoalCreator collectGoalCreator)
	{
		this.levelSimulation = levelSimulation;
		this.collectGoalCreator = collectGoalCreator;
		shuffleSystem = levelSimulation.World.GetSystem<ShuffleSystem>();
		shuffleSystem.ShuffleStarted += ShuffleStarted;
		shuffleSystem.ShuffleComplete += ShuffleComplete;
		travelInfos = new List<TravelInfo>();
		fiber = new Fiber(FiberBucket.Manual);
	}

	public void Destroy()
	{
		shuffleSystem.ShuffleStarted -= ShuffleStarted;
		shuffleSystem.ShuffleComplete -= ShuffleComplete;
		fiber.Terminate();
	}

	private void ShuffleStarted(List<Entity> entities)
	{
		// The list is cleared for each shuffle. AnimatePieces later reads it, so ShuffleComplete
		// depends on this method having run for the same shuffle.
		travelInfos.Clear();
		for (int i = 0; i < entities.Count; i++)
		{
			travelInfos.Add(new TravelInfo
			{
				Entity = entities[i],
				Source = entities[i].GetComponent<CellElement>().Cell
			});
		}
	}

	private void ShuffleComplete(List<Entity> entities)
	{
		for (int i = 0; i < entities.Count; i++)
		{
			entities[i].GetComponent<Velocity>().Speed = 0f;
		}
		fiber.Start(AnimatePieces());
	}

	public void Step()
	{
		fiber.Step();
	}

	private IEnumerator AnimatePieces()
	{
		IEnumerator[] pieces = new IEnumerator[travelInfos.Count];
		for (int i = 0; i < travelInfos.Count; i++)
		{
			pieces[i] = AnimatePiece(travelInfos[i]);
		}

		yield return FiberHelper.RunParallel(pieces);
	}

	private IEnumerator AnimatePiece(TravelInfo travelInfo)
	{
		Renderable renderable = travelInfo.Entity.GetComponent<Renderable>();
		Vector3 source = levelSimulation.WorldPositionFromLocation(travelInfo.Source.Entity.GetComponent<BoardPosition>().Position);

		Transform pieceTransform = renderable.GameObject.transform;

		while (collectGoalCreator.IsAnyCharacterAnimatingCollectGoal)
		{
			// A destroyed piece compares equal to null in Unity, which ends this piece's
			// animation.
			if (pieceTransform == null)
				yield break;

			Vector3 pos = pieceTransform.position;
			// The source cell's position is read again every frame so the piece follows it, while
			// keeping the piece's own z.
			source = levelSimulation.WorldPositionFromLocation(travelInfo.Source.Entity.GetComponent<BoardPosition>().Position);
			source.z = pos.z;
			pieceTransform.position = source;
			yield return null;
		}

		Vector3 dest = new Vector3(0, 0, 0);

		yield return FiberAnimation.Animate(flyDuration, flyCurve, delegate (float t)
		{
			if (pieceTransform == null)
				return;
				
			// The destination is read again on each tick. If the entity has no BoardPosition, the
			// last value is kept, which starts at the origin.
			BoardPosition destPosition = travelInfo.Entity.GetComponent<BoardPosition>();
			if (destPosition != null)
				dest = levelSimulation.WorldPositionFromLocation(destPosition.Position);
			Vector3 position = pieceTransform.position;
			Vector3 vector = FiberAnimation.LerpNoClamp(source, dest, t);
			// Only x and y are written, so the piece keeps its current z throughout the flight.
			position.x = vector.x;
			position.y = vector.y;
			pieceTransform.position = position;
		}, false);

		yield break;
	}

	private class TravelInfo
	{
		public Entity Entity { get; set; }

		public Cell Source { get; set; }
	}

}
