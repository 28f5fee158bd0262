using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// One WaitForSeconds per duration, shared by the coroutines that wait that long, so a wait
    /// allocates nothing after the first.
    /// </summary>
    public static class WaitForSecondsCache
    {
        private static readonly Dictionary<float, WaitForSeconds> sCache = new Dictionary<float, WaitForSeconds>();

        public static WaitForSeconds Wait(float seconds)
        {
            if (!sCache.TryGetValue(seconds, out var wait))
            {
                wait = new WaitForSeconds(seconds);
                sCache[seconds] = wait;
            }
            return wait;
        }
    }
}
