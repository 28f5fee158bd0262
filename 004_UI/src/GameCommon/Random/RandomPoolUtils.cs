/*
 * Gives repeatable random numbers: each seed owns a pool of 1000 doubles from System.Random(seed),
 * built on first use and kept in a static cache. A (seed, index) pair therefore reads the same
 * slot every time. GetRandomSeed and GetRandomIndex pick those inputs through RandomUtils.
 */
using System.Collections.Generic;

namespace GameCommon.Random
{
    public static class RandomPoolUtils{
        private static readonly Dictionary<int, double[]> sRandomCache = new Dictionary<int,double[]>();

        private const int RANDOM_POOL_SIZE = 1000;

        private const int MAX_RANDOM_SEED = 5000;

        public static int GetRandomSeed()
        {
            return RandomUtils.Range(1, MAX_RANDOM_SEED + 1);
        }

        public static int GetRandomIndex()
        {
            return RandomUtils.Range(0, RANDOM_POOL_SIZE);
        }

        public static void GenRandomPool(int seed)
        {
            // An existing pool is never regenerated, so its values stay fixed for the life of the
            // process.
            if (sRandomCache.ContainsKey(seed))
            {
                return;
            }

            var r = new System.Random(seed);
            var randomPool = new double[RANDOM_POOL_SIZE];
            for (int i = 0; i < RANDOM_POOL_SIZE; i++)
            {
                randomPool[i] = r.NextDouble();
            }

            sRandomCache.Add(seed, randomPool);
        }

        public static bool HasSeed(int seed)
        {
            return sRandomCache.ContainsKey(seed);
        }

        public static double[] GetRandomPool(int seed)
        {
            if (!HasSeed(seed))
            {
                GenRandomPool(seed);
            }

            return sRandomCache[seed];
        }

        public static double GetRandomFloatByIndex(int seed, int idx)
        {
            if (!HasSeed(seed))
            {
                GenRandomPool(seed);
            }

            var randomPool = sRandomCache[seed];
            // Indices wrap modulo 1000, so 1234 reads slot 234. A negative index is not wrapped
            // and throws IndexOutOfRangeException.
            idx = (idx < RANDOM_POOL_SIZE) ? idx : idx % RANDOM_POOL_SIZE;
            return randomPool[idx];
        }

        public static double GetRandomFloatRangeByIndex(int seed, int idx, float minValue, float maxValue)
        {
            var randomFloat = GetRandomFloatByIndex(seed, idx);
            // Reversed bounds are swapped, so (5, 2) acts as (2, 5). Because the pool value lies
            // in [0, 1), results stay below the upper bound.
            if (minValue > maxValue)
            {
                var tmp = minValue;
                minValue = maxValue;
                maxValue = tmp;
            }
            return minValue + randomFloat * (maxValue - minValue);
        }

        public static int GetRandomIntRangeByIndex(int seed, int idx, int minValue, int maxValue)
        {
            if (minValue > maxValue)
            {
                var tmp = minValue;
                minValue = maxValue;
                maxValue = tmp;
            }
            var len = maxValue - minValue;
            if (len == 0)
            {
                return minValue;
            }

            // Truncation keeps results in min..max-1. For example, min 3, max 7 and pool value
            // 0.99 give 3 + (int)3.96 = 6, so max itself is never returned.
            var randomInt = (int)(GetRandomFloatByIndex(seed, idx) * len);
            return minValue + randomInt;
        }
    }
}
