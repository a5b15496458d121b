/*
 * Lays out the in-game HUD. Initialize stores the booster bar and pause callback and sets pause
 * button visibility from the level session. Enable then moves the stored booster bar into its
 * reference slot and sizes it, so Initialize must run first.
 */
using System;
using UnityEngine;


public class GameViewLayout : MonoBehaviour
{
    [SerializeField]
    private UIInstantiator scoreBar;

    [SerializeField]
    private UIElement boosterBarReference;

    [SerializeField]
    private GameObject pauseButton;

    [SerializeField]
    private UIElement boardSizeReference;

    private Action pauseButtonClicked;

    private BoosterBar boosterBar;


    public UIElement BoardSizeReference
    {
        get { return boardSizeReference; }
    }


    public void Initialize(LevelSession levelSession, BoosterBar boosterBar, Action pauseButtonClicked)
    {
        // The pause button is hidden only for index 0 of the main level collection; every other
        // level shows it.
        this.pauseButton.SetActive(!(levelSession.Level.LevelCollection is VelviNia.PuzzleGame.MainLevels.MainLevelDatabase && levelSession.Level.Index == 0));
        this.pauseButtonClicked = pauseButtonClicked;
        this.boosterBar = boosterBar;
    }


    private void PauseButtonClicked(UIEvent e)
    {
        // With no callback supplied, pause clicks are ignored.
        if (pauseButtonClicked != null)
            pauseButtonClicked();
    }

    public void Enable()
    {
        // The bar is reparented and its local position zeroed so it sits at the reference's
        // origin, then resized to the reference and laid out again.
        boosterBar.transform.parent = boosterBarReference.transform;
        boosterBar.transform.localPosition = Vector3.zero;
        boosterBar.GetElement().SetSizeAndDoLayout(boosterBarReference.Size);
    }

    public void Disable()
    {
    }
}
