using System;
using System.Collections.Generic;

namespace VelviNia.Foundation
{
    /// <summary>
    /// The game's managers by type: registered at boot, fetched anywhere with Get.
    /// </summary>
    public static class ManagerRepository
    {
        private static readonly Dictionary<Type, object> managers = new Dictionary<Type, object>();

        /// <summary>
        /// Registers manager under T, replacing one registered before.
        /// </summary>
        public static void Register<T>(T manager)
        {
            managers[typeof(T)] = manager;
        }

        /// <summary>
        /// The manager registered under T; throws when there is none.
        /// </summary>
        public static T Get<T>()
        {
            return (T)managers[typeof(T)];
        }
    }
}
