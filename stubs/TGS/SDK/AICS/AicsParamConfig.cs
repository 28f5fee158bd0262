// Stand-in for the TGS SDK (customer-service module): TGS.SDK.AICS.AicsParamConfig, the settings of the help pages.
namespace TGS.SDK.AICS
{
    public class AicsParamConfig
    {
        static AicsParamConfig sCurrent;

        public string Udid { get; set; }
        public string GameLanguage { get; set; }
        public string LogFilePath { get; set; }

        /// <summary>
        /// A copy of the settings in use, to change and pass to SDKAicsManager.UpdateConfig.
        /// </summary>
        public static AicsParamConfig Current()
        {
            return sCurrent == null
                ? new AicsParamConfig()
                : new AicsParamConfig { Udid = sCurrent.Udid, GameLanguage = sCurrent.GameLanguage, LogFilePath = sCurrent.LogFilePath };
        }

        internal static void Set(AicsParamConfig config)
        {
            sCurrent = config;
        }
    }
}
