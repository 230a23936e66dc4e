// Stand-in for UnityEngine's Random (one seedable generator: InitState, value, Range, points in circle/sphere, rotation).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random(Environment.TickCount);

        public static void InitState(int seed)
        {
            // Seeding only replaces a System.Random here, so a given seed gives different numbers
            // than the same seed gives in Unity, whose generator is not System.Random.
            s_Rng = new System.Random(seed);
        }

        // 0..1, both ends included, as Unity's.
        public static float value { get { return s_Rng.Next(0, 0x1000001) / 16777216f; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return s_Rng.Next(minInclusive, maxExclusive);
            }
            if (minInclusive > maxExclusive)
            {
                return s_Rng.Next(maxExclusive + 1, minInclusive + 1);
            }
            return minInclusive;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(s_Rng.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = s_Rng.NextDouble() * 2.0 - 1.0;
                double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
                double r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(s_Rng.NextDouble(), 1.0 / 3.0); }
        }

        public static Quaternion rotation
        {
            get
            {
                double u1 = s_Rng.NextDouble(), u2 = s_Rng.NextDouble() * 2.0 * Math.PI, u3 = s_Rng.NextDouble() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
