// Stand-in for the TGS SDK (customer-service module): TGS.SDK.AICS.SDKAicsManager. It keeps the settings it is
// given; the help pages are a web view of the vendor's, which this stand-in only logs.
namespace TGS.SDK.AICS
{
    public class SDKAicsManager
    {
        public static SDKAicsManager Instance { get; } = new SDKAicsManager();

        /// <summary>
        /// Takes the settings; false when they lack the UDID.
        /// </summary>
        public bool UpdateConfig(AicsParamConfig config)
        {
            if (config == null || string.IsNullOrEmpty(config.Udid))
            {
                return false;
            }
            AicsParamConfig.Set(config);
            return true;
        }

        public void ShowAllFaqSections(string username)
        {
            UnityEngine.Debug.Log($"[TGS] AICS: help pages requested (user {username ?? "-"}, udid {AicsParamConfig.Current().Udid})");
        }
    }
}
