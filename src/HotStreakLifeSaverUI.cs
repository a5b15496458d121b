using System;
using System.Collections;
using Fibers;
using UnityEngine;
using VelviNia.Foundation;
using VelviNia.PuzzleGame.HotStreak;

/// <summary>
/// The hot streak's life saver in a level: the extra moves that the reached tier of an
/// "ExtraMoves" streak gives. When the moves run out they fly from their panel into the moves
/// counter and play goes on.
/// </summary>
public class HotStreakLifeSaverUI : MonoBehaviour
{
    [SerializeField]
    private HotStreakLifeSaverMovesPanel movesPanel;

    [SerializeField]
    private Transform portraitPlace;

    [SerializeField]
    private Transform landscapePlace;

    private GameViewUI ui;
    private LevelSession session;
    private Action movesAdded;

    public int LifeSaverMoves { get; private set; }

    /// <summary>
    /// movesAdded is called once the life-saver moves were added to the session.
    /// </summary>
    public void Initialize(GameViewUI ui, LevelSession session, Action movesAdded)
    {
        this.ui = ui;
        this.session = session;
        this.movesAdded = movesAdded;

        HotStreakManager manager = ManagerRepository.Get<HotStreakManager>();
        bool active = manager.GetHotStreakType() == "ExtraMoves" && manager.CurrentTierIndex >= 0 && manager.SecondsLeft > 0;
        LifeSaverMoves = active ? manager.GetTiers()[manager.CurrentTierIndex].LifeSaverExtraMoves : 0;
    }

    public void ShowMovesPanel(bool show)
    {
        if (show && LifeSaverMoves > 0)
        {
            movesPanel.Init(LifeSaverMoves);
        }
        else
        {
            movesPanel.gameObject.SetActive(false);
        }
    }

    public void UpdatedBoardLayout(bool isLandscape)
    {
        movesPanel.transform.position = (isLandscape ? landscapePlace : portraitPlace).position;
    }

    public IEnumerator AnimateConsumeLifeSaverMoves()
    {
        HotStreakDatabase database = SingletonAsset<HotStreakDatabase>.Instance;
        Transform panel = movesPanel.transform;
        Vector3 from = panel.position;
        Vector3 to = new Vector3(ui.MovesLocation.x, ui.MovesLocation.y, from.z);

        ShowMovesPanel(true);
        yield return FiberAnimation.ScaleTransform(panel, Vector3.zero, Vector3.one, database.hotStreakLifeSaverEnterScaleCurve);
        yield return FiberHelper.RunParallel(
            FiberAnimation.MoveTransform(panel, from, to, database.hotStreakLifeSaverMoveCurve),
            FiberAnimation.ScaleTransform(panel, Vector3.one, Vector3.zero, database.hotStreakLifeSaverScaleCurve),
            FiberAnimation.Animate(0f, database.hotStreakLifeSaverFadeShimmerCurve, movesPanel.SetShimmerAlpha));

        ShowMovesPanel(false);
        panel.position = from;
        panel.localScale = Vector3.one;

        session.AddExtraMoves(LifeSaverMoves);
        LifeSaverMoves = 0;
        session.SetState(LevelSession.SessionState.Playing);
        movesAdded();
    }
}
