// Stand-in for the platform activity's life-cycle callbacks: onResumeEvent is raised when the app
// comes back to the foreground (the game's start hands it ApplicationWillEnterForeground).
// Handlers of objects that the engine has destroyed are dropped.
using System;

public static class ActivityManager
{
    public static event Action onResumeEvent;

    public static void Resume()
    {
        if (onResumeEvent == null)
        {
            return;
        }
        foreach (Action handler in onResumeEvent.GetInvocationList())
        {
            UnityEngine.Object owner = handler.Target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                onResumeEvent -= handler;
            }
            else
            {
                handler();
            }
        }
    }
}
