/*
 * Base widget for daily news entries with a share button. Callers use BindData(info, index), which
 * resets the share state, lets the subclass fill the widget and call SetContent, then records
 * cfgId for the share log. OnNewsAutoLoad hooks clicks on the BtnShare child, and a click logs the
 * share and posts index, content, args and bind time to chat. A token source that subclasses may
 * create is cancelled and disposed on rebind and on hide.
 */
using System.Collections.Generic;
using System.Threading;
using alteria;
using GameCommon;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI {

    public abstract class UINewsPrefab : UIWidget
    {
        private GameObject mShareBtn;
        private int mIndex;
        private List<string> mArgs = new List<string>();
        private string mContent;
        private long mTime;
        private int mCfgId;//为上报打点，记录具体是哪条活动
        protected UIPlayerAvatar mPlayerAvatar;
        protected UIAllianceSymbolUnit mSymbolUnit;
        protected CancellationTokenSource mCts;
        
        public abstract void BindData(DailyNewsInfo dailyNewsInfo);

        public void BindData(DailyNewsInfo dailyNewsInfo, int index)
        {
            // The reset must come first, because the subclass BindData calls SetContent and the
            // reset would otherwise wipe it.
            ResetInfo(index);
            BindData(dailyNewsInfo);
            mCfgId = dailyNewsInfo.cfgId;
        }

        private void CancelCts()
        {
            if (mCts == null)
                return;
            
            // The field is cleared to null after disposal, so later calls skip a source that can
            // no longer be cancelled.
            mCts.Cancel();
            mCts.Dispose();
            mCts = null;
        }
        
        protected override void OnHide()
        {
            base.OnHide();
            CancelCts();
        }

        public void OnNewsAutoLoad()
        {
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "BtnShare", OnBtnShareTrigger,out mShareBtn);
        }

        protected void SetContent(string content, List<string> args = null)
        {
            mContent = content;
            mArgs.Clear();
            if (args != null)
            {
                mArgs.AddRange(args);
            }
        }

        private void ResetInfo(int index)
        {
            mIndex = index;
            // The shared time is fixed when the entry is bound, not when it is clicked.
            mTime = GameTime.Time;
            mContent = "";
            mArgs.Clear();
            CancelCts();
        }

        private void OnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            // Nothing is shared until a subclass has set content.
            if (string.IsNullOrEmpty(mContent))
            {
                return;
            }

            GARBEZO.TgsHelper.Instance.TraceApplicationLog("share_dailynews", new Dictionary<string, string>
            {
                { "cfgId", mCfgId.ToString() }
            });
            UIHelper.ShareNewsInfoToChat(mIndex, mContent, mArgs, mTime);
        }
    }
}
