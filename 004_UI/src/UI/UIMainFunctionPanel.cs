/*
 * Builds the main function menu window. It binds its child nodes, then wraps each function entry
 * under Root/List in a nested widget keyed by function type. Each entry is shown or hidden by its
 * unlock state, and clicks go through GoToFunction, which closes this window before navigating.
 * Entries are rechecked every time the window is shown and whenever a FunctionStateChange event
 * fires, so OnLoad must fill the dictionary those refreshes iterate before either happens. The
 * Quit, Setting, Discord and announcement buttons are wired directly to their own handlers, and
 * Setting and announcement also get red-point markers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameEvent;
using GARBEZO.UI;
using GameCommon;
using Red;
using GameCommon.Cfg;
using Const = GameCommon.Const;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/UIMainFunctionPanel.prefab", "Window", UILabel.UIMAIN)]
    [Identifier(-1433671063)]
    public class UIMainFunctionPanel : UIBase
    {

        protected GameObject mGoQuit;
        protected GameObject mGoItemShop;
        protected GameObject mGoRecharge;
        protected GameObject mGoRank;
        protected GameObject mGoLedger;
        protected GameObject mGoIdle;
        protected GameObject mGoActiveSkill;
        protected GameObject mGoWorldTrend;
        protected GameObject mGoBlackMarket;
        protected GameObject mGoLike;
        protected GameObject mGoArena;
        protected GameObject mGoSoldierEnhance;
        protected GameObject mGoTryOut;
        protected GameObject mGoRoute;

        protected GameObject mBtnQuit;
        protected GameObject mBtnSetting;
        protected GameObject mBtnDiscord;
        protected GameObject mBtnAnn;
        /// <summary>
        /// Binds the entry nodes by path and wires the four fixed buttons; OnLoad calls it first
        /// because AddFunctionButton reads these fields.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoQuit = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Quit");
            mGoItemShop = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/ItemShop");
            mGoRecharge = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/Recharge");
            mGoRank = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/Rank");
            mGoLedger = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/Ledger");
            mGoIdle = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/Idle");
            mGoActiveSkill = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/ActiveSkill");
            mGoWorldTrend = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/WorldTrend");
            mGoBlackMarket = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/BlackMarket");
            mGoLike = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/Like");
            mGoArena = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/Arena");
            mGoSoldierEnhance = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/SoldierEnhance");
            mGoTryOut = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/TryOut");
            mGoRoute = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/List/Route");

            // The Quit path is also looked up into mGoQuit above, so mGoQuit and mBtnQuit both
            // come from the same node path.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Quit", this.OnBtnQuitTrigger, out mBtnQuit);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/List/Setting", this.OnBtnSettingTrigger, out mBtnSetting);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/List/Discord", this.OnBtnDiscordTrigger, out mBtnDiscord);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/List/Ann", this.OnBtnAnnTrigger, out mBtnAnn);
        }

        /// <summary>
        /// Wraps one function entry: it reads the entry's red marker, label and icon children, ties
        /// the entry's visibility to the unlock state of its function type, and forwards clicks as
        /// that type to onClick.
        /// </summary>
        [UINodeDescribe(typeof(UIMainFunctionPanel), "Root/List/ItemShop")]
        class UIMainFunctionUnit : UIWidget
        {
            private GameObject mGoRed;
            public GameObject GoRed { get { return mGoRed; } }
            private GARBEZO.UI.GARBEZOText mGARBEZOTextText;
            public GARBEZO.UI.GARBEZOText GARBEZOTextText { get { return mGARBEZOTextText; } }
            private Image mImageIcon;
            public Image ImageIcon { get { return mImageIcon; } }

            public UIMainFunctionUnit()
            {

            }

            /// <summary>
            /// Used by AddFunctionButton with an entry node taken from the panel's own hierarchy.
            /// </summary>
            public UIMainFunctionUnit(GameObject go)
            {
                GameObject = go;
            }
            private void OnAutoLoad()
            {
                mGoRed = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Red");
                mGARBEZOTextText = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Text");
                mImageIcon = GARBEZO.GameObjectExtensions.GetComponent<Image>(mGo, "icon");

                // The click listener sits on the entry root itself rather than on a child path, so
                // a click anywhere on the entry counts.
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mGo, this.OnBtnFunctionTrigger, false);
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }

            /// <summary>
            /// Sets visibility before storing the type. A red point is added only when the unlock
            /// lookup for this type returns non-null and the type maps to a red-point kind other
            /// than None, so entries without both get no marker.
            /// </summary>
            public void Init(Const.FunctionType functionType)
            {
                mGo.SetActive(UIHelper.IsUnlock(functionType, false));
                this.mFunctionType = functionType;
                if (CFunctionUnlock.I((int)functionType) != null)
                {
                    RedPointType redType = RedPointConfig.FunctionToRedType(functionType);
                    if (redType != RedPointType.None)
                        mGo.AddRedPoint(redType, RedPointMode.Point, true);
                }
            }

            /// <summary>
            /// Reapplies visibility only; the red-point setup done in Init is not repeated.
            /// </summary>
            public void Refresh()
            {
                mGo.SetActive(UIHelper.IsUnlock(mFunctionType, false));
            }

            private void OnBtnFunctionTrigger(GameObject go, PointerEventData data)
            {
                // Null-conditional, so a click before onClick is assigned does nothing.
                onClick?.Invoke(mFunctionType);
            }

            /// <summary>
            /// Set by Init; Refresh and the click handler both read it, so Init has to run before
            /// either is used.
            /// </summary>
            public Const.FunctionType mFunctionType { get; private set; }
            public Action<Const.FunctionType> onClick { get; set; }
        }

        /// <summary>
        /// Binds the nodes first, then builds twelve units (each Add on the dictionary throws if a
        /// type repeats), then attaches red points to Setting and announcement.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            this.AddFunctionButton(mGoItemShop, Const.FunctionType.GemsShop);
            this.AddFunctionButton(mGoSoldierEnhance, Const.FunctionType.SoldierEnhance);
            this.AddFunctionButton(mGoRank, Const.FunctionType.GloryRank);
            this.AddFunctionButton(mGoLedger, Const.FunctionType.Ledger);
            this.AddFunctionButton(mGoIdle, Const.FunctionType.Idle);
            this.AddFunctionButton(mGoActiveSkill, Const.FunctionType.ActiveSkill);
            this.AddFunctionButton(mGoWorldTrend, Const.FunctionType.WorldTrend);
            this.AddFunctionButton(mGoLike, Const.FunctionType.Like);
            this.AddFunctionButton(mGoBlackMarket, Const.FunctionType.BlackMarket);
            this.AddFunctionButton(mGoTryOut, Const.FunctionType.TryOutHero);
            this.AddFunctionButton(mGoArena, Const.FunctionType.Arena);
            this.AddFunctionButton(mGoRoute, Const.FunctionType.Route);
            mBtnSetting.AddRedPoint(RedPointType.Setting, RedPointMode.Point, true);
            mBtnAnn.AddRedPoint(RedPointType.Announcement, RedPointMode.Point, true);
        }

        /// <summary>
        /// Rechecks every entry on each show so visibility matches the unlock state at display
        /// time.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            RefreshFunctionBtn();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Any function state change, whatever its arguments, triggers a full refresh of all
            // entries.
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, this.OnFunctionStateChange, this);
        }

        /// <summary>
        /// Both arguments are ignored; every entry is rechecked instead of only the changed one.
        /// </summary>
        private void OnFunctionStateChange(int arg1, bool arg2)
        {
            RefreshFunctionBtn();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Passes this panel as the owner, the same value given as the third argument in
            // RegisterEvent.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {

        }

        /// <summary>
        /// Filled only in OnLoad through AddFunctionButton and compared with a custom comparer;
        /// RefreshFunctionBtn walks every value.
        /// </summary>
        private Dictionary<Const.FunctionType, UIMainFunctionUnit> mFunctionUnits = new Dictionary<Const.FunctionType, UIMainFunctionUnit>(Logic.FunctionTypeComparer.Instance);
        private void AddFunctionButton(GameObject root, Const.FunctionType functionType)
        {
            var unit = new UIMainFunctionUnit(root);
            unit.Init(functionType);
            unit.onClick = GoToFunction;
            mFunctionUnits.Add(functionType, unit);
        }

        private void RefreshFunctionBtn()
        {
            foreach (var item in mFunctionUnits)
            {
                item.Value.Refresh();
            }
        }

        private void OnBtnQuitTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();

        }

        private void OnBtnSettingTrigger(GameObject arg0, PointerEventData arg1)
        {
            this.ShowSub<UISettingMain>(null, true, false);
        }

        private void OnBtnDiscordTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Opens the address held in the constant config with the platform's URL handler.
            Application.OpenURL(CConstCfg.Instance.HttpDiscord);
        }

        private void OnBtnAnnTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIBulletinBoard>();
        }

        /// <summary>
        /// Closes this menu first, then hands navigation to UIHelper with the chosen type.
        /// </summary>
        private void GoToFunction(Const.FunctionType functionType)
        {
            this.CloseSelf();
            UIHelper.GoToFunction(functionType, true);
        }
    }
}
