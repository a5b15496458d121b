using System;

namespace VelviNia.Foundation
{
    public interface IApplicationLifeCycleEvents
    {
        /// <summary>
        /// Raised when the app comes back to the foreground.
        /// </summary>
        event Action ApplicationWillEnterForeground;

        /// <summary>
        /// Raised once, when the game's start has finished.
        /// </summary>
        event Action BootCompleted;
    }
}
