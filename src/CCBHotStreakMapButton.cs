/*
 * Shows the Spine animation for the current hot streak type and poses it at the jug-filling
 * animation matching the player's win count. Any type other than ExtraMoves or Boosters leaves
 * both animations hidden and plays nothing.
 */
using Spine;
using VelviNia.PuzzleGame.HotStreak.UI;
using UnityEngine;

public class CCBHotStreakMapButton : HotStreakMapButton {

	[SerializeField]
	private SkeletonAnimation boostersSpineAnimation;

	[SerializeField]
	private SkeletonAnimation extraMovesSpineAnimation;

	private const string JugFillingString = "Jug_Filling_";

	protected override void Setup()
	{
		base.Setup ();
		// Progress is capped at MaxWins, so with MaxWins 5 and Progress 7 the name becomes
		// Jug_Filling_5.
		var progress = Mathf.Min(Manager.Progress, Manager.MaxWins);
		boostersSpineAnimation.gameObject.SetActive(false);
		extraMovesSpineAnimation.gameObject.SetActive(false);
		SkeletonAnimation animation = null;
		var hotStreakType = Manager.GetHotStreakType ();
		switch (hotStreakType) {
			case "ExtraMoves":
				animation = extraMovesSpineAnimation;
				extraMovesSpineAnimation.gameObject.SetActive(true);
				break;
			case "Boosters":
				animation = boostersSpineAnimation;
				boostersSpineAnimation.gameObject.SetActive(true);
				break;
		}

		// Zero progress plays nothing, and the clip runs once on track 0 without looping.
		if (progress > 0 && progress <= Manager.MaxWins) {
			var animationName = JugFillingString + progress;

			if (animation != null && animation.HasAnimation(animationName)) {
				animation.AnimationState.SetAnimation (0, animationName, false);
			}
		}
	}
}
