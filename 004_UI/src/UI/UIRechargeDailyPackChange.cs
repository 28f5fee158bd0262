/*
 * Shows one hero at a time from Data.HeroIDs and lets the player pick which one is stored as
 * GiftMeta.DailyPackSelectedHeroID. The arrows, the scroll list selection and taps on hero cards
 * each set mIndex and mSelectedHeroID together and then call ShowHeroInfo, which redraws the name,
 * portrait and spine and ends in ShowBtnInfo. The stored choice is read on every show and updated
 * from the DailyPackSelectedHeroIDChanged event. ShowBtnInfo compares the displayed hero with that
 * choice to show either the Use button or the Selected marker. Use sends the change request
 * through GiftMeta.
 */
using System;
using Cinemachine;
using DG.Tweening;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;
using Text = UnityEngine.UI.Text;
using UI;
using Utils;

namespace UI
{
    [Identifier(-2022153729)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargeDailyPackChange.prefab", "Window", UILabel.Popup)]
    public class UIRechargeDailyPackChange : UIBase<UIRechargeDailyPackChangeData>
    {
protected GameObject mGoUIBtnUse;
protected GameObject mGoUIHeroName;
protected GameObject mGoSelected;
protected FancySelectScrollView mSelectScrollView;
protected Utils.EffectDisplay mEffectDisplayHeroSpine;
protected GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
protected GARBEZO.UI.GARBEZOImage mGARBEZOImageHerorPortrait;
protected GameObject mBtnLeft;
protected GameObject mBtnRight;
protected GameObject mBtnHeroBtn;
protected GameObject mBtnUIBtnUse;
protected GameObject mBtnBtnClose;
private void OnAutoLoad()
{
this.mGoUIBtnUse = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Btn/UIBtnUse");
this.mGoUIHeroName = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/UIHeroName");
this.mGoSelected = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Btn/Selected");
this.mSelectScrollView = GameObjectExtensions.GetComponent<FancySelectScrollView>(base.GameObject, "Root/HeroList/SelectScrollView");
this.mEffectDisplayHeroSpine = GameObjectExtensions.GetComponent<Utils.EffectDisplay>(base.GameObject, "Root/Hero/HeroSpine");
this.mGARBEZOImageIcon = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(base.GameObject, "Root/HeroBtn/Icon");
this.mGARBEZOImageHerorPortrait = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(base.GameObject, "Root/Hero/HerorPortrait");
UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/Arrow/Left", this.OnBtnLeftTrigger, out this.mBtnLeft);
UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/Arrow/Right", this.OnBtnRightTrigger, out this.mBtnRight);
UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/HeroBtn", this.OnBtnHeroBtnTrigger, out this.mBtnHeroBtn);
UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/Btn/UIBtnUse", this.OnBtnUIBtnUseTrigger, out this.mBtnUIBtnUse);
UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/btn_close", this.OnBtnBtnCloseTrigger, out this.mBtnBtnClose);
}
        /// <summary>
        /// Hero config ID on display; each navigation handler sets it together with mIndex.
        /// </summary>
        private int mSelectedHeroID;
        private UIHeroName mUIHeroName;
        /// <summary>
        /// Position of the displayed hero within Data.HeroIDs; the arrows wrap it around both ends
        /// of the list.
        /// </summary>
        private int mIndex;
        /// <summary>
        /// Hero currently chosen in the player's gift data; ShowBtnInfo compares it with the
        /// displayed hero.
        /// </summary>
        private int mDailyPackSelectedHeroID;

        protected override void OnLoad()
        {
            // Widgets must be bound first, because UIHeroName and the scroll helper below receive
            // those fields.
            OnAutoLoad();
            mUIHeroName = new UIHeroName(mGoUIHeroName);
            // ProvideData fills each card and OnSelectUnit follows selection changes in the scroll
            // view.
            FancySelectScrollHelper.Create<UIHeroCardUnit>(mSelectScrollView,null,ProvideData,OnSelectUnit);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Read on every show, so a choice that changed while the window was closed is picked
            // up.
            mDailyPackSelectedHeroID = G.Player.GetMeta<GiftMeta>().DailyPackSelectedHeroID;
            mSelectedHeroID = Data.SelectedHeroID;
            mIndex = Data.HeroIDs.IndexOf(mSelectedHeroID);
            ShowHeroInfo();
            // Child count comes from the same list that mIndex indexes, so card positions match
            // list positions.
            mSelectScrollView.RefreshChildCount(Data.HeroIDs.Count);
            mSelectScrollView.Select(mIndex);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Keeps the Use/Selected state current if the chosen hero changes while the window is
            // open.
            EventMgr.I.RegisterEvent<int>(TEventType.DailyPackSelectedHeroIDChanged, OnDailyPackSelectedHeroIDChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Unregisters by owner, matching the this passed at registration.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnSelectUnit(int selectIndex)
        {
            mIndex = selectIndex;
            // Selection comes from the scroll view, so there is no Select call back into it here.
            mSelectedHeroID = Data.HeroIDs[mIndex];
            ShowHeroInfo();
        }

        private void ShowHeroInfo()
        {
            mUIHeroName.Show(mSelectedHeroID);
            UIHelper.SetHeroBasicInfo(mSelectedHeroID,null,false,mGARBEZOImageIcon,mGARBEZOImageHerorPortrait,
                null, false, null,mEffectDisplayHeroSpine);
            ShowBtnInfo();
        }
        private void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            mIndex--;
            // Wraps to the last hero. With 4 heroes, index 0 becomes -1 and then 3.
            if (mIndex < 0)
            {
                mIndex = Data.HeroIDs.Count - 1;
            }

            mSelectedHeroID = Data.HeroIDs[mIndex];
            ShowHeroInfo();
            // Arrow navigation does not go through the scroll view, so its selection is moved to
            // match.
            mSelectScrollView.Select(mIndex);
        }

        private void OnDailyPackSelectedHeroIDChanged(int dailyPackSelectedHeroID)
        {
            // Only the button state depends on this value, so the hero display is left as it is.
            mDailyPackSelectedHeroID = dailyPackSelectedHeroID;
            ShowBtnInfo();
        }

        private void ShowBtnInfo()
        {
            // For example, if 1002 is on display and 1002 is chosen, the Selected marker shows and
            // Use is hidden; any other displayed hero shows Use.
            var isSelected = mSelectedHeroID == mDailyPackSelectedHeroID;
            mGoUIBtnUse.SetActive(!isSelected);
            mGoSelected.SetActive(isSelected);
        }

        private void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            mIndex++;
            // Wraps to the first hero. With 4 heroes, index 3 becomes 4 and then 0.
            if (mIndex >= Data.HeroIDs.Count)
            {
                mIndex = 0;
            }

            mSelectedHeroID = Data.HeroIDs[mIndex];
            ShowHeroInfo();
            mSelectScrollView.Select(mIndex);
        }
        private void OnBtnHeroBtnTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowHeroPreview(mSelectedHeroID,0);
        }
        private void OnBtnUIBtnUseTrigger(GameObject go, PointerEventData data)
        {
            // The error code is checked at once. On success this handler does nothing more; the
            // buttons change only when the change event arrives.
            var errCode = G.Player.GetMeta<GiftMeta>().ReqChangeDailyPackHero(mSelectedHeroID);
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
                return;
            }
            
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void ProvideData(UIHeroCardUnit unit, int index)
        {
            // An out-of-range index leaves the card untouched.
            if (index >= Data.HeroIDs.Count || index < 0)
            {
                return;
            }
            unit.Refresh(Data.HeroIDs[index]);
            // Set on each fill, so a tap on any card goes to OnClickHeroCardUnit.
            unit.onClick = OnClickHeroCardUnit;
        }

        private void OnClickHeroCardUnit(UIHeroCardUnit unit)
        {
            // IndexOf returns -1 for a hero not in the list, and that case falls back to the first
            // hero.
            mIndex = Data.HeroIDs.IndexOf(unit.HeroCfgID);
            if (mIndex < 0)
            {
                mIndex = 0;
            }
            mSelectedHeroID = Data.HeroIDs[mIndex];
            ShowHeroInfo();
            mSelectScrollView.Select(mIndex);
        }
    }
}
