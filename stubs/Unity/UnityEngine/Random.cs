// Stand-in for Unity's Random: a seedable generator (System.Random).
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Fixed seed 0, unlike Unity's varying startup seed.
        /// </summary>
        private static System.Random _rng = new System.Random(0);

        public static void InitState(int seed) => _rng = new System.Random(seed);

        public static float value => (float)_rng.NextDouble();

        public static int Range(int min, int max) => max > min ? _rng.Next(min, max) : min;

        public static float Range(float min, float max) => min + (float)_rng.NextDouble() * (max - min);
    }
}
