/*
 * Plays a level's intro: the view camera moves and zooms from the zoomed camera's pose to its own
 * starting pose, characters play reactions, and the board, goals and UI appear as the camera move
 * ends. Initialize starts the sequence on a manually stepped fiber, so the owner must keep calling
 * Step. Fastforward speeds up every wait and camera frame by scaling the shared
 * DeltaTimeMultiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fibers;

public class GameViewIntro : MonoBehaviour
{
	public CollectGoalCreator goals;
	public GameObject gameBoard;
	public Camera zoomedCamera;
	public AnimationCurve cameraCurve;
	public AnimationCurve boardScaleCurve;
	public float delayBeforeCharacterAnimations;
	public float delayBeforeProtagonistsAnimations;
	public AnimationCurve uiFadeInCurve;

	Fiber fiber;
	Camera viewCamera;
	Fiber fastforwardFiber;
	GameViewUI ui;

	public void Initialize (Camera viewCamera, GameViewUI ui)
	{
		this.viewCamera = viewCamera;
		this.ui = ui;
		DeltaTimeMultiplier = 1;

		fiber = new Fiber(FiberBucket.Manual);
		fiber.Start(Logic());
	}

	public void Destroy ()
	{
		Terminate();
	}

	/// <summary>
	/// Steps the speed-up fiber before the main fiber, so the new multiplier is used in the same
	/// frame. Returns the main fiber's Step result.
	/// </summary>
	public bool Step ()
	{
		if (fastforwardFiber != null)
			fastforwardFiber.Step();
		return fiber.Step();
	}

	public void Terminate ()
	{
		fiber.Terminate();
	}

	public bool IsRunning
	{
		get { return fiber != null && !fiber.IsTerminated; }
	}

	/// <summary>
	/// Only the first call counts. It ramps the multiplier from 1 to 8 over 0.35.
	/// </summary>
	public void Fastforward ()
	{
		if (fastforwardFiber != null)
			return;

		fastforwardFiber = new Fiber(FiberBucket.Manual);
		fastforwardFiber.Start(FiberAnimation.Animate(0.35f, t => 
			{
				DeltaTimeMultiplier = Mathf.Lerp(1, 8, t);
			}));
	}

	IEnumerator Logic ()
	{
		// Resets Time.timeScale to 1 when the fiber exits, including through Terminate.
		yield return new Fiber.OnExit(() => 
			{
				Time.timeScale = 1;
			});

		ui.gameObject.SetActive(false);
		gameBoard.gameObject.SetActive(false);

		// The board and goals start late so that the board scale ends with the camera move. For
		// example, a 2 second camera curve and a 0.5 second board curve give a 1.5 second wait.
		yield return FiberHelper.RunParallel(
			PlayCameraAnimation(),
			PlayReactionAnimations(),
			FiberHelper.RunSerial(
				Wait(cameraCurve.Duration() - boardScaleCurve.Duration()),
				FiberHelper.RunParallel(
					AnimateGoals(),
					AnimateBoard(),
					ui.AnimateIn(uiFadeInCurve)
				)
			)
		);
	}

	IEnumerator AnimateGoals()
	{
		foreach (CollectGoalCharacter character in goals.Characters)
			character.GoalsVisible = true;

		yield break;
	}

	IEnumerator AnimateBoard ()
	{
		gameBoard.gameObject.SetActive(true);
		yield return FiberAnimation.ScaleTransform(gameBoard.transform, Vector3.zero, gameBoard.transform.localScale, boardScaleCurve, 0);
	}

	IEnumerator PlayCameraAnimation()
	{
		var targetZoom = viewCamera.orthographicSize;
		var targetPosition = viewCamera.transform.position;
		var sourceZoom = zoomedCamera.orthographicSize;
		var sourcePosition = zoomedCamera.transform.position;

		// Both target values are read before the first frame, since this loop overwrites the view
		// camera's values. The z coordinate is kept.
		yield return Animate(cameraCurve, t =>
			{
				var lerpedPosition = Vector3.LerpUnclamped(sourcePosition, targetPosition, t);
				var cameraPosition = viewCamera.transform.position;
				cameraPosition.x = lerpedPosition.x;
				cameraPosition.y = lerpedPosition.y;
				viewCamera.transform.position = cameraPosition;
				viewCamera.orthographicSize = sourceZoom + (targetZoom - sourceZoom) * t;
			});
	}

	IEnumerator PlayReactionAnimations ()
	{
		if (goals.Characters.Count == 1)
			yield break;

		if (!goals.HasAntagonist)
			yield break;

		var characters = new List<CollectGoalCharacter>(goals.Characters);
		// True sorts above false, so antagonists come first. Only the first one plays before the
		// protagonist delay.
		characters.Sort((a,b) => b.IsAntagonist.CompareTo(a.IsAntagonist));

		yield return Wait(delayBeforeCharacterAnimations);
		characters[0].PlayReactionAnimation();

		yield return Wait(delayBeforeProtagonistsAnimations);
		for (var i = 1; i < characters.Count; ++i)
			characters[i].PlayReactionAnimation();
	}

	IEnumerator Wait (float delay)
	{
		while (delay > 0)
		{
			// Waits in scaled time. A delay of zero or less yields no frame.
			delay -= DeltaTime;
			yield return null;
		}
	}

	IEnumerator Animate (AnimationCurve curve, System.Action<float> lerpFunc)
	{
		var duration = curve.Duration();
		var timer = 0f;

		while (true)
		{
			// Runs once more after the timer passes the duration, with the clamped time, so the
			// curve's last value is always applied. For example, duration 1 with steps of 0.4
			// evaluates at 0, 0.4, 0.8 and then 1.
			var t = curve.Evaluate(Mathf.Clamp(timer, 0, duration));
			lerpFunc(t);

			if (timer > duration)
				break;

			timer += DeltaTime;
			yield return null;
		}
	}

	public float DeltaTime
	{
		get { return DeltaTimeMultiplier * Time.deltaTime; }
	}

	public float DeltaTimeMultiplier
	{
		get;
		set;
	}

	public void ShowGoals()
	{
		foreach (CollectGoalCharacter character in goals.Characters)
			character.GoalsVisible = true;
	}
}
