// Stand-in for the Unity engine: Random
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random random = new System.Random();

        public static float value
        {
            // Never 1 here, though Unity's value can be 1.
            get { return (float)random.NextDouble(); }
        }

        // max is excluded.
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)random.NextDouble();
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    float m = v.magnitude;
                    if (m > 1e-3f && m <= 1f)
                    {
                        return v / m;
                    }
                }
            }
        }
    }
}
