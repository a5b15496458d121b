using CookieCatsBlast.AbTest;
using UnityEngine;
using VelviNia.AbTesting.Analytics;
using VelviNia.AbTesting.Cloud;
using VelviNia.AbTesting.Models;
using VelviNia.AbTesting.Persistence;
using VelviNia.AbTesting.Utilities;
using VelviNia.Foundation;

/// <summary>
/// The game's start: creates the services and the A/B-testing module, registers them in
/// ManagerRepository, then raises BootCompleted (the first A/B refresh, then the game view on the
/// first level).
/// </summary>
public class Boot : MonoBehaviour
{
    private void Awake()
    {
        var analytics = new AnalyticsCollector();
        var cloud = new CloudClient();
        var lifeCycle = new ApplicationLifeCycleEvents();
        ManagerRepository.Register(analytics);
        ManagerRepository.Register(cloud);
        ManagerRepository.Register(lifeCycle);
        ManagerRepository.Register(new Synetro.ConfigurationManager());
        ManagerRepository.Register(new InAppPurchaseManager());
        ManagerRepository.Register(new VelviNia.PuzzleGame.HotStreak.HotStreakManager());
        ManagerRepository.Register(new VelviNia.PuzzleGame.PiggyBank.PiggyBankSystem());

        var registry = new AbTestListenerRegistry();
        var state = new PersistableStateHandler();
        var changeUtility = new ChangeUtility();
        var reporter = new AnalyticsReporter(analytics, new AnalyticsEventFactory());
        var requests = new RequestFactory(cloud, new TargetingParameterFactory(), state, registry);
        var model = new AbTestModel(state, requests, changeUtility, reporter, registry);
        // Before the first refresh, which drops stored tests that no listener takes.
        ManagerRepository.Register(StoreBundlesSystemBuilder.Build(model, analytics));

        new CloudMetaDataListener(cloud, reporter, changeUtility, state, new CloudResponseAbServerTestDeserializer());
        new ActiveServerAbTestRequestMetaDataProvider(cloud, state);
        new ActiveAnyAbTestRequestMetaDataProvider(cloud, state);
        new ModelRefresher(model, lifeCycle);

        lifeCycle.ApplicationWillEnterForeground += ActivityManager.Resume;
        lifeCycle.BootCompleted += () => PlayLevel(Resources.Load<VelviNia.PuzzleGame.MainLevels.MainLevelDatabase>("Levels/MainLevelDatabase").GetLevel(0));

        lifeCycle.RaiseBootCompleted();
    }

    /// <summary>
    /// Opens the game view on the level with a new session, as a normal play (results shown,
    /// aftermath on), and closes it with the session's state when the play ends.
    /// </summary>
    public static void PlayLevel(LevelProxy level)
    {
        var session = new LevelSession(level);
        var parameters = new GameView.GameViewParameters { Session = session, ShowLevelResult = true };
        GameView view = UIViewManager.Instance.ShowView<GameView>(parameters).View;
        view.PlayEnded += () => view.Close(session.State);
    }
}
