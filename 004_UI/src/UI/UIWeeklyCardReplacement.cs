/*
 * Lists every unclaimed day of a bought weekly card and claims them all at once. OnShown computes
 * the missed dates from the pack's GiftInfo into mClaimDates, and the loop scroll builds one
 * SupplyItem row per date through ProvideData. The claim button sends one claim-all request, and
 * the window closes when a reward-received event arrives for its pack.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;

namespace UI
{
    [GameCommon.Identifier(1143298213)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIWeeklyCardReplacement.prefab", nameof(UILayer.Window), UILabel.Gray)]
    public partial class UIWeeklyCardReplacement: UIBase<UIWeeklyCardReplacementData>
    {
        protected UnityEngine.GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopScrollContent;
        
        protected UnityEngine.GameObject mBtnClose;
        protected UnityEngine.GameObject mBtnClaim;

        /// <summary>
        /// Holds dates at UTC midnight, one per missed day, in the same order as the rows.
        /// </summary>
        private List<DateTime> mClaimDates = new List<DateTime>();
        
        private void OnAutoLoad()
        {
            this.mGoItem = this.GameObject.FindByFullPath("Root/Content/LoopVertical/Viewport/Content/Item");
            this.mLoopScrollContent = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/LoopVertical");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/CloseBtn", this.OnBtnCloseTrigger, out this.mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/Btn/UIBtnCommon", this.OnBtnClaimTrigger, out this.mBtnClaim);
        }

        protected override void OnLoad()
        { 
            OnAutoLoad();
            LoopScrollFactory.Create<SupplyItem>(this.mLoopScrollContent, this.mGoItem, ProvideData, this.WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            GameEvent.EventMgr.I.RegisterEvent<long, int, int>(GameEvent.TEventType.ReceiveSpecialGiftReward, this.OnReceiveSpecialGiftReward, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnReceiveSpecialGiftReward(long giftID, int cfgID, int subCfgID)
        {
            // Closing on the event, rather than on the button, means the window stays open if the
            // claim request fails.
            if (cfgID == this.Data.PackCfgID)
            {
                this.CloseSelf();
            }
        }
        
        private void RefreshView()
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            alteria.GiftInfo giftItem = giftMeta.GetGiftInfoByID(this.Data.PackCfgID);
            long buyTime = giftItem.BuyTime;
            // When the buy time is not positive, the list and the scroll are left unchanged.
            if (buyTime <= 0)
            {
                return;
            }
            
            int passDay = giftItem.GetPassDay();
            int receivedDay = giftItem.AlreadyReceivedDay;
            DateTime dateTime = GameCommon.GameTime.GetUtcDateTime(buyTime);
            // The buy time is cut to UTC midnight so that adding whole days lands on day
            // boundaries.
            DateTime needClaimDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, DateTimeKind.Utc);
            mClaimDates.Clear();
            // Example: receivedDay 1 and passDay 4 add the buy day plus 1, 2 and 3 days, which
            // gives three rows. When passDay equals receivedDay, no rows are added.
            for (int i = receivedDay; i < passDay; i++)
            {
                mClaimDates.Add(needClaimDate.AddDays(i));
            }
            this.mLoopScrollContent.totalCount = mClaimDates.Count;
            this.mLoopScrollContent.RefreshCells();
        }

        private void ProvideData(SupplyItem model, int index)
        {
            model.BindData(mClaimDates[index], this.Data.PackCfgID);
        }
        
        private void OnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            this.CloseSelf();
        }
        
        private void OnBtnClaimTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            // A failed request pops error tips. On success, closing waits for the
            // ReceiveSpecialGiftReward event.
            var errorCode = giftMeta.ReqReceiveAllSpecialGiftReward(this.Data.PackCfgID);
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }
    }
}
