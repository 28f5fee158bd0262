namespace Framework
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Mathf.Approximately in extension form: whether two floats are equal within float precision.
        /// </summary>
        public static bool Approximately(this float a, float b)
        {
            return UnityEngine.Mathf.Approximately(a, b);
        }
    }
}
