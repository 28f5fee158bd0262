/*
 * Shows a popup for the player's common hero level: the current level, the troop capacity at this
 * level and at the next one, and the cost of the next level, with a level-up button and a return
 * button. OnLoad binds the nodes and pointer-down handlers. RefreshView rebuilds every shown value
 * from HeroMeta and the CHeroPublicLevel table in three cases: when the window is shown, when a
 * RefreshCommonLevelUp event arrives, and when resource 1008 changes. The level-up button only
 * sends a request; the screen changes when one of those events comes back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using EventTriggerType = GARBEZO.EventTriggerType;
using Localization = GARBEZO.Localization.LocalizationMgr;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroPublicLevelPop.prefab", "Window", UILabel.Window)]
    [Identifier(-1025472295)]
    public class UIHeroPublicLevelPop : UIBase
    {
        #region AUTO
        protected UnityEngine.GameObject mGoMaxLv = null;
        protected UnityEngine.GameObject mGoArrow = null;
        protected GARBEZO.UI.GARBEZOText mTextCommonLevel = null;
        protected GARBEZO.UI.GARBEZOText mTextFrom = null;
        protected GARBEZO.UI.GARBEZOText mTextTo = null;
        protected ItemUnitView mItemUnitViewCost = null;
        protected GameObject mBtnReturn = null;
        protected GameObject mBtnLevelUp = null;

        void OnAutoLoad()
        {
            mGoMaxLv = this.GameObject.FindByFullPath("Root/Animation/Btn/MaxLv");
            mGoArrow = this.GameObject.FindByFullPath("Root/Animation/Content/PowerPromotion/Arrow");
            mTextCommonLevel = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/Level/Txt");
            mTextFrom = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/PowerPromotion/LeftTxt");
            mTextTo = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/PowerPromotion/RightTxt");
            mItemUnitViewCost = this.GameObject.GetComponent<ItemUnitView>("Root/Animation/Btn/Cost");
            // Both handlers fire on PointerDown, not on a full click, so a press alone triggers
            // them. The out parameter receives the found button object, which RefreshView later
            // shows or hides.
            UIHelper.AddListener(EventTriggerType.PointerDown,this.GameObject, "Root/Animation/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerDown,this.GameObject, "Root/Animation/Btn/UIBtnLevelUp", OnBtnLevelUpTrigger, out mBtnLevelUp);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        #endregion

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.RefreshCommonLevelUp,OnRefreshCommonLevelUp, this);
            // ResChanged carries a resource ID, the new count and a reason string. OnResChanged
            // reads only the ID.
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes the registrations that were made with this window as the owner argument,
            // which covers both events registered above.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshCommonLevelUp()
        {
            RefreshView();
        }

        private void OnResChanged(int resID, long resCount, string reason)
        {
            // 1008 is the same resource ID that RefreshView passes to the cost view. The cost
            // display and level state are redrawn when that resource changes, and changes to any
            // other resource are ignored.
            if (resID == 1008)
            {
                RefreshView();
            }
        }

        private void RefreshView()
        {
            var heroMeta = Logic.G.Player.GetMeta<Logic.HeroMeta>();
            mTextCommonLevel.text = Localization.Format("Text_Title_Level", heroMeta.CommonLevel);
            
            // When the table lookup returns null, the value stays 0. The ?? "" keeps the text
            // non-null if the formatter returns null.
            long fromVal = 0;
            if (CHeroPublicLevel.I(heroMeta.CommonLevel) is var cFrom && cFrom != null)
            {
                fromVal = cFrom.TroopCapacity;
            }
            mTextFrom.text = UIHelper.ThreeDigitsCommaSeparated(fromVal) ?? "";
            
            long toVal = 0;
            // The next level's row supplies both the target capacity and the cost. At level 5, row
            // 6 gives TroopCapacity for mTextTo and NeedExp for the cost view. If row 6 does not
            // exist, the cost view keeps whatever it showed last.
            if (CHeroPublicLevel.I(heroMeta.CommonLevel + 1) is var cTo && cTo != null)
            {
                toVal = cTo.TroopCapacity;
                mItemUnitViewCost.Refresh(1008, cTo.NeedExp);
            }
            mTextTo.text = UIHelper.ThreeDigitsCommaSeparated(toVal) ?? "";

            // At MaxLevel or above, the MaxLv marker replaces the level-up button, and the arrow
            // and target text are hidden, so the 0 written into mTextTo above is never seen.
            bool bMaxLv = heroMeta.CommonLevel >= CHeroPublicLevel.Instance.MaxLevel;
            mGoMaxLv.SetActive(bMaxLv);
            mBtnLevelUp.gameObject.SetActive(!bMaxLv);
            mGoArrow.SetActive(!bMaxLv);
            mTextTo.gameObject.SetActive(!bMaxLv);
        }

        private void OnBtnLevelUpTrigger(GameObject go, PointerEventData data)
        {
            // Only an immediate failure is handled here, by showing a tip for the error code. On
            // success nothing is redrawn here, and the view waits for the refresh or resource
            // event.
            ErrorCode errorCode = Logic.G.Player.GetMeta<Logic.HeroMeta>().RequestCommonLevelUp();
            if (errorCode != ErrorCode.Success)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

    }
}
