using System;

namespace Game.Extensions
{
    public static class FloatEx
    {
        /// <summary>
        /// The value rounded to the given number of decimal places, halves to even.
        /// </summary>
        public static float Round(this float value, int decimals)
        {
            return MathF.Round(value, decimals);
        }
    }
}
