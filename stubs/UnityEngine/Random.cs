// Stand-in for Unity's Random: int ranges exclude the max, float ranges include it.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max never comes back, while Unity's float Range can
            // return it.
            return min + (float)generator.NextDouble() * (max - min);
        }

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }
    }
}
