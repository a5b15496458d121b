/*
 * Flies a copy of each collected entity from its board position to a goal target and keeps the
 * goal icons' labels and completion callbacks in step with those flights. Initialize must run
 * before AddGoal or Step, because it creates the goal and icon lists, the fiber runner and the
 * streak map. Each GoalCollected event from a registered goal starts an AnimateEntity fiber that
 * builds a visual clone, flies it along flyCurve and, when it exits, updates the label, notifies
 * the character and removes the clone. Collects less than 0.3 seconds apart form a streak, which
 * staggers flight lengths and marks one arrival as last. Subclasses react through the protected
 * virtual hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectGoalAnimator : MonoBehaviour
{
	public CollectGoalCharacter Character { get; set; }
	public event Action<CollectGoalAnimator> GoalCompleted;

	/// <summary>
	/// Static scratch list shared by every instance to gather SpreadableMesh components; it is
	/// cleared before each use.
	/// </summary>
	private static readonly List<SpreadableMesh> spreadableMeshes = new List<SpreadableMesh>();

	[SerializeField] private AnimationCurve flyCurve;
	[SerializeField] private bool useCollectGoalIcon;

	/// <summary>
	/// Parallel lists filled together by AddGoal: the icon at an index belongs to the goal at the
	/// same index.
	/// </summary>
	protected List<CollectGoal> goals;
	protected List<CollectGoalIcon> icons;


	private FiberRunner fiberRunner;
	/// <summary>
	/// Starts at 0, so a collect more than 0.3 seconds into play opens a new streak.
	/// </summary>
	private float lastCollectTimeStamp;
	private int streakCounter;
	/// <summary>
	/// Maps a streak id to the number of its flights still running.
	/// </summary>
	private Dictionary<int, int> numberOfCollectsInStreak;

	#region override functions
	/// <summary>
	/// Gets the target position of the icon that collects the entities.
	/// </summary>
	/// <returns>The target position.</returns>
	/// <param name="goal">Goal.</param>
	protected virtual Vector3 GetTargetPosition(CollectGoal goal)
	{
		// The goal must have been added with AddGoal, otherwise IndexOf yields -1 and the icon
		// lookup throws.
		var index = goals.IndexOf(goal);
		return icons[index].transform.position;
	}

	protected virtual void Initialized() { }
	protected virtual void Destroyed() { }
	protected virtual void DoStep() { }
	protected virtual void CollectStarted(ECS.Entity e, CollectGoal goal, bool isFirst) { }
	/// <summary>
	/// Called on every flight frame until it returns true, so the default result makes it fire once
	/// at the first frame.
	/// </summary>
	protected virtual bool CollectTrigger(ECS.Entity e, CollectGoal goal, bool isFirst, float t)
	{
		return true;
	}

	/// <summary>
	/// Raises the collect ended event.
	/// </summary>
	/// <param name="e">The collected entity.</param>
	/// <param name="goal">A goal</param>
	/// <param name="isLast">If set to <c>true</c> the collected entity is the last one to complete a goal.</param>
	/// <param name="goalReached">If set to <c>true</c> the number of collected entities exceeds the number of entities required to complete a goal</param>
	/// <param name="streakIndex">The collect index of the current collect streak</param>
	protected virtual void CollectEnded(ECS.Entity e, CollectGoal goal, bool isLast, bool animatorGoalReached, bool goalReached, int streakIndex) { }

	/// <summary>
	/// Callback while an entity is moving towards the animator
	/// </summary>
	/// <param name="e"></param>
	/// <param name="t"></param>
	protected virtual void CollectMoved(ECS.Entity e, float t) { }
	#endregion

	public void Initialize(CollectGoalCharacter character)
	{
		goals = new List<CollectGoal>();
		icons = new List<CollectGoalIcon>();
		// Step advances this runner, so collect flights progress only while the owner keeps
		// calling Step.
		fiberRunner = new FiberRunner(Fibers.FiberBucket.Manual);

		Character = character;
		numberOfCollectsInStreak = new Dictionary<int, int>();

		Initialized();
	}

	public void AddGoal(CollectGoal goal, CollectGoalIcon icon)
	{
		goals.Add(goal);
		icons.Add(icon);
		goal.GoalCollected += GoalCollected;
		// Shows the goal's current remaining amount as soon as it is registered.
		UpdateLabel(goal, goal.AmountLeft);
	}

	public void Destroy()
	{
		// Unsubscribes every goal added through AddGoal so no further flights start.
		for (var i = 0; i < goals.Count; i++)
			goals[i].GoalCollected -= GoalCollected;

		Destroyed();
	}

	public void Step()
	{
		// Base flights advance before the subclass's own per-frame work.
		fiberRunner.Step();
		DoStep();
	}

	private void GoalCollected(CollectGoal goal, ECS.Entity entity)
	{
		var currentTimestamp = Time.time;
		var timeDiff = currentTimestamp - lastCollectTimeStamp;

		lastCollectTimeStamp = Time.time;
		// The gap is measured from the previous collect, not from the streak start: collects at
		// 5.0, 5.2 and 5.4 seconds share one streak, while one at 5.8 opens a new one.
		var isFirst = timeDiff > .3f;
		if (isFirst)
		{
			streakCounter++;
			// streakCounter only grows, so each new streak gets a fresh key.
			numberOfCollectsInStreak.Add(streakCounter, 0);
		}
		numberOfCollectsInStreak[streakCounter]++;

		// The remaining amount and both goal-reached flags are captured at collect time. The index
		// in the streak is the count after incrementing, so the first collect of a streak gets 1.
		fiberRunner.Run(AnimateEntity(entity, goal, goal.AmountLeft, isFirst, streakCounter, numberOfCollectsInStreak[streakCounter], AnimatorGoalReached(), Character.AllCollectGoalsCompleted()), true);
	}

	[SerializeField]
	private float downwardAmount = 200.0f;

	private System.Collections.IEnumerator AnimateEntity(ECS.Entity e, CollectGoal goal, int amountLeft, bool isFirst, int streakId, int indexInStreak, bool animatorGoalReached, bool goalReached)
	{
		GameObject customIcon = null;
		var collectedEntity = e.World.CreateEntity();

		// Runs when the fiber ends. The arrival that brings its streak's count to zero is reported
		// as last, and the streak entry is then dropped.
		yield return new Fibers.Fiber.OnExit(() =>
		{
			var isLast = false;
			numberOfCollectsInStreak[streakId]--;
			if (numberOfCollectsInStreak[streakId] == 0)
			{
				numberOfCollectsInStreak.Remove(streakId);
				isLast = true;
			}
			CollectEnded(collectedEntity, goal, isLast, animatorGoalReached, goalReached, indexInStreak);
			UpdateLabel(goal, amountLeft);

			Character.InvokeCollectGoalCollected(collectedEntity, goal);
			collectedEntity.Remove();

			// Fires only for the flight whose goal reached zero, and only if every goal of this
			// animator was complete when it was collected.
			if (animatorGoalReached && amountLeft == 0 && GoalCompleted != null)
				GoalCompleted(this);

			if (customIcon != null)
				RemoveCustomIcon(customIcon, collectedEntity);
		});

		var renderable = collectedEntity.AddComponent<Renderable>();
		var trans2D = collectedEntity.AddComponent<Transform2d>();
		var identifiable = collectedEntity.AddComponent<Identifiable>();
		// The clone reuses the source's Identifiable id as its prefab id so it renders like the
		// source. Only color is copied; health and group size are reset to 1.
		identifiable.Id = e.GetComponent<Identifiable>().Id;
		renderable.PrefabId = e.GetComponent<Identifiable>().Id;

		var colorable = e.GetComponent<Colorable>();
		if (colorable != null)
		{
			var color = collectedEntity.AddComponent<Colorable>();
			color.Color = colorable.Color;
		}

		var health = e.GetComponent<Health>();
		if (health != null)
		{
			var healthC = collectedEntity.AddComponent<Health>();
			healthC.Hitpoints = 1;
		}

		var matchable = e.GetComponent<Matchable>();
		if (matchable != null)
		{
			var matchableC = collectedEntity.AddComponent<Matchable>();
			matchableC.GroupSize = 1;
		}

		// The GameObject appears later. The handler parents it under this animator, sets its local
		// z to -120 and rebuilds any spreadable meshes with 15.
		renderable.GameObjectChanged += (r) =>
		{
			if (renderable.GameObject != null)
			{
				renderable.GameObject.transform.parent = this.transform;
				renderable.GameObject.transform.localPosition = new Vector3(0, 0, -60 * 2);
				spreadableMeshes.Clear();
				renderable.GameObject.GetComponentsInChildren<SpreadableMesh>(spreadableMeshes);
				for (var i = 0; i < spreadableMeshes.Count; i++)
				{
					spreadableMeshes[i].BuildMesh(15);
				}
			}
		};

		// The start position comes from the source entity, before waiting for the clone's view.
		var startPos = e.GetComponent<Renderable>().Transform.position;
		while (renderable.GameObject == null) yield return null;

		if (useCollectGoalIcon)
			customIcon = CreateCustomIcon(renderable);

		renderable.InFront = true;
		CollectStarted(collectedEntity, goal, isFirst);

		var endPos = GetTargetPosition(goal);
		bool hasTriggered = false;

		// Duration grows with the position in the streak: the first collect flies 1.15 seconds and
		// the third 1.45, so later items arrive later.
		yield return FiberAnimation.Animate(1 + indexInStreak * 0.15f, flyCurve, (t) =>
		{
			// LerpUnclamped lets flyCurve values outside 0..1 carry the clone past the start or
			// target.
			var pos = Vector3.LerpUnclamped(startPos, endPos, t);

			// Only x and y follow the path; the clone keeps its current z.
			var currentTargetPos = renderable.Transform.position;
			currentTargetPos.x = pos.x;
			currentTargetPos.y = pos.y;

			currentTargetPos = ModifyFlyPosition(currentTargetPos, t);
			ModifyCollectTransform(renderable.Transform, t);

			if (!hasTriggered)
				hasTriggered = CollectTrigger(collectedEntity, goal, isFirst, t);

			renderable.Transform.position = currentTargetPos;
			CollectMoved(collectedEntity, t);
		}, false);
	}

	protected virtual Vector3 ModifyFlyPosition(Vector3 position, float t)
	{
		// Sin(PI*t) is 0 at both ends and 1 at t = 0.5, so with the default of 200 the path dips
		// 200 units at its midpoint.
		position.y -= Mathf.Sin(Mathf.PI * t) * downwardAmount;
		return position;
	}

	protected virtual void ModifyCollectTransform(Transform collectTransform, float t)
	{

	}

	private void UpdateLabel(CollectGoal goal, int amountLeft)
	{
		var index = goals.IndexOf(goal);
		icons[index].UpdateLabel(amountLeft);
	}

	/// <summary>
	/// True while any collect flight is still running on this animator's runner.
	/// </summary>
	public bool IsAnimatingCollectGoal { get { return !fiberRunner.IsDone(); } }

	/// <summary>
	/// Also returns true when no goals are registered.
	/// </summary>
	protected bool AnimatorGoalReached()
	{
		for (var i = 0; i < goals.Count; i++)
		{
			if (!goals[i].IsComplete)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Returns null when the prefab has no CollectGoalCustomIcon. Otherwise it hides the existing
	/// children and places customIconPrefab under the clone, with the same layer and with its
	/// visuals created for the clone entity.
	/// </summary>
	private GameObject CreateCustomIcon(Renderable renderable)
	{
		var customIcon = renderable.GameObject.GetComponent<CollectGoalCustomIcon>();
		if (customIcon == null)
			return null;

		for (int i = 0; i < renderable.Transform.childCount; i++)
		{
			var child = renderable.Transform.GetChild(i);
			child.gameObject.SetActive(false);
		}

		var icon = Instantiate<GameObject>(customIcon.customIconPrefab, renderable.Transform, false);
		var visuals = icon.GetComponents<IVisualComponent>();
		for (int i = 0; i < visuals.Length; i++)
		{
			var visual = visuals[i];
			visual.Create(renderable.Entity);
		}
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localScale = Vector3.one;
		icon.SetLayerRecursively(renderable.GameObject.layer);
		return icon;
	}

	/// <summary>
	/// Hides the clone's object and re-enables the children that CreateCustomIcon hid, then
	/// destroys the custom icon.
	/// </summary>
	private void RemoveCustomIcon(GameObject customIcon, ECS.Entity collectedEntity)
	{
		var renderable = collectedEntity.GetComponent<Renderable>();
		if (renderable != null)
		{
			renderable.GameObject.SetActive(false);

			for (int i = 0; i < renderable.Transform.childCount; i++)
			{
				var child = renderable.Transform.GetChild(i);
				child.gameObject.SetActive(true);
			}
		}
		Destroy(customIcon);
	}
}
