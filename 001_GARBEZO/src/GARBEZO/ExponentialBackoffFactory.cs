using System;

namespace GARBEZO
{
    /// <summary>
    /// Retry waits that double from the first interval up to the longest one; after maxDoublings
    /// they stay at the longest.
    /// </summary>
    public class ExponentialBackoffFactory
    {
        readonly float mFirst;
        readonly float mLongest;
        readonly int mMaxDoublings;
        int mCount;
        float mTotal;

        public ExponentialBackoffFactory(float first, float longest, int maxDoublings)
        {
            mFirst = first;
            mLongest = longest;
            mMaxDoublings = maxDoublings;
        }

        /// <summary>
        /// The next wait in seconds.
        /// </summary>
        public float Interval()
        {
            var interval = Math.Min(mFirst * (float)Math.Pow(2, Math.Min(mCount, mMaxDoublings)), mLongest);
            mCount++;
            mTotal += interval;
            return interval;
        }

        /// <summary>
        /// The next wait, or 0 once the waits would add up to more than maxTotalSeconds.
        /// </summary>
        public float Interval(int maxTotalSeconds)
        {
            var interval = Math.Min(mFirst * (float)Math.Pow(2, Math.Min(mCount, mMaxDoublings)), mLongest);
            if (mTotal + interval > maxTotalSeconds)
            {
                return 0f;
            }
            return Interval();
        }
    }
}
