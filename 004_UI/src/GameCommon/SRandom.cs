namespace GameCommon
{
    /// <summary>
    /// A seeded random generator: the same seed gives the same sequence of draws.
    /// </summary>
    public sealed class SRandom
    {
        private readonly System.Random mRandom;

        private SRandom(int seed)
        {
            mRandom = new System.Random(seed);
        }

        public static SRandom New(int seed)
        {
            return new SRandom(seed);
        }

        /// <summary>
        /// An int from min up to, but not including, max; min greater than max throws.
        /// </summary>
        public int Next(int min, int max)
        {
            return mRandom.Next(min, max);
        }

        public int Range(int min, int max)
        {
            return Next(min, max);
        }

        /// <summary>
        /// A float from min up to max.
        /// </summary>
        public float Next(float min, float max)
        {
            return min + (max - min) * NextFloat();
        }

        public float Range(float min, float max)
        {
            return Next(min, max);
        }

        public float NextFloat()
        {
            return (float)mRandom.NextDouble();
        }

        public double NextDouble()
        {
            return mRandom.NextDouble();
        }
    }
}
