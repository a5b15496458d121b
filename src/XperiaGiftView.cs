/*
 * Fills a reward grid from the first load parameter and, on the first claim press, hides the
 * pressed button and blocks UI input while the grid animates before closing the view. ViewLoad
 * clears the claimed flag, so each load allows one claim.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Fibers;
using Fibers.Actions;

public class XperiaGiftView : UIView
{
  [SerializeField]
  private UIInstantiator[] boosterButtons;

  [SerializeField]
  private UIInstantiator rewardGrid;

  private bool claimed = false;

  protected override void ViewLoad(object[] parameters)
  {
    if (parameters.Length > 0)
    {
      List<ItemAmount> rewards = parameters[0] as List<ItemAmount>;

      RewardGrid grid = rewardGrid.GetInstance<RewardGrid>();

      grid.Initialize(rewards, true);
    }

    claimed = false;
  }

  private void ClaimButton(UIEvent e)
  {
    // Further presses do nothing until ViewLoad runs again.
    if(!claimed)
    {
      Fiber f = new Fiber();

      e.sender.SetActive(false);

      f.Start(ClaimRewards());

      claimed = true;
    }
  }

  private IEnumerator ClaimRewards()
  {
    UICamera.DisableInput();

    // Re-enables input when the fiber exits.
    yield return new Fiber.OnExit(() => UICamera.EnableInput());

    RewardGrid grid = rewardGrid.GetInstance<RewardGrid>();

    yield return grid.Animate(false, true);

    Close(1);

    UICamera.EnableInput();
  }
}
