/*
 * Shows a daily free-reward button for one activity and claims the reward on click. Show(long)
 * stores the id and hides the widget when the id is zero or negative. RefreshUI then hides it
 * again when the activity data or its online config is missing or has no daily reward; otherwise
 * it sets the effect and title by whether the reward was taken. A refresh event re-runs RefreshUI,
 * and the click listener and event subscription are added in RegisterEvent and removed in
 * UnregisterEvent.
 */
using System.Numerics;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(uiPath= "Assets/Res/UI/Prefab/Activity/DailyGift.prefab")]
    public class DailyGift : UIWidget
    {
        /// <summary>
        /// Zero means unbound; clicks and refreshes check this id.
        /// </summary>
        private long mActivityID = 0; 
        private GameObject mGoItemFX21;
        private GARBEZOImage mGARBEZOImageImg;
        private GARBEZOText mGARBEZOTextDailyRewardTitle;
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnClickTrigger);

            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RefreshActivityDailyFreeReward, OnRefreshActivityDailyFreeReward,this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
            UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerClick, mGo);
        }

        public void Show(long activityId)
        {
            mActivityID = activityId;
            if (mActivityID <= 0)
            {
                Hide();
                return;
            }
            Show();
            RefreshUI();
        }
       

        private void OnRefreshActivityDailyFreeReward(long activityId)
        {
            // Events for another activity are ignored, and id 0 refreshes every instance. Example:
            // with mActivityID 7, events 7 and 0 refresh and event 8 is skipped.
            if (mActivityID != activityId && activityId != 0)
            {
                return;
            }
            RefreshUI();
        }

        private void RefreshUI()
        {
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityID);
            if (activityData == null)
            {
                Hide();
                return;
            }

            var cfg = GameCommon.Cfg.CActvOnline.I(activityData.cfgID);
            if (cfg == null || cfg.DailyReward == 0)
            {
                Hide();
                return;
            }
            var received = activityData.receivedDailyFreeReward;
            mGoItemFX21.SetActive(!received);
            // The title gets one of two key strings as they stand: the claimed one once received,
            // the reward one before that.
            mGARBEZOTextDailyRewardTitle.text = received ? "Text_Btn_claimed" : "Text_Actv_daily_reward";
        }

        private void OnClickTrigger(GameObject go,PointerEventData data)
        {
            if (mActivityID <= 0)
            {
                return;
            }
            // No received check is made here, so a click after claiming still sends the request;
            // any non-success code is shown as a tip.
            var ret = G.Player.GetMeta<ActivityMeta>().ReqReceiveActivityDailyFreeReward(mActivityID);
            if (ret != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }

        public DailyGift()
        {
        }

        public DailyGift(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoItemFX21 = mGo.FindByFullPath("Item_FX_21");
            mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>("Img");
            mGARBEZOTextDailyRewardTitle = mGo.GetComponent<GARBEZOText>("DailyRewardTitle");
        }
    }
}// namespace UI
