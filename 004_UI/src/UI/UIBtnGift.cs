/*
 * Shows a button for an activity's chain pack and opens that pack on press. ShowGift stores the
 * activity ID and calls Refresh. Refresh hides the button and attaches a red point for that ID. It
 * shows the button again only when the activity config has a chain pack, the gift info exists and
 * has not ended, and not every chain gift is bought. Any pack-gift refresh event re-runs the same
 * check.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class UIBtnGift : UIWidget
    {
        private long mActivityID;
        
        public UIBtnGift()
        {
        }

        public UIBtnGift(GameObject go)
        {
            GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void RegisterEvent()
        {
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnClickTrigger);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        protected override void UnregisterEvent()
        {
            UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerDown, mGo);
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The pack ID is ignored; every event re-evaluates the stored activity.
        /// </summary>
        private void OnRefreshPackGiftUI(long packID)
        {
            Refresh();
        }

        public void ShowGift(long activityID)
        {
            if (!IsActive)
            {
                Show();
            }
            mActivityID = activityID;
            Refresh();
        }
        
        private void Refresh()
        {
            // Hidden first, so each early return below leaves the button hidden.
            mGo.SetActive(false);
            RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.ChainPack, mActivityID, redPointMode: Red.RedPointMode.Point);
            var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            var cfg = GameCommon.Cfg.CActvOnline.I(activityMeta.GetActivityCfgID(mActivityID));
            if (cfg == null)
            {
                return;
            }
            if (cfg.ChainPackID == 0)
            {
                return;
            }
            var giftInfo = Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftInfoByID(mActivityID);
            // An endTime earlier than the current game time counts as ended; an endTime equal to
            // it still shows.
            if (giftInfo == null || giftInfo.endTime < GameCommon.GameTime.Time)
            {
                return;
            }
            bool isBought = activityMeta.CheckBuyAllChainGift(mActivityID);
            mGo.SetActive(!isBought);
        }
        
        private void OnClickTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.OpenChainPack(mActivityID);
        }
    }
}
