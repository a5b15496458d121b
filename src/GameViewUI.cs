using System;
using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// The game screen's UI around the board: the top bar with the moves, the score and the goal
/// area, and the bottom bar with the pause button (through GameViewLayout) and the booster bar's
/// place. Tells GameView of pause clicks while bound, and where the board and the goals go.
/// </summary>
public class GameViewUI : MonoBehaviour
{
    [SerializeField]
    private GameViewLayout layout;

    [SerializeField]
    private BoosterBar boosterBar;

    [SerializeField]
    private Transform top;

    [SerializeField]
    private Transform bottom;

    [SerializeField]
    private UILabel movesLabel;

    [SerializeField]
    private UILabel scoreLabel;

    [SerializeField]
    private UIElement collectGoalArea;

    [SerializeField]
    private float slideDistance = 400f;

    private LevelSession session;
    private CollectGoalCreator goals;
    private bool disableLandscapeMode;
    private bool isLandscape;
    private bool bound;
    private Vector3 topHome;
    private Vector3 bottomHome;
    private int depletedMoves;
    private FiberRunner fiberRunner;

    public event Action PauseClicked;

    /// <summary>
    /// Whether the screen is in landscape, the board's area and the goal area.
    /// </summary>
    public event Action<bool, UIElement, UIElement> BoardLayoutChanged;

    /// <summary>
    /// Run once the level's objective logic starts, after the intro.
    /// </summary>
    public Func<IEnumerator> OnGameViewUIReady { get; set; }

    public bool IsTutorialRunning { get; private set; }

    public bool IsBoosterRunning { get; private set; }

    public Vector3 MovesLocation
    {
        get { return movesLabel.transform.position; }
    }

    public void Initialize(LevelSession session, LevelSimulation simulation, Camera viewCamera, CollectGoalCreator goals, Transform boardRoot, bool disableLandscapeMode)
    {
        this.session = session;
        this.goals = goals;
        this.disableLandscapeMode = disableLandscapeMode;
        fiberRunner = new FiberRunner();
        topHome = top.localPosition;
        bottomHome = bottom.localPosition;

        layout.Initialize(session, boosterBar, OnPauseButtonClicked);
        layout.Enable();
        isLandscape = IsLandscape();
        RaiseBoardLayoutChanged();
    }

    public void Destroy()
    {
        fiberRunner.Terminate();
        layout.Disable();
    }

    public void Bind()
    {
        bound = true;
    }

    public void Unbind()
    {
        bound = false;
    }

    /// <summary>
    /// Runs the UI's routines when active, shows the moves and score, and lays the board out
    /// again when the screen turns.
    /// </summary>
    public void Step(bool active)
    {
        if (active)
        {
            fiberRunner.Step();
        }
        UpdateUI();
        if (IsLandscape() != isLandscape)
        {
            isLandscape = !isLandscape;
            RaiseBoardLayoutChanged();
        }
    }

    public void UpdateUI()
    {
        movesLabel.text = Mathf.Max(0, session.MovesLeft - depletedMoves).ToString();
        scoreLabel.text = session.Points.ToString();
    }

    public void StartLevel(Level level)
    {
        fiberRunner.Terminate();
        depletedMoves = 0;
        top.localPosition = topHome;
        bottom.localPosition = bottomHome;
        UpdateUI();
    }

    /// <summary>
    /// Runs OnGameViewUIReady, if set, once the UI is stepped.
    /// </summary>
    public void StartObjectiveLogic()
    {
        if (OnGameViewUIReady != null)
        {
            fiberRunner.Run(OnGameViewUIReady());
        }
    }

    /// <summary>
    /// Counts the shown moves down to zero over the duration, as the aftermath spends them.
    /// </summary>
    public void StartDepleteMovesAnimation(float duration)
    {
        int moves = session.MovesLeft;
        fiberRunner.Run(FiberAnimation.Animate(duration, t => depletedMoves = Mathf.RoundToInt(moves * t)));
    }

    /// <summary>
    /// Slides the bars home; a hidden UI shows first with its bars away.
    /// </summary>
    public IEnumerator AnimateIn(AnimationCurve curve)
    {
        if (!gameObject.activeSelf)
        {
            top.localPosition = TopAway;
            bottom.localPosition = BottomAway;
            gameObject.SetActive(true);
        }
        yield return FiberHelper.RunParallel(
            Slide(top, topHome, curve),
            Slide(bottom, bottomHome, curve));
    }

    public IEnumerator AnimateOut(AnimationCurve curve)
    {
        yield return FiberHelper.RunParallel(
            AnimateTopOut(curve, false),
            AnimateBottomOut(curve));
    }

    public IEnumerator AnimateBottomOut(AnimationCurve curve)
    {
        return Slide(bottom, BottomAway, curve);
    }

    /// <summary>
    /// Slides the top bar away; with hideGoals the goal characters hide their goals too.
    /// </summary>
    public IEnumerator AnimateTopOut(AnimationCurve curve, bool hideGoals)
    {
        if (hideGoals)
        {
            foreach (CollectGoalCharacter character in goals.Characters)
            {
                character.GoalsVisible = false;
            }
        }
        return Slide(top, TopAway, curve);
    }

    private Vector3 TopAway
    {
        get { return topHome + Vector3.up * slideDistance; }
    }

    private Vector3 BottomAway
    {
        get { return bottomHome + Vector3.down * slideDistance; }
    }

    private IEnumerator Slide(Transform bar, Vector3 to, AnimationCurve curve)
    {
        return FiberAnimation.MoveLocalTransform(bar, bar.localPosition, to, curve);
    }

    private bool IsLandscape()
    {
        return !disableLandscapeMode && Screen.width > Screen.height;
    }

    private void RaiseBoardLayoutChanged()
    {
        if (BoardLayoutChanged != null)
        {
            BoardLayoutChanged(isLandscape, layout.BoardSizeReference, collectGoalArea);
        }
    }

    private void OnPauseButtonClicked()
    {
        if (bound && PauseClicked != null)
        {
            PauseClicked();
        }
    }
}
