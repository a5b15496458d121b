// Stand-in for the platform activity's life-cycle callbacks: onResumeEvent is raised when the app
// comes back to the foreground (the game's start hands it ApplicationWillEnterForeground).
using System;

public static class ActivityManager
{
    public static event Action onResumeEvent;

    public static void Resume()
    {
        if (onResumeEvent != null)
        {
            onResumeEvent();
        }
    }
}
