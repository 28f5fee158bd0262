/*
 * Drives the main screen's bottom menu bar. OnLoad first binds child objects and click handlers by
 * path, then attaches red-point indicators, and then builds the button-type map exposed through
 * IUIMainButton.Buttons. The inventory fill slider is recomputed on show and whenever the storage
 * events fire. The union help bubble is toggled on show and on its own event. Most click handlers
 * check that a function is unlocked before opening a window or changing game state.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Const;
using Logic;
using Red;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// Attaches this part to UIMain at the node "content/MenuRoot", so every path below is resolved
    /// relative to that node.
    /// </summary>
    [UINodeDescribe(typeof(UIMain), "content/MenuRoot")]
    public class UIMainBottomMenu : UIPart, IUIMainButton
    {
        protected GameObject mGoHelpRoot;
        protected GameObject mGoTroopRed;
        protected GameObject mGoSliderRoot;
        protected Slider mSliderInventorySlider;
        protected Image mImageInventoryFill;
        protected GameObject mBtnRole;
        protected GameObject mBtnInventory;
        protected GameObject mBtnWorld;
        protected GameObject mBtnBackHome;
        protected GameObject mBtnAlliance;
        protected GameObject mBtnHelp;
        protected GameObject mBtnShip;
        protected GameObject mBtnMail;
        
        /// <summary>
        /// Fill-ratio threshold for the inventory image: 60 of 100 used gives 0.6, which takes the
        /// first display key; 80 of 100 gives 0.8, which takes the second.
        /// </summary>
        const float SLIDER_INTERVAL = 0.75f;

        void OnAutoLoad()
        {
            // HelpRoot is shown or hidden by OnShowUnionHelpBubbleTip according to the union's
            // help red-point flag.
            mGoHelpRoot = GameObject.FindByFullPath("Menu/Alliance/HelpRoot");
            mGoTroopRed = GameObject.FindByFullPath("Menu/World/TroopRed");
            mGoSliderRoot = GameObject.FindByFullPath("Menu/Inventory/SliderRoot");
            mSliderInventorySlider = GameObject.GetComponent<Slider>("Menu/Inventory/SliderRoot/InventorySlider");
            mImageInventoryFill = GameObject.GetComponent<Image>("Menu/Inventory/SliderRoot/InventorySlider/Fill Area/InventoryFill");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Menu/Role", OnBtnRoleTrigger, out mBtnRole);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Menu/Inventory", OnBtnInventoryTrigger, out mBtnInventory);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Menu/World", OnBtnWorldTrigger, out mBtnWorld);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Menu/BackHome", OnBtnBackHomeTrigger, out mBtnBackHome);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Menu/Alliance", OnBtnAllianceTrigger, out mBtnAlliance);
            // The help button sits inside HelpRoot, so it only receives clicks while
            // OnShowUnionHelpBubbleTip has HelpRoot active.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Menu/Alliance/HelpRoot/HelpBubble/HelpRoot", OnBtnHelpTrigger, out mBtnHelp);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Menu/Ship", OnBtnShipTrigger, out mBtnShip);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Menu/Mail", OnBtnMailTrigger, out mBtnMail);
        }

        /// <summary>
        /// Stays null until OnLoad fills it, so Buttons returns null before the part loads; the
        /// help button is not one of its entries.
        /// </summary>
        Dictionary<UIMainButtonType, GameObject> mButtons;
        IReadOnlyDictionary<UIMainButtonType, GameObject> IUIMainButton.Buttons => mButtons;

        protected override void OnLoad()
        {
            // Must run first: the red-point calls and the dictionary below read the button fields
            // it assigns.
            OnAutoLoad();
            RedPointComponentHelper.AddRedPoint(mBtnInventory, RedPointType.Warehouse, redPointMode: RedPointMode.Count);
            RedPointComponentHelper.AddRedPoint(mBtnWorld, RedPointType.WorldBtn, redPointMode: RedPointMode.Point);
            // The red point goes on the TroopRed child object rather than on the World button
            // itself.
            RedPointComponentHelper.AddRedPoint(mGoTroopRed, RedPointType.Troop, RedPointMode.Count, false);
            RedPointComponentHelper.AddRedPoint(mBtnRole, RedPointType.Character, redPointMode: RedPointMode.Point);
            RedPointComponentHelper.AddRedPoint(mBtnAlliance, RedPointType.Union, redPointMode: RedPointMode.Point);
            RedPointComponentHelper.AddRedPoint(mBtnShip, RedPointConfig.FunctionToRedType(FunctionType.Ship), redPointMode: RedPointMode.Point);
            RedPointComponentHelper.AddRedPoint(mBtnMail,RedPointConfig.FunctionToRedType(FunctionType.Mail), redPointMode: RedPointMode.Point);
            // Seven entries, keyed with UIMainButtonTypeEqualityComparer.Instance; the type Union
            // maps to the Alliance button.
            mButtons = new Dictionary<UIMainButtonType, GameObject>(UIMainButtonTypeEqualityComparer.Instance)
            {
                { UIMainButtonType.World, mBtnWorld },
                { UIMainButtonType.BackHome, mBtnBackHome },
                { UIMainButtonType.Role, mBtnRole },
                { UIMainButtonType.Inventory, mBtnInventory },
                { UIMainButtonType.Union, mBtnAlliance },
                { UIMainButtonType.Mail, mBtnMail },
                { UIMainButtonType.Ship, mBtnShip },
            };
        }

        protected override void OnShown()
        {
            RefreshInventorySlider();
            OnShowUnionHelpBubbleTip();
        }

        /// <summary>
        /// This part never re-enables these two buttons itself, so they stay inactive on the next
        /// show until other code activates one of them.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mBtnWorld.SetActive(false);
            mBtnBackHome.SetActive(false);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // All three registrations use this as owner, which lets the single
            // UnregisterEvent(this) call below remove them together.
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnShowUnionHelpBubbleTip, OnShowUnionHelpBubbleTip, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnStorageCapacityChanged, OnStorageCapacityChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        /// <summary>
        /// The set of changed item ids is ignored; the whole slider is recomputed from the current
        /// totals.
        /// </summary>
        void OnStorageChanged(HashSet<int> obj)
        {
            RefreshInventorySlider();
        }

        void OnStorageCapacityChanged()
        {
            RefreshInventorySlider();
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }

        private void OnShowUnionHelpBubbleTip()
        {
            // Without a player the handler returns and HelpRoot keeps whatever state it already
            // had.
            if (G.Player == null)
            {
                return;
            }
            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            mGoHelpRoot.SetActive(unionMeta.ShowUnionHelpRedPoint);
        }

        void OnBtnRoleTrigger(GameObject go, PointerEventData data)
        {
            // When the Character function is locked, the handler returns without opening anything.
            if (!G.Player.GetMeta<FunctionUnlockMeta>()
                .IsUnlock(FunctionType.Character, true))
            {
                return;
            }
            // The four hero-related red points are marked read before the role window opens.
            RedPointManager.Instance.Read(RedPointType.HeroUpgradeCharacter);
            RedPointManager.Instance.Read(RedPointType.HeroGiftCharacter);
            RedPointManager.Instance.Read(RedPointType.HeroUpgradeSkillCharacter);
            RedPointManager.Instance.Read(RedPointType.HeroGachaCharacter);
            WndMgr.Show<UIRole>();
        }
        
        void OnBtnInventoryTrigger(GameObject go, PointerEventData data)
        {
            if (!G.Player.GetMeta<FunctionUnlockMeta>()
                .IsUnlock(FunctionType.Warehouse, true))
            {
                return;
            }
            WndMgr.Show<UIWarehouse>();
        }

        void OnBtnWorldTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (!G.Player.GetMeta<FunctionUnlockMeta>()
                .IsUnlock(FunctionType.WorldMap, true))
            {
                return;
            }
            G.Player.GetMeta<SceneMeta>().TryEnterWorldMap();
        }

        void OnBtnBackHomeTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Unlike the other menu buttons, returning home has no unlock check.
            GameApp.I.GetModule<GameStateModule>().EnterHome(null);
        }

        void OnBtnAllianceTrigger(GameObject go, PointerEventData data)
        {
            if (!G.Player.GetMeta<FunctionUnlockMeta>()
                .IsUnlock(FunctionType.Union, true))
            {
                return;
            }
            // The click is traced and the guild red point is read before either window is chosen.
            TgsHelper.Instance.TraceUserClick("UIMain.BtnAlliance");
            G.Player.GetMeta<UnionMeta>().ReadGuildRedPoint();
            // A player who already has a union gets the alliance main panel; a player without one
            // gets the alliance list.
            if (G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                WndMgr.Show<UIAllianceMainPanel>();
            }
            else
            {
                WndMgr.Show<UIAllianceList>();
            }
        }

        private void OnBtnHelpTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode ret = G.Player.GetMeta<UnionMeta>().ReqSupportUnionHelp(false);
            // Any result other than ErrCodeSuccess is shown to the player as an error tip.
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }
        
        private void OnBtnMailTrigger(GameObject go, PointerEventData data)
        {
            // Mail and Ship go through UIHelper.GoToFunction instead of checking unlock state
            // here.
            UIHelper.GoToFunction(FunctionType.Mail);
        }

        private void OnBtnShipTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.GoToFunction(FunctionType.Ship);
        }

        private void RefreshInventorySlider()
        {
            // The slider root is re-activated on every refresh.
            mGoSliderRoot.SetActive(true);
            (int capacity, int usage) = G.Player.GetMeta<StorageMeta>()
                .GetStorageCapacityInfo(1);
            // A capacity of zero or less yields 0 instead of a division by zero. 30 used of 40
            // gives 0.75, which is not below SLIDER_INTERVAL and so takes the second key. A ratio
            // above 1 is clamped by the Slider to its maxValue.
            var usagePercent = capacity > 0 ? (float)usage / capacity : 0;
            UIHelper.SetImageWithDisplayKey(mImageInventoryFill, usagePercent < SLIDER_INTERVAL
                ? "DK_img_Main_storagebox_2" : "DK_img_Main_storagebox_3");
            mSliderInventorySlider.value = usagePercent;
        }
    }
}
