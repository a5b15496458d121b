/*
 * Starts an AB test refresh after boot completes and whenever the app is about to enter the
 * foreground, running the model's refresh coroutine on one fiber owned by this instance.
 */
namespace VelviNia.AbTesting.Models
{
    using Fibers;
    using Foundation;

    public class ModelRefresher
    {
        private readonly IAbTestModel abTestModel;
        private readonly Fiber refreshFiber = new Fiber();

        public ModelRefresher(IAbTestModel abTestModel, IApplicationLifeCycleEvents applicationLifeCycleEvents)
        {
            this.abTestModel = abTestModel;
            applicationLifeCycleEvents.ApplicationWillEnterForeground += DoAbTestRefresh;
            applicationLifeCycleEvents.BootCompleted += DoAbTestRefresh;
        }

        private void DoAbTestRefresh()
        {
            // A refresh that is still running is not restarted, so an event arriving during it,
            // such as entering the foreground while the boot refresh runs, is dropped rather than
            // queued.
            if (refreshFiber.IsTerminated)
            {
                refreshFiber.Start(abTestModel.RefreshAbTests());
            }
        }
    }
}
