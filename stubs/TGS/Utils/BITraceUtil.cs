// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Utils.BITraceUtil, where the SDK hands its own analytics events to the game.
using System;
using System.Collections.Generic;

namespace TGS.Utils
{
    public static class BITraceUtil
    {
        static Action<string, Dictionary<string, string>> sDelegate;

        public static void SetBiTraceDelegate(Action<string, Dictionary<string, string>> trace)
        {
            sDelegate = trace;
        }

        internal static void Trace(string eventName, Dictionary<string, string> data)
        {
            sDelegate?.Invoke(eventName, data);
        }
    }
}
