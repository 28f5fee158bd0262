using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;

namespace GameBootInstall
{
    /// <summary>
    /// The boot's loading screen: the progress bar, the prompt line, the network status line and
    /// a tip box with one or two buttons. Texts are localization keys or plain text. What the
    /// screen shows is written to the log as it changes.
    /// </summary>
    public class UILogo : MonoBehaviour
    {
        /// <summary>
        /// One button of the tip box.
        /// </summary>
        public readonly struct TipButton
        {
            public readonly string Text;
            public readonly Action OnClick;

            public TipButton(string text, Action onClick)
            {
                Text = text;
                OnClick = onClick;
            }
        }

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

        /// <summary>
        /// The tip box's text, empty while no tip shows.
        /// </summary>
        public string TipText { get; private set; } = string.Empty;
        public IReadOnlyList<TipButton> TipButtons => mTipButtons;
        readonly List<TipButton> mTipButtons = new();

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
            TipText = LocalizationMgr.Get(text) ?? string.Empty;
            mTipButtons.Clear();
            mTipButtons.Add(new TipButton(LocalizationMgr.Get(btnText), onClick));
            if (btn2Text != null)
            {
                mTipButtons.Add(new TipButton(LocalizationMgr.Get(btn2Text), onClick2));
            }
            D.I?.InfoFormat("[UILogo] tip: {0} [{1}]", TipText, string.Join("] [", mTipButtons.ConvertAll(b => b.Text)));
        }

        /// <summary>
        /// What pressing the tip box's button number index does.
        /// </summary>
        public void ClickTipButton(int index)
        {
            if (index < 0 || index >= mTipButtons.Count)
            {
                return;
            }
            var button = mTipButtons[index];
            D.I?.InfoFormat("[UILogo] tip button pressed: {0}", button.Text);
            TipText = string.Empty;
            mTipButtons.Clear();
            button.OnClick?.Invoke();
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
