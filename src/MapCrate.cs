/*
 * Shows a crate on the map only while the player's progress is below a set level number, and
 * animates it opening or appearing by scaling a pivot from zero to full size. Awake starts the
 * crate hidden, so it appears only through UpdateUI or Reveal. The reveal runs on a fiber this
 * component owns, while AnimateUnlocking is an enumerator the caller must run. Both animations
 * scale the same pivot, so they should not run at the same time.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using Instantiator;
using UnityEngine;

using VelviNia.PuzzleGame.MainLevels;


public class MapCrate : MonoBehaviour
{
    //==========================================================================================
    #region Unity Inspector Fields

    [SerializeField]
    private Transform scalePivot;

    [SerializeField]
    private SkeletonAnimation spine;

    [SerializeField]
    private AnimationCurve unlockScaleCurve;

    [SerializeField]
    private AnimationCurve revealMoveCurve;

    [SerializeField]
    private int showUntilLevelNumber = 1;

    #endregion


    //==========================================================================================
    #region Serialized Properties

    [SerializeProperty(1)]
    public int ShowUntilLevelNumber
    {
        get { return showUntilLevelNumber; }
        private set { showUntilLevelNumber = value; }
    }

    #endregion

    private Fiber revealFiber = new Fiber();

    //==========================================================================================
    #region Behaviour Overrides

    private void Awake()
    {
        spine.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Stops any running reveal so it doesn't keep scaling the pivot after this component is
        // gone.
        revealFiber.Terminate();
    }

    #endregion


    //==========================================================================================
    #region Public Methods

    public void UpdateUI(bool notTheLatestLevel)
    {
        MainProgressionManager progMan = MainProgressionManager.Instance;

        var levelNumber = progMan.GetFarthestUnlockedLevelHumanNumber();
        // The flag judges visibility as if the player were one level behind their farthest
        // unlocked level.
        if (notTheLatestLevel)
            levelNumber--;

        // For example, with the farthest level 5 and showUntilLevelNumber 5, the crate is hidden
        // (5 < 5 fails), but with notTheLatestLevel it shows (4 < 5).
        spine.gameObject.SetActive(levelNumber < showUntilLevelNumber);
    }

    public void Hide()
    {
        spine.gameObject.SetActive(false);
    }

    public IEnumerator AnimateUnlocking()
    {
        spine.PlayAnimation(0, "opening");

        // The spine stays active while the pivot grows and is hidden only after the scale
        // finishes.
        yield return FiberAnimation.ScaleTransform(scalePivot, Vector3.zero, Vector3.one, unlockScaleCurve);
        spine.gameObject.SetActive(false);
    }

    public void Reveal()
    {
        // A crate that is already visible is left alone, so calling this again does not restart
        // the pop-in.
        if (!spine.gameObject.activeSelf)
        {
            revealFiber.Start(AnimateReveal());
        }
    }

    #endregion

    //==========================================================================================
    #region Private Methods

    private IEnumerator AnimateReveal()
    {
        // The spine is activated before scaling, so the pivot grows from zero instead of the crate
        // showing at once.
        spine.gameObject.SetActive(true);
        yield return FiberAnimation.ScaleTransform(scalePivot, Vector3.zero, Vector3.one, revealMoveCurve);
    }

    #endregion
}
