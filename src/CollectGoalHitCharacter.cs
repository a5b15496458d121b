/*
 * Flies collected entities to a hit point on the character and plays character animations as they
 * arrive. It keeps its own fiber runner, created in Initialized, advanced in DoStep and terminated
 * in Destroyed, which runs the delayed start animation for the first collect of a streak. Each
 * arrival plays the hit animation, or lastAnimation for the last arrival of a streak. If that last
 * arrival also completes all of the character's goals, a random exit animation follows. Scale
 * follows scaleCurve during the flight.
 */
using System;
using VelviNia.Validation;
using UnityEngine;

public class CollectGoalHitCharacter : CollectGoalAnimator
{
	public float delayBeforeStartAnimation = .3f;
	public Transform hitPosition;
	public HitAnimation startAnimation;
	public HitAnimation hitAnimation;
	public HitAnimation lastAnimation;
	public float hitAnimationTimeScale = 1f;
	public float lastHitAnimationTimeScale = 1f;

	public float delayBeforeExitAnimation = 0f;
	public HitAnimation[] exitAnimations;

	public AnimationCurve scaleCurve;

	public bool useHorizontalCurve;
	public AnimationCurve horizontalCurve;

	/// <summary>
	/// Separate from the base class's private runner.
	/// </summary>
	private FiberRunner fiberRunner;
	/// <summary>
	/// Overwritten by each CollectStarted and read by every flight that is in progress.
	/// </summary>
	private float initialScale;

	protected override void Initialized()
	{
		fiberRunner = new FiberRunner();
	}

	protected override void Destroyed()
	{
		fiberRunner.Terminate();
		fiberRunner = null;
	}

	protected override void DoStep()
	{
		fiberRunner.Step();
	}

	protected override Vector3 GetTargetPosition(CollectGoal goal)
	{
		// Every goal targets the same point: the hit offset added to the character's position.
		return Character.transform.position + hitPosition.localPosition;
	}

	protected override void CollectStarted(ECS.Entity e, CollectGoal goal, bool isFirst)
	{
		if (!string.IsNullOrEmpty(startAnimation.animation) && isFirst)
		{
			fiberRunner.Run(FiberHelper.RunDelayed(delayBeforeStartAnimation, () =>
			{
				Character.PlayClampedAnim(startAnimation.animation);
				startAnimation.PlaySound();
			}));
		}
		var renderable = e.GetComponent<Renderable>();
		initialScale = renderable.Transform.localScale.x;
	}

	protected override void CollectEnded(ECS.Entity e, CollectGoal goal, bool isLast, bool animatorGoalReached, bool goalReached, int streakIndex)
	{
		if (isLast && !string.IsNullOrEmpty(lastAnimation.animation))
		{
			Character.PlayAnimation(lastAnimation.animation, 1.0f, true);
			lastAnimation.PlaySound();
		}
		else
		{
			// When isLast is set but lastAnimation is empty, the hit animation plays instead, at
			// lastHitAnimationTimeScale.
			Character.PlayAnimation(hitAnimation.animation, isLast ? lastHitAnimationTimeScale : hitAnimationTimeScale, isLast);
			hitAnimation.PlaySound();
		}

		if (isLast)
		{
			// goalReached was captured when the entity was collected, so the character's goals are
			// checked again on arrival.
			if (goalReached && Character.AllCollectGoalsCompleted())
			{
				if (exitAnimations.Length > 0)
				{
					// With integer arguments the upper bound is exclusive, so any exit animation
					// can be chosen.
					var randomExitAnimation = exitAnimations[UnityEngine.Random.Range(0, exitAnimations.Length)];
					Character.PlayClampedAnim(randomExitAnimation.animation, delayBeforeExitAnimation);
					randomExitAnimation.PlaySound(delayBeforeExitAnimation);
				}
			}
		}
	}

	protected override Vector3 ModifyFlyPosition(Vector3 position, float t)
	{
		if (!useHorizontalCurve)
			return base.ModifyFlyPosition(position, t);

		// Adds the curve value to x in place of the base class's downward dip.
		position.x += horizontalCurve.Evaluate(t);
		return position;
	}

	protected override void ModifyCollectTransform(Transform collectTransform, float t)
	{
		// Uniform scale: for example, an initial scale of 0.8 and a curve value of 0.5 give 0.4 on
		// every axis.
		var scale = Vector3.one * initialScale * scaleCurve.Evaluate(t);
		collectTransform.localScale = scale;
	}

	[Serializable]
	public class HitAnimation
	{
		public string animation;
		[OptionalSerializedField]
		public SoundReference sound;

		public void PlaySound(float delay = 0.0f)
		{
			// The sound is optional, so a missing reference plays nothing.
			if (sound != null)
				sound.Play(delay: delay);
		}
	}
}
