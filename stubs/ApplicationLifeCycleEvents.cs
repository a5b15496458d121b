// Stand-in for the platform's app life-cycle notifications (boot finished, app back in the
// foreground): the game's start and the host raise them.
using System;
using VelviNia.Foundation;

public class ApplicationLifeCycleEvents : IApplicationLifeCycleEvents
{
    public event Action ApplicationWillEnterForeground;

    public event Action BootCompleted;

    public void RaiseBootCompleted()
    {
        if (BootCompleted != null)
        {
            BootCompleted();
        }
    }

    public void RaiseApplicationWillEnterForeground()
    {
        if (ApplicationWillEnterForeground != null)
        {
            ApplicationWillEnterForeground();
        }
    }
}
