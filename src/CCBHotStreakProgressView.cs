/*
 * Shows hot streak progress in a dialog with two layouts: the extra-moves type uses the moves
 * view, moves spine and moves grids, while other types use the normal view, spine and inherited
 * reward grids. On load it picks the layout, plays a jug fill step for the clamped progress and
 * fills the reward grids. Tier pop-in and the timer label are coroutines overridden here.
 */
using System.Collections;
using System.Collections.Generic;
using VelviNia.PuzzleGame.HotStreak;
using VelviNia.PuzzleGame.HotStreak.UI;
using UnityEngine;

public class CCBHotStreakProgressView : HotStreakProgressView
{
	[SerializeField]
	private SkeletonAnimation spineAnimation;
	
	[SerializeField]
	private SkeletonAnimation smokeAnimation;

	[SerializeField]
	private GameObject normalPresentView;

	[SerializeField]
	private GameObject movesPresentView;

	[SerializeField]
	private SkeletonAnimation movesSpineAnimation;

	[SerializeField]
	protected UIGridLayout[] movesRewardsGrids;

	[SerializeField]
	private UIInstantiator dialogInstantiator;
	
	/// <summary>
	/// The progress count is appended to this prefix, so a progress of 3 plays Jug_Filling_3.
	/// </summary>
	private const string JugFillingString = "Jug_Filling_";

	protected override void ViewLoad(object[] parameters)
	{
		base.ViewLoad(parameters);

		// Progress is capped at MaxWins, so with MaxWins 5 a progress of 7 still plays the fifth
		// fill step.
		var progressValue = Mathf.Min(Manager.Progress, Manager.MaxWins);

		// Both layouts are hidden first so only the one chosen below stays visible.
		normalPresentView.gameObject.SetActive(false);
		movesPresentView.gameObject.SetActive(false);

		if (Manager.GetHotStreakType() == "ExtraMoves")
		{
			dialogInstantiator.GetInstance<DialogFrame>().TitleOffset = 15f;
			description.text = L.Get("Complete levels without losing any lives and earn extra moves!");
			movesPresentView.gameObject.SetActive(true);
		}
		else
		{
			dialogInstantiator.GetInstance<DialogFrame>().TitleOffset = 0f;
			description.text = L.Get("Complete levels without losing any lives and earn an extra boost!");
			normalPresentView.gameObject.SetActive(true);
		}

		// Smoke is set only for the booster type; for other types it keeps its existing active
		// state.
		if(Manager.GetHotStreakType() == "Boosters")
		{
			if (progressValue > 0 && progressValue <= Manager.MaxWins)
			{
				smokeAnimation.gameObject.SetActive(true);
			}
			else
			{
				smokeAnimation.gameObject.SetActive(false);
			}
		}
		
		var animation = Manager.GetHotStreakType() == "ExtraMoves" ? movesSpineAnimation : spineAnimation;

		// Zero progress plays no fill animation, leaving the spine as it is.
		if (progressValue > 0 && progressValue <= Manager.MaxWins)
		{
			var animationName = JugFillingString + progressValue;
			animation.AnimationState.SetAnimation(0, animationName, false);
		}

		SpawnRewards();
	}

	protected override IEnumerator PlayCurrentTierAnimation()
	{
		var grids = Manager.GetHotStreakType() == "ExtraMoves" ? movesRewardsGrids : rewardGrids;
		// A negative tier index means no tier is reached, so nothing animates.
		if (Manager.CurrentTierIndex >= 0)
		{
			UIGridLayout rewardGrid = grids[Manager.CurrentTierIndex];

			var scaleRoutines = new List<IEnumerator>();

			if (Manager.GetHotStreakType() == "ExtraMoves")
			{
				// Extra-moves grids pop in as a whole through their first child; other types scale
				// each reward item. Every routine goes from zero to full size over one second, run
				// in parallel.
				scaleRoutines.Add(FiberAnimation.ScaleTransform(rewardGrid.transform.GetChild(0), Vector3.zero, Vector3.one, curve, 1f));
			}
			else
			{
				foreach (RewardItem item in rewardGrid.GetComponentsInChildren<RewardItem>())
				{
					scaleRoutines.Add(FiberAnimation.ScaleTransform(item.transform, Vector3.zero, Vector3.one, curve, 1f));	
				}
			}

			yield return FiberHelper.RunParallel(scaleRoutines.ToArray());
		}
	}

	private void SpawnRewards()
	{
		if (Manager.GetHotStreakType() == "ExtraMoves")
		{
			// Tiers are read by grid index, so the tier list needs at least as many entries as
			// there are moves grids.
			for (int i = 0; i < movesRewardsGrids.Length; i++)
			{
				var tier = Manager.GetTiers()[i];
				var gridLayout = movesRewardsGrids[i];
				var label = gridLayout.GetComponentInChildren<UILabel>();
				// A tier with 3 extra moves shows +3.
				label.text = "+" + tier.LifeSaverExtraMoves;
			}
		}
		else
		{
			for (int i = 0; i < rewardGrids.Length; i++)
			{
				var bonus = Manager.GetBonusForTier(i);
				RewardGrid rewardGrid = rewardGrids[i].GetComponent<RewardGrid>();
				rewardGrid.Initialize(bonus, false);
			}
		}
	}

	protected override IEnumerator UpdateTimer()
	{
		// Runs until the coroutine is stopped, refreshing the label once a second.
		while(true)
		{
			// Once no seconds remain, the prefix is dropped and only the remaining-time text
			// shows.
			if (Manager.SecondsLeft > 0)
			{
				timerLabel.text = L.Get("Expires in") + " " + Manager.GetTimeRemainingForHotStreakAsString();
			}
			else
			{
				timerLabel.text = Manager.GetTimeRemainingForHotStreakAsString();
			}

			yield return FiberHelper.Wait(1f, FiberHelper.WaitFlag.None);
		}
	}
}
