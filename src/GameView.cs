/*
 * Runs one puzzle level inside a UI view: ViewLoad builds the LevelSimulation, adds this view's
 * visual systems to its world and hooks up the session, piggy bank, achievements and bonus drops,
 * then ViewWillAppear initializes the UI, rebuilds the level and starts it. Each frame Update
 * calls Step, which advances the simulation, the intro, the UI and the shuffler animator unless
 * paused or in slave mode. Taps go to the simulation, attacks use moves, and when the simulation
 * stops running the view picks win, no-match or out-of-moves and runs the matching fiber. Every
 * path that ends play goes through InvokePlayEnded. ViewLoad must run before ViewWillAppear, since
 * ui, session and simulation are set there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ECS;
using Fibers;
using VelviNia.Foundation;
using VelviNia.PuzzleGame.GiftBox.Entities;
using VelviNia.PuzzleGame.MainLevels;
using VelviNia.PuzzleGame.PiggyBank;
using VelviNia.PuzzleGame.PiggyBank.Controllers;
using VelviNia.PuzzleGame.PiggyBank.Providers;
using VelviNia.PuzzleGame.PiggyBank.UI;
using UnityEngine;

/// <summary>
/// This is the game view. It handles creation of the UI and of the simulation.
/// </summary>
public class GameView : UIView
{
    /// <summary>
    /// Parent of every GameObject the render system instantiates and the camera system's root, so
    /// scaling it in UnfocusBoard/FocusBoard scales the whole board.
    /// </summary>
    [SerializeField]
    public Transform BoardRoot;

    /// <summary>
    /// Its TouchDown drives play; the handler is added by BindEvents and removed by UnbindEvents,
    /// by EnableReplayMode, and by ClickResultedInAnAttack once no moves of either kind remain.
    /// </summary>
    [SerializeField]
    public InputArea InputArea;

    /// <summary>
    /// Added to the world as a system; its position follows the UI's collect goal area on layout
    /// changes unless landscape mode is disabled.
    /// </summary>
    [SerializeField]
    public CollectGoalCreator goalArea;

    /// <summary>
    /// While the intro runs, taps fast-forward it instead of hitting the board, and Step skips the
    /// UI and shuffler.
    /// </summary>
    [SerializeField]
    public GameViewIntro intro;

    [SerializeField]
    UIInstantiator uiInstantiator;

    [SerializeField]
    EntityPrefabDatabase EntityPrefabDatabase;

    [SerializeField]
    BoardEdge boardEdge;

    [SerializeField]
    SpreadableVisualSystem SpreadableVisualSystem;

    [SerializeField]
    PieceCreatorAnimator pieceCreatorAnimator;

    [SerializeField]
    UserExperienceSettings userExperienceSettings;

    [SerializeField]
    VisualShufflerAnimator visualShufflerAnimator;

    [SerializeField]
    CellBackgroundMeshSystem cellBackgroundMeshSystem;

    [SerializeField]
    MatchHintSystem matchHintSystem;

    [SerializeField]
    PieceClickWobblerSystem pieceClickWobblerSystem;

    [SerializeField]
    BoosterPieceSelectionSystem boosterPieceSelectionSystem;

    [SerializeField]
    GameViewResult result;

    [SerializeField]
    GameObject environment;

    /// <summary>
    /// Stagger between aftermath pieces in RotatePieces: piece i waits i times this value, e.g. the
    /// piece at index 40 starts 40 * 0.0025 = 0.1 s after the first.
    /// </summary>
    [SerializeField]
    float aftermathDelayBetweenPieces = 0.0025f;

    /// <summary>
    /// Passed to SpawnAftermathPieces as the spawn duration.
    /// </summary>
    [SerializeField]
    float aftermathSpawnPieceDuration = 0.6f;

    [SerializeField]
    AnimationCurve aftermathPiecesJumpCurve;

    [SerializeField]
    AnimationCurve aftermathPiecesScaleCurve;

    /// <summary>
    /// Moved and resized in OnBoardLayoutChanged to match the current orientation.
    /// </summary>
    [SerializeField]
    UIInstantiator inGameBackground;

    [SerializeField]
    SoundReference levelCompleteJingle;

    /// <summary>
    /// Gives the background's x/y position and size in landscape.
    /// </summary>
    [SerializeField]
    UIElement backgroundLandscapeRef;

    /// <summary>
    /// Activated when the session reports an in-game booster, only while the piggy bank is active.
    /// </summary>
    [SerializeField]
    UIInstantiator piggyBankCollectorBooster;

    /// <summary>
    /// Activated from the result screen callback when the state is Completed or Failed, only while
    /// the piggy bank is active.
    /// </summary>
    [SerializeField]
    UIInstantiator piggyBankCollectorEndGame;

    [SerializeField]
    UIInstantiator hotStreakLifeSaverUIInstantiator;

    /// <summary>
    /// Fetched through GetInstance on every access rather than cached.
    /// </summary>
    public HotStreakLifeSaverUI HotStreakLifeSaverUI
    {
        get { return hotStreakLifeSaverUIInstantiator.GetInstance<HotStreakLifeSaverUI>(); }
    }

    /// <summary>
    /// Created in ViewLoad and destroyed in ViewDidDisappear or DestroySimulation.
    /// </summary>
    LevelSimulation simulation;
    LevelSession session;
    /// <summary>
    /// Null-checked everywhere it is used; a null controller means the piggy bank is treated as
    /// inactive.
    /// </summary>
    PiggyBankStateController piggyBankStateController;
    /// <summary>
    /// Only created when the piggy bank is active; InvokePlayEnded skips it when null.
    /// </summary>
    PiggyBankGameSessionController piggyBankGameSessionController;
    /// <summary>
    /// Set in ViewLoad and replaced by RebuildLevel with the session's current level asset.
    /// </summary>
    Level level;
    /// <summary>
    /// When true, Step returns at once, so simulation, intro and UI all freeze.
    /// </summary>
    bool isPaused;
    /// <summary>
    /// True between BindEvents and UnbindEvents; gates match hints and the pause button.
    /// </summary>
    bool eventsBound;
    /// <summary>
    /// Null until ViewLoad, which is why Update checks it before stepping.
    /// </summary>
    GameViewParameters parameters;
    AchievementsLevelSessionListener achievementsLevelSessionListener;

    /// <summary>
    /// Passed as the first argument of ViewLoad.
    /// </summary>
    public class GameViewParameters
    {
        public LevelSession Session {get; set;}

        public bool ShowLevelResult {get; set;}

        /// <summary>
        /// Not read here; reaches the result screen only through the whole object given to
        /// result.Initialize.
        /// </summary>
        public FlowHelper.PostLevelAction PostLevelAction {get; set;}

        /// <summary>
        /// In slave mode Update never steps, and the intro, result, UI and environment are hidden,
        /// so an outside caller must call Step.
        /// </summary>
        public bool SlaveMode {get; set;}

        public bool DisableAftermath {get; set;}

        /// <summary>
        /// Passed to ui.Initialize and, when true, leaves the goal area where it is on layout
        /// changes.
        /// </summary>
        public bool DisableLandscapeMode {get; set;}

        public Func<IEnumerator> OnGameViewUIReady { get; set; }
    }

    public GameViewUI ui
    {
        get;
        private set;
    }

    /// <summary>
    /// Stops updating the simulation and the UI.
    /// </summary>
    public void Pause()
    {
        // Only sets the flag; Step checks it on the next frame.
        isPaused = true;
    }

    /// <summary>
    /// Continues
    /// </summary>
    public void Resume()
    {
        isPaused = false;
    }

    /// <summary>
    /// Executed when the view was loaded.
    /// </summary>
    protected override void ViewLoad(object[] parameters)
    {
        // The first argument must be a GameViewParameters; the as-cast yields null otherwise and
        // the dereference below throws.
        this.parameters = parameters[0] as GameViewParameters;

        ui = uiInstantiator.GetInstance<GameViewUI>();
        ui.PauseClicked += OnPauseButtonClicked;
        ui.OnGameViewUIReady = this.parameters.OnGameViewUIReady;
        session = this.parameters.Session;
        session.InGameBoosterUsed += TriggerPiggyBankInGameBoosterUsed;
        // HandlePiggyBank reads this controller, so it has to be created first.
        piggyBankStateController = ManagerRepository.Get<PiggyBankSystem>().ControllerFactory.CreateStateController();
        HandlePiggyBank();
        level = session.LevelAsset;

        // Create simulation
        simulation = new LevelSimulation();
        simulation.Initialize(EntityPrefabDatabase, false);
        goalArea.AddToWorld(simulation.World);
        boardEdge.AddToWorld(simulation.World);
        SpreadableVisualSystem.AddToWorld(simulation.World);
        pieceCreatorAnimator.AddToWorld(simulation.World);
        matchHintSystem.AddToWorld(simulation.World);
        matchHintSystem.SetSimulation(simulation);
        // Evaluated on demand: hints show only when no tutorial, booster or intro is running and
        // input events are bound, so they stop during end-of-level and out-of-moves flows.
        matchHintSystem.EnabledFunction = () => { return !ui.IsTutorialRunning && !ui.IsBoosterRunning && !intro.IsRunning && eventsBound; };
        pieceClickWobblerSystem.UI = ui;
        pieceClickWobblerSystem.AddToWorld(simulation.World);
        boosterPieceSelectionSystem.UI = ui;
        boosterPieceSelectionSystem.AddToWorld(simulation.World);
        // Done after all AddToWorld calls so the systems added above are placed before it.
        simulation.World.MoveSystemToEnd<ZSorterSystem>();

        // Connect the BoardRoot with the simulation:
        simulation.World.GetSystem<CameraSystem>().Root = BoardRoot;

        // When a GameObject is instantiated, make it a child of the board to allow moving
        // the board from within the UI
        simulation.World.GetSystem<RenderSystem>().ObjectInstantiated += ObjectInstantiated;

        // Initialize systems for which we need access to data that doesn't live in ECS
        visualShufflerAnimator.Initialize(simulation, goalArea);

        // Let backgrounds set themselves up
        inGameBackground.GetInstance<InGameBackground>().ApplyBackgroundSettings(level);

        // Initialize achievements level session listener
        achievementsLevelSessionListener = new AchievementsLevelSessionListener();
        // Tied to this session and simulation, so it must come after both exist.
        achievementsLevelSessionListener.Initialize(this.session, this.simulation);

        AudioManager.Instance.SetMusic(SingletonAsset<SoundDatabase>.Instance.gameMusic, true);
        // Needs simulation.World, so it follows the world setup above.
        InitializeBonusDrops();

        // Gets BindEvents as a callback; StartOutOfMoves unbinds events before running the
        // life-saver animation and does not rebind them itself.
        HotStreakLifeSaverUI.Initialize(ui, session, BindEvents);
        HotStreakLifeSaverUI.ShowMovesPanel(false);
    }

    /// <summary>
    /// Called from ViewLoad and again from RebuildLevel on retry; each call while the piggy bank is
    /// active creates a new session controller and registers the current session with its provider.
    /// </summary>
    void HandlePiggyBank()
    {
        if (piggyBankStateController == null)
        {
            return;
        }

        if (piggyBankStateController.IsActive())
        {
            piggyBankGameSessionController = ManagerRepository.Get<PiggyBankSystem>().ControllerFactory.CreateGameSessionController();
            PiggyBankProvider piggyBankProvider = piggyBankGameSessionController.Provider;
            piggyBankProvider.RegisterLevelSession(session);
        }
    }

    protected override void ViewWillAppear()
    {
        // Create the UI bits
        ui.BoardLayoutChanged += OnBoardLayoutChanged;
        ui.Initialize(session, simulation, ViewCamera, goalArea, BoardRoot, parameters.DisableLandscapeMode);
        intro.Initialize(ViewCamera, ui);
        result.Initialize(ViewCamera, parameters);

        // Start the level
        RebuildLevel();
        StartLevel();

        if (parameters.SlaveMode) {
            intro.Terminate();
            result.gameObject.SetActive(false);
            ui.gameObject.SetActive(false);
            environment.SetActive(false);
        }

        // Removing first keeps a single subscription if the view appears more than once.
        ActivityManager.onResumeEvent -= OnApplicationWillEnterForeground;
        ActivityManager.onResumeEvent += OnApplicationWillEnterForeground;
    }

    void OnBoardLayoutChanged(bool isLandscape, UIElement boardArea, UIElement collectGoalArea)
    {
        // We need to modify the BoardArea so it continues to have the same z with the BoardRoot
        // since the BoardArea is changed every time the orientation is changed
        Vector3 newPos = boardArea.transform.position;
        // Keeps the board area on the BoardRoot's depth, since the board area changes with each
        // orientation switch.
        newPos.z = BoardRoot.position.z;
        boardArea.transform.position = newPos;

        // Hack to avoid camera lag effects when switching orientation
        CameraSystem cameraSystem = simulation.World.GetSystem<CameraSystem>();
        cameraSystem.BoardArea = boardArea;
        // A zero-time update applies the new board area at once instead of easing toward it.
        cameraSystem.Update(0);

        // Align the in-game background and its background colors correctly
        inGameBackground.transform.localPosition = isLandscape ?
            new Vector3(backgroundLandscapeRef.transform.localPosition.x, backgroundLandscapeRef.transform.localPosition.y, inGameBackground.transform.localPosition.z) :
            new Vector3(0.0f, 0.0f, inGameBackground.transform.localPosition.z);
        // Landscape takes the reference element's size; portrait takes this view's own size.
        inGameBackground.GetElement().SetSizeAndDoLayout(isLandscape ? backgroundLandscapeRef.Size : GetElementSize());

        // Align the CollectGoalArea correctly with the collect goal position in the UI
        if (!parameters.DisableLandscapeMode)
        {
            goalArea.transform.position = new Vector3(collectGoalArea.transform.position.x, collectGoalArea.transform.position.y, goalArea.transform.position.z);
            goalArea.AlignCharacters();
        }

        HotStreakLifeSaverUI.UpdatedBoardLayout(isLandscape);
    }

    /// <summary>
    /// Executed when the view was removed.
    /// </summary>
    protected override void ViewDidDisappear()
    {
        // Tears down animator, simulation, UI and result and removes the foreground handler added
        // in ViewWillAppear.
        visualShufflerAnimator.Destroy();
        simulation.Destroy();
        ui.Destroy();
        result.Destroy();
        ActivityManager.onResumeEvent -= OnApplicationWillEnterForeground;
    }

    /// <summary>
    /// Notify the game view that a UI element has changed size. This is important if the intro is currently running
    /// and views are switching positions.
    /// </summary>
    public void UIElementSizeChanged()
    {
        // Runs the intro to its end in one call, stepping until Step returns false, then puts back
        // the camera size the intro may have changed.
        if (intro.IsRunning)
        {
            // Spend all updates needed to finish the intro - meanwhile restore the camera size to what it was before
            float cachedCameraSize = ViewCamera.orthographicSize;
            while (intro.Step())
            {
            }
            ViewCamera.orthographicSize = cachedCameraSize;
        }
    }

    /// <summary>
    /// Not guarded against double binding; StartLevel calls UnbindEvents first so handlers are not
    /// added twice.
    /// </summary>
    public void BindEvents()
    {
        InputArea.TouchDown += OnInputClicked;
        simulation.ClickResultedInAnAttack += ClickResultedInAnAttack;
        simulation.IsRunningChanged += IsRunningChanged;
        simulation.Scoring.PointsScored += PointsScored;
        simulation.CollectGoalCollected += SimulationOnCollectGoalCollected;
        ui.Bind();
        eventsBound = true;
    }

    /// <summary>
    /// Also removes the score and collect-goal handlers, so points from the board are not added to
    /// the session until events are bound again or AfterMath subscribes.
    /// </summary>
    public void UnbindEvents()
    {
        InputArea.TouchDown -= OnInputClicked;
        simulation.ClickResultedInAnAttack -= ClickResultedInAnAttack;
        simulation.IsRunningChanged -= IsRunningChanged;
        simulation.Scoring.PointsScored -= PointsScored;
        simulation.CollectGoalCollected -= SimulationOnCollectGoalCollected;
        ui.Unbind();
        eventsBound = false;
    }

    void OnInputClicked(InputArea.MouseButtonEvent e)
    {
        if (intro.IsRunning)
        {
            intro.Fastforward();
        }
        else
        {
            simulation.Hit(e.Position);
        }
    }

    /// <summary>
    /// Each attack costs one move and is logged in the stats. With MovesLeft going from 1 to 0 and
    /// no life-saver moves, taps are cut off here while the board settles, before the outcome is
    /// checked.
    /// </summary>
    void ClickResultedInAnAttack(Point location)
    {
        session.UseMove();
        session.Stats.Clicks.AddClick(location, null);

        if (session.MovesLeft <= 0 && HotStreakLifeSaverUI.LifeSaverMoves <= 0)
        {
            InputArea.TouchDown -= OnInputClicked;
        }
    }

    /// <summary>
    /// Acts only when the simulation stops running, i.e. once the board has settled after a move.
    /// </summary>
    void IsRunningChanged()
    {
        if (simulation.IsRunning) return;
        CheckWinningOrLosingConditions();
    }

    /// <summary>
    /// Order sets priority: a move that completes the goal wins even with 0 moves left, and a board
    /// with no matches fails before moves are checked.
    /// </summary>
    void CheckWinningOrLosingConditions()
    {
        if (simulation.IsGoalComplete)
        {
            StartCompleteLevel();
        }
        else if (simulation.NoPossibleMatches)
        {
            StartNoPossibleMatches();
        }
        else if (session.MovesLeft <= 0)
        {
            StartOutOfMoves();
        }
    }

    /// <summary>
    /// Unbinding before the fiber starts stops further taps and score handling during the
    /// celebration.
    /// </summary>
    void StartCompleteLevel()
    {
        session.SetState(LevelSession.SessionState.GoalReached);
        UnbindEvents();

        FiberCtrl.Pool.Run(CompleteLevel(), false);
    }

    IEnumerator CompleteLevel()
    {
        // Short pause, then jingle plus pieces animation and UI bottom slide in parallel.
        yield return FiberHelper.Wait(0.3f);

        levelCompleteJingle.Play();
        yield return FiberHelper.RunParallel(
                RotatePieces(),
                ui.AnimateBottomOut(AnimationCurve.EaseInOut(0, 0, 0.4f, 1f))
        );

        // Show level complete view
        UIViewManager.UIViewStateGeneric<BlastLogoView> viewState = UIViewManager.Instance.ShowView<BlastLogoView>();
        yield return viewState.WaitForClose();

        // Aftermath converts the remaining moves into pieces before the final state is set.
        if (!parameters.DisableAftermath)
        {
            yield return AfterMath();
        }

        // Set only after the aftermath, so aftermath points are added while the state is still
        // GoalReached.
        session.SetState(LevelSession.SessionState.Completed);

        // Move away the top of the UI and show the results screen
        yield return FiberHelper.RunParallel(
            ui.AnimateTopOut(AnimationCurve.EaseInOut(0, 0, 0.4f, 1f), true),
            AudioManager.Instance.FadeMusicDown()
        );

        AudioManager.Instance.SetMusic(null, true);

        // This can be stubbed out for testing the disappearance of the UI
        if (parameters.ShowLevelResult)
        {
            // The callback activates the end-game piggy bank collector only for a Completed or
            // Failed state.
            yield return result.Logic(session, state =>
            {
                if (state == LevelSession.SessionState.Completed ||
                    state == LevelSession.SessionState.Failed)
                {
                    TriggerPiggyBankEnd();
                }
            });
        }

        InvokePlayEnded();
    }

    /// <summary>
    /// Pairs a piece's Unity transform, which gets scaled, with its Transform2d, whose Offset makes
    /// it jump.
    /// </summary>
    class AftermathEntity
    {
        public Transform transform;
        public Transform2d transform2D;
    }

    /// <summary>
    /// Picks every entity with a render transform, a CellElement that has a cell, a Transform2d and
    /// cell layer 0, then starts each piece's jump and scale-in with a growing delay and waits for
    /// all of them.
    /// </summary>
    IEnumerator RotatePieces()
    {
        List<AftermathEntity> aftermathEntities = new List<AftermathEntity>();

        for (int i = 0; i < simulation.World.Entities.Count; i++)
        {
            Entity entity = simulation.World.Entities[i];
            Renderable renderable = entity.GetComponent<Renderable>();
            Transform2d transform2D = entity.GetComponent<Transform2d>();
            CellLayer cellLayer = entity.GetComponent<CellLayer>();
            if (renderable != null && renderable.Transform != null &&
                    entity.GetComponent<CellElement>() != null && entity.GetComponent<CellElement>().Cell != null &&
                    transform2D != null && cellLayer != null && cellLayer.Layer == 0)
            {
                aftermathEntities.Add(new AftermathEntity
                {
                    transform = renderable.Transform,
                    transform2D = transform2D
                });
            }
        }

        // Ascending by x + y, so the wave runs diagonally: (0,0) scores 0 and goes before (1,0)
        // and (0,1), which both score 1; List.Sort does not keep the order of ties.
        aftermathEntities.Sort((a, b) => (a.transform.localPosition.x + a.transform.localPosition.y).CompareTo(b.transform.localPosition.x + b.transform.localPosition.y ));

        IEnumerator[] enums = new IEnumerator[aftermathEntities.Count];
        for (int i = 0; i < aftermathEntities.Count; i++)
        {
            // Copied into a local per iteration so each jump lambda moves its own piece.
            var aftermathEntity = aftermathEntities[i];
            enums[i] = FiberHelper.RunSerial(
                        FiberHelper.Wait(i * aftermathDelayBetweenPieces),
                        FiberHelper.RunParallel(
                            //jump
                            FiberAnimation.Animate(0, aftermathPiecesJumpCurve, t =>
                            {
                                // The curve value t lifts the piece by up to 100 units on y, e.g.
                                // t = 0.5 gives an offset of 50.
                                aftermathEntity.transform2D.Offset = new Vector2(0, 100 * t);
                            }),

                            //scale
                            FiberAnimation.ScaleTransform(aftermathEntities[i].transform, Vector3.zero, Vector3.one, aftermathPiecesScaleCurve)
                        )
                    );
        }

        yield return FiberHelper.RunParallel(enums);
    }

    /// <summary>
    /// Resubscribes PointsScored, which UnbindEvents removed, so aftermath points still count; the
    /// OnExit removes it again when the fiber ends. Spawns one piece per remaining move, with a
    /// trail effect from the moves counter to each piece, and waits for the board to settle plus
    /// one second.
    /// </summary>
    IEnumerator AfterMath()
    {
        simulation.Scoring.PointsScored += PointsScored;
        yield return new Fiber.OnExit(() => { simulation.Scoring.PointsScored -= PointsScored; });

        simulation.SpawnAftermathPieces(session.MovesLeft, aftermathSpawnPieceDuration, 1f, (pos, delay) =>
        {
            // Pulls the trail start 10 units toward negative z from the moves counter; the end
            // point reuses that z.
            var movesPosInWorldSpace = ui.MovesLocation + Vector3.back * 10;
            var parameters = new AftermathMovesTrailEffect.Parameters()
            {
                Start = movesPosInWorldSpace,
                End = new Vector3(pos.x, pos.y, movesPosInWorldSpace.z),
                Delay = delay
            };

            EffectPool.Instance.SpawnEffect("AftermathMovesTrailEffect", pos, gameObject.layer, parameters);
        });

        ui.StartDepleteMovesAnimation(1f);

        // Gives up one frame first, so the IsRunning check below does not run in the same frame as
        // the spawn call.
        yield return null;

        while (true)
        {
            yield return null;
            if (!simulation.IsRunning)
            {
                break;
            }
        }

        yield return FiberHelper.Wait(1f);
    }

    /// <summary>
    /// With life-saver moves left, their consume animation runs instead of the out-of-moves flow;
    /// input stays unbound here either way.
    /// </summary>
    void StartOutOfMoves()
    {
        session.SetState(LevelSession.SessionState.NoMoreMoves);
        UnbindEvents();

        if (HotStreakLifeSaverUI.LifeSaverMoves > 0)
        {
            FiberCtrl.Pool.Run(HotStreakLifeSaverUI.AnimateConsumeLifeSaverMoves(), false);
        }
        else
        {
            FiberCtrl.Pool.Run(OutOfMoves(), false);
        }
    }

    IEnumerator OutOfMoves()
    {
        yield return UnfocusBoard();

        yield return FiberHelper.Wait(0.4f);

        // Show Out of Moves View
        UIViewManager.UIViewStateGeneric<OutOfMovesView> viewState = UIViewManager.Instance.ShowView<OutOfMovesView>(session);
        yield return viewState.WaitForClose();

        // Buying moves adds 5, goes back to Playing, restores the board and rebinds input; any
        // other result fails the level.
        if (viewState.ClosingResult == OutOfMovesView.OutOfMovesResult.AddMoves)
        {
            session.AddExtraMoves(5);
            session.SetState(LevelSession.SessionState.Playing);
            yield return FocusBoard();
            BindEvents();
        }
        else
        {
            FailLevel();
        }
    }

    void StartNoPossibleMatches()
    {
        session.SetState(LevelSession.SessionState.NoPossibleMoves);
        UnbindEvents();
        FiberCtrl.Pool.Run(NoPossibleMatches(), false);
    }

    IEnumerator NoPossibleMatches()
    {
        yield return UnfocusBoard();

        yield return FiberHelper.Wait(0.4f);

        // No continue offer exists for a board without matches; the level fails after the board
        // shrinks.
        FailLevel();
    }

    /// <summary>
    /// Goes straight to PlayEnded without the result screen.
    /// </summary>
    void FailLevel()
    {
        session.SetState(LevelSession.SessionState.Failed);
        InvokePlayEnded();
    }

    /// <summary>
    /// Shrinks the board to 0.9 of its scale while the UI animates out; FocusBoard undoes it by
    /// dividing by 0.9, e.g. 1.0 to 0.9 and back to 1.0.
    /// </summary>
    IEnumerator UnfocusBoard()
    {
        yield return FiberHelper.RunParallel(
            ui.AnimateOut(AnimationCurve.EaseInOut(0, 0, 0.4f, 1f)),
            FiberAnimation.ScaleTransform(BoardRoot.transform,
                BoardRoot.transform.localScale,
                BoardRoot.transform.localScale * 0.9f,
                AnimationCurve.EaseInOut(0, 0, 0.4f, 1f))
        );
    }

    /// <summary>
    /// The scale curve here lasts 1 curve unit against 0.4 for the UI, so the board grows back more
    /// slowly than it shrank.
    /// </summary>
    IEnumerator FocusBoard(bool scaleBoard = true)
    {
        if (scaleBoard)
        {
            yield return FiberHelper.RunParallel(
                ui.AnimateIn(AnimationCurve.EaseInOut(0, 0, 0.4f, 1f)),
                FiberAnimation.ScaleTransform(BoardRoot.transform,
                    BoardRoot.transform.localScale,
                    BoardRoot.transform.localScale / 0.9f,
                    AnimationCurve.EaseInOut(0, 0, 1f, 1f))
            );
        }
        else
        {
            yield return ui.AnimateIn(AnimationCurve.EaseInOut(0, 0, 0.4f, 1f));
        }

        // Shows goals again only on characters that still have goals left to collect.
        foreach (CollectGoalCharacter c in goalArea.Characters)
        {
            if (!c.AllCollectGoalsCompleted())
            {
                c.GoalsVisible = true;
            }
        }
    }

    /// <summary>
    /// Restores music and the UI without rescaling the board and then starts the level; it does not
    /// rebuild the board.
    /// </summary>
    public void RestartLevel()
    {
        AudioManager.Instance.SetMusic(SingletonAsset<SoundDatabase>.Instance.gameMusic, true);
        FiberCtrl.Pool.Run(RestartingLevel(), false);
    }

    IEnumerator RestartingLevel()
    {
        yield return FocusBoard(false);
        StartLevel();
    }

    void ObjectInstantiated(GameObject o)
    {
        // Passing false keeps the object's local values relative to the board, so moving BoardRoot
        // moves it.
        o.transform.SetParent(BoardRoot, false);
        o.SetLayerRecursively(gameObject.layer);
    }

    /// <summary>
    /// Points always reach the session; the drifting number effect is skipped for merges.
    /// </summary>
    void PointsScored(Point location, int points, bool fromMerge)
    {
        session.AddPoints(points);
        if (!fromMerge) ShowPointsEffect(location, points);
    }

    void SimulationOnCollectGoalCollected()
    {
        session.InvokeCollectGoalPiece();
    }

    void ShowPointsEffect(Point location, int points)
    {
        var pos = simulation.WorldPositionFromLocation(location);
        EffectPool.Instance.SpawnEffect("DriftingPoints", pos, gameObject.layer, points.ToString());
    }

    void Update()
    {
        if(parameters == null)
        {
            return;
        }

        if (parameters.SlaveMode)
            return;

        Step();
    }

    /// <summary>
    /// The simulation is stepped even while the intro runs; a true from intro.Step means it is
    /// still going, so UI and shuffler wait that frame. runUI false lets a caller advance without
    /// the UI, and isPaused is always false by the time ui.Step is reached.
    /// </summary>
    public void Step(bool runUI = true)
    {
        if (isPaused)
            return;

        if (simulation != null)
        {
            simulation.Step(UnityEngine.Time.deltaTime);
        }
        if (intro != null)
        {
            if (intro.Step())
            {
                return;
            }
        }

        if (runUI) {
            ui.Step(!isPaused);
        }

        if (visualShufflerAnimator != null)
        {
            visualShufflerAnimator.Step();
        }
    }

    /// <summary>
    /// Clears and reinitializes all systems.
    /// </summary>
    public void RebuildLevel(bool fromRetry = false, int levelSeed = -1)
    {
        session.Reset(levelSeed);
        level = session.Level.LevelAsset as Level;

        simulation.World.Clear();
        simulation.LoadLevel(level, session.Level.LevelDifficulty, session.LevelSeed, session.Level.LevelCollection is MainLevelDatabase ? userExperienceSettings.FindMaxMatchGroupSize(session.Level.HumanNumber) : 0);

        session.SetState(LevelSession.SessionState.Playing);

        ui.UpdateUI();

        if (fromRetry)
        {
            BoardRoot.transform.localScale = BoardRoot.transform.localScale / 0.9f;
            HandlePiggyBank();
        }
    }

    /// <summary>
    /// Unbinding before binding leaves exactly one set of handlers whatever state the view was in.
    /// </summary>
    public void StartLevel(bool fromLevelEditor = false, bool showObjectiveView = true)
    {
        ui.StartLevel(level);

        if(fromLevelEditor)
        {
            // simulate one step to setup the random seed
            simulation.Step(UnityEngine.Time.deltaTime);
            intro.ShowGoals();
        }

        UnbindEvents();
        BindEvents();

        if(showObjectiveView)
        {
            ui.StartObjectiveLogic();
        }
    }

    /// <summary>
    /// Opens the pause menu on return to the foreground unless already paused; OnPauseButtonClicked
    /// further ignores it while events are unbound.
    /// </summary>
    void OnApplicationWillEnterForeground()
    {
        if (!isPaused)
        {
            OnPauseButtonClicked();
        }
    }

    void OnPauseButtonClicked()
    {
        if (!eventsBound || isPaused)
        {
            return;
        }

        FiberCtrl.Pool.Run(ShowSettingsViewCr(), false);
    }

    /// <summary>
    /// The OnExit makes Resume run however the fiber ends, both on the Resume early exit and after
    /// abandoning.
    /// </summary>
    IEnumerator ShowSettingsViewCr()
    {
        Pause();
        yield return new Fiber.OnExit(() => Resume());

        var vs = UIViewManager.Instance.ShowView<PauseMenuView>(session);
        yield return vs.WaitForClose();

        if (vs.ClosingResult == PauseMenuView.PauseMenuResult.Resume)
            yield break;

        // Any result other than Resume abandons the level, clears saved user-care items and ends
        // play.
        session.SetState(LevelSession.SessionState.Abandoned);

        UserCareManager.Instance.ClearSavedItems();
        InvokePlayEnded();
    }

    /// <summary>
    /// The piggy bank session is closed before PlayEnded listeners run.
    /// </summary>
    void InvokePlayEnded()
    {
        if (piggyBankGameSessionController != null)
        {
            piggyBankGameSessionController.GameSessionEnded();
        }
        if (PlayEnded != null)
        {
            PlayEnded();
        }
    }

    public event Action PlayEnded;

    public void DestroySimulation()
    {
        simulation.Destroy();
    }

    public LevelSimulation Simulation
    {
        get { return simulation; }
    }

    public LevelSession Session
    {
        get { return session; }
    }

    /// <summary>
    /// Removes tap input and the outcome check only; score and collect-goal handlers stay bound.
    /// </summary>
    public void EnableReplayMode()
    {
        InputArea.TouchDown -= OnInputClicked;
        simulation.IsRunningChanged -= IsRunningChanged;
    }

    void TriggerPiggyBankInGameBoosterUsed()
    {
        if (IsPiggyBankActive())
        {
            piggyBankCollectorBooster.GetInstance<PiggyBankCollector>().Activate();
        }
    }

    void TriggerPiggyBankEnd()
    {
        if (IsPiggyBankActive())
        {
            piggyBankCollectorEndGame.GetInstance<PiggyBankCollector>().Activate();
        }
    }

    bool IsPiggyBankActive()
    {
        return piggyBankStateController != null && piggyBankStateController.IsActive();
    }

    /// <summary>
    /// The spawner gets the "BonusDrop" id whenever the manager allows a spawn, which also resets
    /// its move count, and null otherwise. Every attack marks a move, and collecting a BonusDrop
    /// entity updates the manager and stats and plays an effect with the piece's color and
    /// position.
    /// </summary>
    void InitializeBonusDrops()
    {
        simulation.World.GetSystem<SpawnerSystem>().CustomSpawnFunction = () =>
        {
            bool spawn = BonusDropManager.Instance.CanSpawnItem;
            if (spawn) BonusDropManager.Instance.ResetMoves();
            return spawn ? "BonusDrop" : null;
        };
        // Added outside BindEvents, so move marking continues across unbinding.
        simulation.ClickResultedInAnAttack += location => BonusDropManager.Instance.MarkMove();
        simulation.World.GetSystem<CollectSlotCollectSystem>().EntityCollected += e =>
        {
            var identifiable = e.GetComponent<Identifiable>();
            if (identifiable != null && identifiable.Id == "BonusDrop")
            {
                BonusDropManager.Instance.CollectDrop();
                session.Stats.BonusDropsCollected++;
                var location = e.GetComponent<BoardPosition>().Position;
                var pos = simulation.World.GetSystem<CameraSystem>().LogicToWorld(location);
                // Sets a fixed z of -100 on the position handed to the effect, which itself spawns
                // at the origin.
                pos.z = -100;
                EffectPool.Instance.SpawnEffect("BonusDropCollectedEffect", Vector3.zero, gameObject.layer, e.GetComponent<Colorable>().Color, pos);
            }
        };
    }
}
