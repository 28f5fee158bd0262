/*
 * Lets the player shorten a hero skill's cooldown in one of two ways: by spending a chosen number
 * of item 57002, or, when the skill's info names a cooldown pack, by buying that pack. OnShown
 * parses the skill config ID from the window data, starts a repeating refresh and calls
 * RefreshView, which picks one of the two layouts. Storage, day and skill-trigger events call
 * RefreshView again. In the item layout the count widget reports changes through
 * OnItemCountChanged into mSelectingCount, and GetSpeedUpTime turns that count into the projected
 * time used by the speed-up text and the After slider. The repeating refresh redraws both sliders
 * and closes the window once the cooldown has ended; OnHidden stops it.
 */
using System;
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(436791188)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroSkillColdDown.prefab", "Window", UILabel.Window)]
    public class UIHeroSkillColdDown : UIBase<UIHeroSkillColdDownData>
    {
        /// <summary>
        /// Bound by OnAutoLoad from fixed prefab paths. CommonType holds the item layout and
        /// OtherType holds the pack layout, and RefreshView activates one of them and deactivates
        /// the other.
        /// </summary>
        protected GameObject mGoUseCount { get; set; }
        protected GameObject mGoOtherType { get; set; }
        protected GameObject mGoCommonType { get; set; }
        /// <summary>
        /// The Before slider shows progress at the current remaining time, and the After slider
        /// shows the progress the selected speed-up would give.
        /// </summary>
        protected Slider mSliderTimeAfter { get; set; }
        protected Slider mSliderTimeBefore { get; set; }
        protected GARBEZO.UI.GARBEZOText mTextTimeLeft { get; set; }
        protected GARBEZO.UI.GARBEZOText mTextDesc { get; set; }
        protected ItemUnitView mItemUnitView { get; set; }
        protected GARBEZO.UI.GARBEZOText mTextTimeSpeedUp { get; set; }
        protected Text mTextLeftBuyCount { get; set; }
        protected GameObject mBtnClose { get; set; }
        protected GameObject mBtnUse { get; set; }
        protected GameObject mBtnGet { get; set; }
        protected GameObject mBtnUseOther { get; set; }

        /// <summary>
        /// Finds every view reference by path under the window's GameObject and attaches the click
        /// handlers, keeping each button's GameObject from the out parameter. The paths have to
        /// match the prefab hierarchy.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUseCount = GameObject.FindByFullPath("Root/Animation/Content/CommonType/UseCount");
            mGoOtherType = GameObject.FindByFullPath("Root/Animation/Content/OtherType");
            mGoCommonType = GameObject.FindByFullPath("Root/Animation/Content/CommonType");
            mSliderTimeAfter = GameObject.GetComponent<Slider>("Root/Animation/TimeSliderAfter");
            mSliderTimeBefore = GameObject.GetComponent<Slider>("Root/Animation/TimeSliderBefore");
            mTextTimeLeft = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/TimeSliderBefore/TimeLeft");
            mTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Desc");
            mItemUnitView = GameObject.GetComponent<ItemUnitView>("Root/Animation/Content/CommonType/ItemIcon/UIItemTemplate");
            mTextTimeSpeedUp = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/CommonType/TimeSpeedUp");
            mTextLeftBuyCount = GameObject.GetComponent<Text>("Root/Animation/Content/OtherType/LeftUseTime/Text");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject.transform.gameObject, "Root/Animation/btn_close", OnBtnCloseTrigger, out var output2);
            mBtnClose = output2;
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject.transform.gameObject, "Root/Animation/Content/CommonType/BtnUse", OnBtnUseTrigger, out var output3);
            mBtnUse = output3;
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject.transform.gameObject, "Root/Animation/Content/CommonType/BtnGet", OnBtnGetTrigger, out var output4);
            mBtnGet = output4;
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject.transform.gameObject, "Root/Animation/Content/OtherType/BtnUse2", OnBtnUseOtherTrigger, out var output5);
            mBtnUseOther = output5;
        }
        
        
        #region Logic Function
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must come after OnAutoLoad, because mGoUseCount is only set there. The widget's
            // OnValueCheck is routed to OnItemCountChanged.
            mCommonUseCount = (UICommonUseCount)WidgetContainer.AddSingle<UICommonUseCount>(mGoUseCount);
            mCommonUseCount.OnValueCheck = OnItemCountChanged;
        }

        protected override void OnShown()
        {
            base.OnShown();
            (mSkillCfgID, mSkillLevel) = HeroUtils.ParseHeroSkillID(Data.skillID);
            mCommonUseCount.Show();
            // The 0 check stops a repeated show from adding a second timer. OnHidden deletes the
            // timer and resets the ID to 0, so the next show starts a new one.
            if (mRefreshTimerID == 0)
            {
                mRefreshTimerID = G.Timer.AddRepeatForeverTimer(0, 300, OnRepeatRefresh);
            }

            RefreshView();
        }

        protected override void OnHidden()
        {
            if (mRefreshTimerID > 0)
            {
                G.Timer.DelTimer(mRefreshTimerID);
                mRefreshTimerID = 0;
            }
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each handler is registered with this window as owner, so UnregisterEvent removes all
            // four with one call.
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<UseItemTargetType, long, long, int>(TEventType.OnUseItem, OnUseItem, this);
            EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
            EventMgr.I.RegisterEvent(TEventType.UpdateHeroSkillTriggerInfos, UpdateHeroSkillTriggerInfos, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #region Event Function

        private void OnStorageChanged(HashSet<int> itemIDs)
        {
            RefreshView();
        }

        /// <summary>
        /// Only uses aimed at this window's skill show the success tip. This handler does not
        /// refresh the view.
        /// </summary>
        private void OnUseItem(UseItemTargetType useType, long targetID, long itemID, int itemNum)
        {
            if (useType == UseItemTargetType.HeroSkill && targetID == mSkillCfgID)
            {
                UIHelper.PopTips("Text_Hero_Skill_ColdDown_Time_Success");
            }
        }

        private void OnDayUpdate()
        {
            RefreshView();
        }

        private void UpdateHeroSkillTriggerInfos()
        {
            RefreshView();
        }

        #endregion

        #region Refresh Function

        /// <summary>
        /// Returns the count unchanged. It recomputes the speed-up text only when the count differs
        /// from mSelectingCount, so repeated reports of the same value do nothing. The After slider
        /// picks up the new count on the next repeating refresh.
        /// </summary>
        private int OnItemCountChanged(int count)
        {
            if (mSelectingCount != count)
            {
                mSelectingCount = count;
                RefreshSpeedUpTimeInfo();
            }

            return count;
        }

        /// <summary>
        /// Compares the projected speed-up with the time left until the skill's cooldown end. When
        /// the selection would remove more time than remains, the overtime text is shown instead of
        /// the plain total, with the same formatted duration.
        /// </summary>
        private void RefreshSpeedUpTimeInfo()
        {
            var speedUpTime = GetSpeedUpTime();
            var endTime = Logic.G.Player.GetMeta<HeroMeta>().GetSkillCDEndTime(mSkillCfgID);
            var curTime = GameTime.Time;
            var skillLeftTime = endTime - curTime;
            if (speedUpTime > skillLeftTime)
            {
                mTextTimeSpeedUp.text = LocalizationMgr.Format("Text_Hero_Skill_ColdDown_Overtime", UIHelper.FormatTimeStr(speedUpTime));
            }
            else
            {
                mTextTimeSpeedUp.text = LocalizationMgr.Format("Text_Hero_Skill_ColdDown_Time_Total", UIHelper.FormatTimeStr(speedUpTime));
            }
        }

        /// <summary>
        /// A zero selection returns 0 without reading the item config. Otherwise the item's first
        /// use parameter is multiplied by GameTime.ONE_HOUR and by the count. For example,
        /// parameter 2 with 3 selected gives 6 × ONE_HOUR.
        /// </summary>
        private long GetSpeedUpTime()
        {
            if (mSelectingCount == 0)
            {
                return 0;
            }
            return CItem.I(57002).UseParameter[0] * GameTime.ONE_HOUR * mSelectingCount;
        }
  
        /// <summary>
        /// Closes the window when no end time is set (0 or below) or the end has passed. Otherwise
        /// both sliders show the elapsed fraction of SkillCD. For example, with SkillCD 1000 and
        /// 400 left, Before shows 0.6. A speed-up of 300 leaves 100, so After shows 0.9. The
        /// remaining time after the speed-up is floored at 0.
        /// </summary>
        private void OnRepeatRefresh(float dt)
        {
            var curTime = GameTime.Time;
            var endTime = Logic.G.Player.GetMeta<HeroMeta>().GetSkillCDEndTime(mSkillCfgID);
            if (endTime <= 0 || curTime >= endTime)
            {
                CloseSelf();
                return;
            }
            var skillLeftTime = endTime - curTime;
            var totalCD = CHeroSkill.I(Data.skillID)?.SkillCD ?? 0;
            var ratio = Math.Clamp(1 - ((float)skillLeftTime / totalCD), 0, 1);
            mSliderTimeBefore.value = ratio;
            mTextTimeLeft.text = UIHelper.GetFormatTime(skillLeftTime, true, true, true);
            //计算使用部分去冷却后
            var speedUpTime = GetSpeedUpTime();
            skillLeftTime = Math.Max(0, skillLeftTime - speedUpTime);
            ratio = Math.Clamp(1 - ((float)skillLeftTime / totalCD), 0, 1);
            mSliderTimeAfter.value = ratio;
        }

        /// <summary>
        /// A positive SkillColdDownPack selects the pack layout. A missing info entry or a pack
        /// value of 0 or below falls back to the item layout.
        /// </summary>
        private void RefreshView()
        {
            var skillInfo = CHeroSkillInfo.I(mSkillCfgID);
            if (skillInfo != null && skillInfo.SkillColdDownPack > 0)
            {
                ShowCdPack();
            }
            else
            {
                ShowNormal();
            }
        }

        /// <summary>
        /// Shows the item 57002 icon with the owned count, a description of the time one item
        /// removes, and a count selector preset to as many items as the remaining cooldown needs,
        /// capped by the number owned.
        /// </summary>
        private void ShowNormal()
        {
            mGoCommonType.SetActive(true);
            mGoOtherType.SetActive(false);
            var haveNum = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(57002);
            mItemUnitView.Refresh(57002, haveNum, -1);
            var itemCfg = CItem.I(57002);
            if (itemCfg != null)
            {
                // With no use parameters the description assumes 1. The value is then multiplied
                // by 3600 × 1000, so a parameter of 2 gives 7,200,000.
                var itemTime = 1;
                if (itemCfg.UseParameter.Count > 0)
                {
                    itemTime = itemCfg.UseParameter[0];
                }
                var skillKVTime = (long)itemTime * 3600 * 1000;
                mTextDesc.text = LocalizationMgr.Format("Text_Hero_Skill_ColdDown_Time", UIHelper.FormatTimeStr(skillKVTime));
            }

            var endTime = Logic.G.Player.GetMeta<HeroMeta>().GetSkillCDEndTime(mSkillCfgID);
            var curTime = GameTime.Time;
            var skillCdTime = endTime - curTime;
            // The needed count comes from the time left and the item ID. Both counts are cast to
            // int before they are compared.
            var needCount = HeroUtils.GetSkillCDLeftNeedItemCount(skillCdTime, 57002);
            // 保证一个能点击，这样方便通过技巧购买物品
            var maxCount = Math.Min((int)needCount, (int)haveNum);// 对齐的物品，最多需要消耗所有剩余次数
            var realMaxCount = Math.Max(1, maxCount);   // 避免没有对齐物品时的边界比较
            mCommonUseCount.SetMinMax(0, maxCount, 1, false);
            // For example, need 5 and own 3 gives a maximum of 3 and preselects 3. Need 2 and own
            // 4 preselects 2. Owning 0 or needing 0 gives a maximum of 0 and preselects 0, so the
            // use button then sends no request.
            mSelectingCount = maxCount < 1 ? 0 : Math.Clamp((int)needCount, 1, realMaxCount);
            // RefreshSpeedUpTimeInfo is called explicitly here. If the widget reports the new
            // value back, OnItemCountChanged sees it equal to mSelectingCount and skips the
            // update.
            mCommonUseCount.Cur = mSelectingCount;
            RefreshSpeedUpTimeInfo();
        }

        private void ShowCdPack()
        {
            // Resetting the selection keeps GetSpeedUpTime at 0, so the After slider tracks the
            // Before slider while this layout is shown.
            mSelectingCount = 0;
            mGoCommonType.SetActive(false);
            mGoOtherType.SetActive(true);
            var skillInfo = CHeroSkillInfo.I(mSkillCfgID);
            if (skillInfo == null || skillInfo.SkillColdDownPack <= 0)
            {
                return;
            }
            // The remaining purchase count of the pack fills the OtherType label.
            var canBuyCount = Logic.G.Player.GetMeta<GiftMeta>().GetGiftLeftPurchaseNum(skillInfo.SkillColdDownPack);
            mTextLeftBuyCount.text = LocalizationMgr.Format("Text_Skill_ColdDown_New_Type_Left_Use", canBuyCount);
            mTextDesc.text = "Text_Skill_ColdDown_New_Type_Desc";
        }

        private void ShowObtain()
        {
            UIHelper.ShowItemObtain(57002);
        }
        #endregion

        #region UI Event Function
        /// <summary>
        /// If no item 57002 is owned and the skill info has no pack, the obtain view opens instead
        /// of a request being sent. Otherwise a zero selection does nothing, and a positive one
        /// requests using that many items on this skill. A failed request shows its error tip.
        /// </summary>
        private void OnBtnUseTrigger(GameObject go, PointerEventData data)
        {
            var haveItemNum = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(57002);
            if (haveItemNum <= 0)
            {
                var skillInfo = CHeroSkillInfo.I(mSkillCfgID);
                if (skillInfo != null && skillInfo.SkillColdDownPack <= 0)
                {
                    UIHelper.ShowItemObtain(57002);
                    return;
                }
            }
            if (mSelectingCount <= 0)
            {
                return;
            }
            var errCode = Logic.G.Player.GetMeta<StorageMeta>().ReqUseItem(UseItemTargetType.HeroSkill, mSkillCfgID, 57002, mSelectingCount);
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        /// <summary>
        /// Purchase callback. Only a Success code shows the tip and closes the window; any other
        /// code is ignored.
        /// </summary>
        private void OnItemBought(ErrorCode errCode, string message)
        {
            if (errCode != ErrorCode.Success)
            {
                return;
            }
            UIHelper.PopTips("Text_Skill_ColdDown_New_Buy_Success");
            CloseSelf();
        }
        
        /// <summary>
        /// Checks in order that the skill info names a pack, that the pack config exists and that
        /// purchases remain. It then asks for confirmation. The purchase request is sent only from
        /// the confirm button and carries mSkillCfgID in restoreCdHeroSkillID.
        /// </summary>
        private void OnBtnUseOtherTrigger(GameObject go, PointerEventData data)
        {
            var skillInfo = CHeroSkillInfo.I(mSkillCfgID);
            if (skillInfo == null || skillInfo.SkillColdDownPack <= 0)
            {
                return;
            }

            var giftCfg = CPack.I(skillInfo.SkillColdDownPack);
            if (giftCfg == null)
            {
                return;
            }

            var leftNum = Logic.G.Player.GetMeta<GiftMeta>().GetGiftLeftPurchaseNum(skillInfo.SkillColdDownPack);
            if (leftNum <= 0)
            {
                UIHelper.PopTips("Text_Skill_ColdDown_New_Buy_Not_Enough");
                return;
            }
            var msgBoxCancel = MsgBoxColorBtnParam.CreateCancel(null, ButtonColorEnum.Red);
            var buySkillGift = MsgBoxColorBtnParam.CreateSure(()=>{
                var extraInfo = new BuyGiftExtraInfo
                {
                    restoreCdHeroSkillID = mSkillCfgID
                };
                Logic.G.Player.GetMeta<GiftMeta>().ReqBuyGift(skillInfo.SkillColdDownPack, extraInfo, OnItemBought);
            }, ButtonColorEnum.Green);
            // The price string is built from the pack's UseGem, GemPrice and Price fields and
            // inserted into the dialog text.
            var price = UIHelper.GetGiftFormattedPriceByPrice(giftCfg.UseGem, giftCfg.GemPrice, giftCfg.Price);
            var content = LocalizationMgr.Format("Text_Skill_ColdDown_New_Type_Msgbox_Content", price);
            UIHelper.ShowMsgBoxOptions(
                "Text_Skill_ColdDown_New_Type_Msgbox_Title",
                content,
                msgBoxCancel,
                buySkillGift
            );
        }
        
        private void OnBtnGetTrigger(GameObject go, PointerEventData data)
        {
            ShowObtain();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion
        #region Member API
        private long mRefreshTimerID = 0;
        private UICommonUseCount mCommonUseCount = null;
        private int mSkillCfgID = 0;
        private int mSkillLevel = 0;
        private int mSelectingCount = 0;
        #endregion
        #endregion
    }
}
