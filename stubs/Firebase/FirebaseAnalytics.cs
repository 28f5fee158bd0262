// Stand-in for the Firebase SDK's Firebase.Analytics.FirebaseAnalytics. No analytics service is reached: events are written to the
// log, and the app instance id is one made for this run.
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventPurchase = "purchase";
        public const string ParameterValue = "value";
        public const string ParameterTransactionID = "transaction_id";
        public const string ParameterCurrency = "currency";
        public const string ParameterAffiliation = "affiliation";

        static readonly string sInstanceId = Guid.NewGuid().ToString("N");

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("[FirebaseAnalytics] " + name + " " +
                      string.Join(", ", parameters.Select(p => p.Name + "=" + p.Value)));
        }

        public static Task<string> GetAnalyticsInstanceIdAsync()
        {
            return Task.FromResult(sInstanceId);
        }
    }
}
