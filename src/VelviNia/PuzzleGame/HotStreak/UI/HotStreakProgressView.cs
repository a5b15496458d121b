using System.Collections;
using Fibers;
using UnityEngine;
using VelviNia.Foundation;

namespace VelviNia.PuzzleGame.HotStreak.UI
{
	/// <summary>
	/// The hot streak's progress popup: while shown it plays the current tier's animation and keeps
	/// the timer label up to date; its close button closes it with 0.
	/// </summary>
	public class HotStreakProgressView : UIView
	{
		[SerializeField]
		protected UILabel description;

		[SerializeField]
		protected UILabel timerLabel;

		[SerializeField]
		protected UIGridLayout[] rewardGrids;

		[SerializeField]
		protected AnimationCurve curve;

		private readonly Fiber tierFiber = new Fiber();

		private readonly Fiber timerFiber = new Fiber();

		protected HotStreakManager Manager
		{
			get { return ManagerRepository.Get<HotStreakManager>(); }
		}

		protected override void ViewDidAppear()
		{
			tierFiber.Start(PlayCurrentTierAnimation());
			timerFiber.Start(UpdateTimer());
		}

		protected override void ViewDidDisappear()
		{
			tierFiber.Terminate();
			timerFiber.Terminate();
		}

		protected virtual IEnumerator PlayCurrentTierAnimation()
		{
			yield break;
		}

		protected virtual IEnumerator UpdateTimer()
		{
			yield break;
		}

		private void CloseClicked(UIEvent e)
		{
			Close(0);
		}
	}
}
