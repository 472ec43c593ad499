// Stand-in for Unity's UnityEngine.Random (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Draws every value from one System.Random under a lock, so calls from any thread work, unlike
    /// Unity, which allows Random only on the main thread.
    /// </summary>
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Rng = new System.Random();

        private static double Next01()
        {
            lock (s_Lock) return s_Rng.NextDouble();
        }

        /// <summary>Float in [min, max] (both inclusive, as Unity).</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)Next01() * (maxInclusive - minInclusive);
        }

        /// <summary>Int in [min, max) ; min when equal; (max, min] when max &lt; min.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            lock (s_Lock)
            {
                if (maxExclusive > minInclusive) return (int)(minInclusive + (long)(s_Rng.NextDouble() * ((long)maxExclusive - minInclusive)));
                return (int)(minInclusive - (long)(s_Rng.NextDouble() * ((long)minInclusive - maxExclusive)));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = Next01() * 2 - 1, a = Next01() * Math.PI * 2, r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(Next01(), 1.0 / 3.0);
    }
}
