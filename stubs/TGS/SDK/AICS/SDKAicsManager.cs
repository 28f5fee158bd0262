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

        public void ShowAllFaqSections(string username = null)
        {
            Show($"help pages requested (user {username ?? "-"})");
        }

        public void ShowFaqDetail(string detailId)
        {
            Show("help page " + detailId);
        }

        public void ShowFormPage(string formId)
        {
            Show("form " + formId);
        }

        public void OpenAICSWithIssue(string title, string errType, string errCode, string errMsg, string extraDataJson)
        {
            Show($"issue {errType} {errCode}: {title} {errMsg} {extraDataJson}");
        }

        public void OpenQuestionnairePage(string questionnaireId, string distributeId, string serverId)
        {
            Show($"questionnaire {questionnaireId}/{distributeId} (server {serverId})");
        }

        /// <summary>The pages are only logged here, so none is ever on screen.</summary>
        public bool IsAicsShowing()
        {
            return false;
        }

        /// <summary>listener(count) when the count of unread service messages changes; there are none here.</summary>
        public void SetUnreadMessageListener(System.Action<int> listener)
        {
            mUnreadMessageListener = listener;
        }

        /// <summary>callback(success, message): the network check reaches nothing but this machine.</summary>
        public void SilentNetDiagnose(System.Action<bool, string> callback)
        {
            var up = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
            callback?.Invoke(up, up ? "network available" : "no network");
        }

        public void ScreenProtectionSetUp(System.Action onSetUp)
        {
            mScreenProtected = true;
            onSetUp?.Invoke();
        }

        public void ScreenProtectionClear()
        {
            mScreenProtected = false;
        }

        System.Action<int> mUnreadMessageListener;
        bool mScreenProtected;

        static void Show(string what)
        {
            UnityEngine.Debug.Log($"[TGS] AICS: {what} (udid {AicsParamConfig.Current().Udid})");
        }
    }
}
