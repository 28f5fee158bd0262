using System;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace GameBootInstall
{
    /// <summary>
    /// The boot's loading screen: the progress bar, the prompt line, the network status line and
    /// a tip box with one or two buttons. Texts are localization keys or plain text. What the
    /// screen shows is written to the log as it changes.
    /// </summary>
    public class UILogo : MonoBehaviour
    {
        static readonly int sPhaseCount = Enum.GetValues(typeof(GameBootPhase)).Length;

        bool mActive = true;
        float mProgress;
        float mTargetProgress;
        float mProgressSpeed;
        bool mLoginBtnVisible = true;

        /// <summary>
        /// Called by the screen's switch-account button.
        /// </summary>
        public Action ShowSwitchAccount { get; set; }

        public bool ActiveSelf => mActive;
        public float Progress => mProgress;
        public string PromptText { get; private set; } = string.Empty;
        public string NetworkStatusText { get; private set; } = string.Empty;

        // The tip box, a child "Tip" with its "Text" and buttons "Btn1" and "Btn2" (each with a
        // "Text" label), made the first time a tip shows.
        GameObject mTip;
        Text mTipText;
        readonly Button[] mTipButtons = new Button[2];

        public void SetActive(bool active)
        {
            mActive = active;
            D.I?.InfoFormat("[UILogo] {0}", active ? "shown" : "hidden");
        }

        public void SetPromptText(string text)
        {
            PromptText = LocalizationMgr.Get(text) ?? string.Empty;
            D.I?.InfoFormat("[UILogo] prompt: {0}", PromptText);
        }

        /// <summary>
        /// Sets the bar to value out of total at once.
        /// </summary>
        public void SetProgress(float value, float total)
        {
            mProgress = mTargetProgress = total > 0f ? Mathf.Clamp01(value / total) : 0f;
        }

        /// <summary>
        /// Moves the bar at once to where the phase begins.
        /// </summary>
        public void SetProgressPhase(GameBootPhase phase)
        {
            mProgress = mTargetProgress = (float)phase / sPhaseCount;
            D.I?.InfoFormat("[UILogo] phase {0}, progress {1:P0}", phase, mProgress);
        }

        /// <summary>
        /// Moves the bar, over duration seconds, to the point t (0 to 1) within the phase.
        /// </summary>
        public void LerpProgressToPhase(GameBootPhase phase, float t, float duration = 0f)
        {
            mTargetProgress = ((float)phase + Mathf.Clamp01(t)) / sPhaseCount;
            if (duration <= 0f)
            {
                mProgress = mTargetProgress;
            }
            mProgressSpeed = duration > 0f ? Mathf.Abs(mTargetProgress - mProgress) / duration : 0f;
        }

        void Update()
        {
            if (mProgress != mTargetProgress)
            {
                mProgress = Mathf.MoveTowards(mProgress, mTargetProgress, mProgressSpeed * Time.unscaledDeltaTime);
            }
        }

        /// <summary>
        /// Shows the tip box; a button press closes it, then calls the button's action.
        /// </summary>
        public void ShowTip(string text, string btnText, Action onClick, string btn2Text = null, Action onClick2 = null)
        {
            if (mTip == null)
            {
                mTip = NewChild(transform, "Tip");
                mTipText = NewChild(mTip.transform, "Text").AddComponent<Text>();
                for (int i = 0; i < mTipButtons.Length; i++)
                {
                    mTipButtons[i] = NewChild(mTip.transform, "Btn" + (i + 1)).AddComponent<Button>();
                    NewChild(mTipButtons[i].transform, "Text").AddComponent<Text>();
                }
            }
            mTipText.text = LocalizationMgr.Get(text);
            var labels = SetTipButton(0, btnText, onClick);
            if (btn2Text != null)
            {
                labels += "] [" + SetTipButton(1, btn2Text, onClick2);
            }
            mTipButtons[1].gameObject.SetActive(btn2Text != null);
            mTip.SetActive(true);
            D.I?.InfoFormat("[UILogo] tip: {0} [{1}]", mTipText.text, labels);
        }

        static GameObject NewChild(Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        string SetTipButton(int index, string text, Action onClick)
        {
            var label = mTipButtons[index].GetComponentInChildren<Text>(true);
            label.text = LocalizationMgr.Get(text);
            mTipButtons[index].onClick.RemoveAllListeners();
            mTipButtons[index].onClick.AddListener(() =>
            {
                D.I?.InfoFormat("[UILogo] tip button pressed: {0}", label.text);
                mTip.SetActive(false);
                onClick?.Invoke();
            });
            return label.text;
        }

        /// <summary>
        /// Whether the network is reachable; shows the not-reachable status while it is not.
        /// </summary>
        public bool CheckNetworkStatus()
        {
            var reachable = Application.internetReachability != NetworkReachability.NotReachable;
            if (!reachable)
            {
                ShowNetworkNotReachableMsg();
            }
            else if (NetworkStatusText.Length > 0)
            {
                HideNetworkFailedMsg();
            }
            return reachable;
        }

        public void ShowNetworkNotReachableMsg()
        {
            ShowNetworkFailedMsg("Text_Network_Not_Reachable");
        }

        public void ShowNetworkFailedMsg(string text)
        {
            NetworkStatusText = LocalizationMgr.Get(text) ?? string.Empty;
            D.I?.WarnFormat("[UILogo] network: {0}", NetworkStatusText);
        }

        public void HideNetworkFailedMsg()
        {
            NetworkStatusText = string.Empty;
        }

        public void HideLoginBtn()
        {
            mLoginBtnVisible = false;
        }
    }
}
