// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTaskScheduler: where Forget() and UniTaskVoid report exceptions nobody awaits.
using System;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskScheduler
    {
        // Handlers of exceptions that no awaiter observed; without one they are logged with Debug.LogException.
        public static event Action<Exception> UnobservedTaskException;

        // Whether an OperationCanceledException is reported too (by default it is not).
        public static bool PropagateOperationCanceledException = false;

        internal static void PublishUnobservedTaskException(Exception ex)
        {
            if (ex == null) return;
            if (!PropagateOperationCanceledException && ex is OperationCanceledException) return;
            var handler = UnobservedTaskException;
            if (handler != null)
            {
                handler(ex);
            }
            else
            {
                Debug.LogException(ex);
            }
        }
    }
}
