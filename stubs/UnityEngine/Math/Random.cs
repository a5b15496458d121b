// Stand-in of the Unity engine's Random.
namespace UnityEngine
{
    /// <summary>The engine's shared random generator, backed by System.Random.</summary>
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>A number from 0 to 1, both included.</summary>
        public static float value { get { return (float)(generator.Next(0x1000001) / (double)0x1000000); } }

        /// <summary>An integer from min included to max excluded; min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        /// <summary>A number from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
