using System.Reflection;

namespace VelviNia.RuntimeTools
{
    /// <summary>
    /// Class providing general purpose methods related to System.Reflection.Assembly.
    /// </summary>
    internal static class AssemblyUtilities
    {
        /// <summary>
        /// Returns the assembly that holds this class, which is the assembly
        /// the game's scripts are built into.
        /// </summary>
        public static Assembly GetPlayAssembly() { return typeof(AssemblyUtilities).Assembly; }
    }
}
