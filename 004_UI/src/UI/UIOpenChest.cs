/*
 * Shows one chest type the player owns, with its icon, count, name, key cost, gem cost and how
 * many of its showcased blueprints are already owned. The player can open it with a key or with
 * gems, step through the other owned chest types, or open the reward info tabs. OnShown turns the
 * item ID in the window data into a chest config ID and loads the owned chest list, and RefreshUI
 * then redraws everything from that ID. After an open request, the window reacts to the
 * OnOpenChest and ResChanged events by refreshing, switching chest or closing. mChestItemCfgID and
 * mAllOwnedChestItemCfgIDs are the state every handler reads.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    ///<summary>
    ///宝箱界面
    ///</summary>
    [Identifier(-353506653), UIDescribe("Assets/Res/UI/Prefab/Chest/UIOpenChest.prefab",
    Layer = nameof(UILayer.Window),
    Label = UILabel.Window)]
    public partial class UIOpenChest : UIBase<UIItemInfoData>
    {
        #region 界面自动生成代码

        ///<summary>
        /// 'Root/Content/OpenChest/OpenBtn/Magic/GameObject/UIBtnGemUnlock'
        ///</summary>
        protected GameObject mGoBtnGemOpen;
        ///<summary>
        /// 'Root/Content/OpenChest/OpenBtn/Key/Cost/Num'
        ///</summary>
        protected GARBEZOText mTextKeyCount;
        ///<summary>
        /// 'Root/Content/OpenChest/Chest/ChestIcon'
        ///</summary>
        protected GARBEZOImage mImageChestIcon;
        ///<summary>
        /// 'Root/Content/OpenChest/OpenBtn/Key/Cost/Icon'
        ///</summary>
        protected GARBEZOImage mImageKeyIcon;
        ///<summary>
        /// 'Root/Content/OpenChest/Chest/ChestIcon/bg/txt_count'
        ///</summary>
        protected GARBEZOText mTextChestCount;
        ///<summary>
        /// 'Root/Content/OpenChest/Chest/Item_name/txt_name'
        ///</summary>
        protected GARBEZOText mTextChestName;
        ///<summary>
        /// 'Root/Content/OpenChest/Chest/Show/Num'
        ///</summary>
        protected GARBEZOText mTextBpNum;
        ///<summary>
        /// 'Root/Content/OpenChest/Bottom/Back'
        ///</summary>
        protected GameObject mBtnBack;
        ///<summary>
        /// 'Root/Content/OpenChest/OpenBtn/Key'
        ///</summary>
        protected GameObject mBtnKeyOpen;
        ///<summary>
        /// 'Root/Content/OpenChest/SwitchBtn/BtnNext'
        ///</summary>
        protected GameObject mBtnNext;
        ///<summary>
        /// 'Root/Content/OpenChest/SwitchBtn/BtnPrevious'
        ///</summary>
        protected GameObject mBtnPrevious;
        ///<summary>
        /// 'Root/Content/OpenChest/Bottom/Chances'
        ///</summary>
        protected GameObject mBtnChances;
        ///<summary>
        /// 'Root/Content/OpenChest/Bottom/Chose'
        ///</summary>
        protected GameObject mBtnChose;
        ///<summary>
        /// 'Root/Content/OpenChest/Chest/Show'
        ///</summary>
        protected GameObject mBtnShow;
        /// <summary>
        /// Binds the prefab nodes by fixed hierarchy paths and hooks a click handler onto each
        /// button node, returning that node through the out field.
        /// </summary>
        void OnAutoLoad()
        {
            mGoBtnGemOpen = GameObject.FindByFullPath("Root/Content/OpenChest/OpenBtn/Magic/GameObject/UIBtnGemUnlock");
            mTextKeyCount = GameObject.GetComponent<GARBEZOText>("Root/Content/OpenChest/OpenBtn/Key/Cost/Num");
            mImageChestIcon = GameObject.GetComponent<GARBEZOImage>("Root/Content/OpenChest/Chest/ChestIcon");
            mImageKeyIcon = GameObject.GetComponent<GARBEZOImage>("Root/Content/OpenChest/OpenBtn/Key/Cost/Icon");
            mTextChestCount = GameObject.GetComponent<GARBEZOText>("Root/Content/OpenChest/Chest/ChestIcon/bg/txt_count");
            mTextChestName = GameObject.GetComponent<GARBEZOText>("Root/Content/OpenChest/Chest/Item_name/txt_name");
            mTextBpNum = GameObject.GetComponent<GARBEZOText>("Root/Content/OpenChest/Chest/Show/Num");
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Root/Content/OpenChest/Bottom/Back",OnBtnBackTrigger,out mBtnBack);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Root/Content/OpenChest/OpenBtn/Key",OnBtnKeyOpenTrigger,out mBtnKeyOpen);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Root/Content/OpenChest/SwitchBtn/BtnNext",OnBtnNextTrigger,out mBtnNext);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Root/Content/OpenChest/SwitchBtn/BtnPrevious",OnBtnPreviousTrigger,out mBtnPrevious);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Root/Content/OpenChest/Bottom/Chances",OnBtnChancesTrigger,out mBtnChances);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Root/Content/OpenChest/Bottom/Chose",OnBtnChoseTrigger,out mBtnChose);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Root/Content/OpenChest/Chest/Show",OnBtnShowTrigger,out mBtnShow);
        }
        #endregion

        /// <summary>
        /// Config IDs of every chest type the player owns, reused across refreshes; the Next and
        /// Previous handlers step through it by index.
        /// </summary>
        List<int> mAllOwnedChestItemCfgIDs = new List<int>();
        /// <summary>
        /// Config ID of the chest currently displayed; every refresh, open call and reward-info
        /// window uses it.
        /// </summary>
        int mChestItemCfgID;
        UIBtnGemUnlock mBtnGemOpen;

        protected override void OnLoad()
        {
            // Must run before the wrapper is built, since mGoBtnGemOpen is only assigned inside
            // OnAutoLoad.
            OnAutoLoad();

            mBtnGemOpen = new UIBtnGemUnlock(mGoBtnGemOpen);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // The window data carries an item ID, so it is mapped to the chest's config ID before
            // any config lookup.
            mChestItemCfgID = ItemUtils.GetItemCfgID(Data.ItemID);
            // Fills the reused owned-chest list that the switch buttons and OnOpenChest rely on.
            Logic.G.Player.GetMeta<Logic.ChestMeta>().GetAllOwnedChestIDs(mAllOwnedChestItemCfgIDs);
            RefreshUI();
        }

        protected override void OnHidden()
        {
            base.OnHidden();

            mBtnGemOpen.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Both handlers are registered with this window as owner, so the single
            // UnregisterEvent(this) call below removes them together.
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnOpenChest, OnOpenChest, this);
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Redraws the whole panel from mChestItemCfgID; called on show, on switching chest, after
        /// an open event and when the shown chest's key resource changes.
        /// </summary>
        void RefreshUI()
        {
            GameCommon.Cfg.CItemCfg chestItemCfg = GameCommon.Cfg.CItem.I(mChestItemCfgID);
            long chestCount = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(mChestItemCfgID, alteria.ItemQualityType.White);
            GameCommon.Cfg.CChestCfg chestCfg = GameCommon.Cfg.CChest.I(mChestItemCfgID);

            int blueprintCount = 0;

            Logic.ManufactureMeta manufactureMeta = Logic.G.Player.GetMeta<Logic.ManufactureMeta>();
            // Counts how many of the chest's showcase rewards the player already has as
            // blueprints; for example, 2 owned out of 5 listed gives "2/5".
            foreach (int itemCfgID in chestCfg.RewardShow)
            {
                if (manufactureMeta.IsHaveBlueprint(itemCfgID))
                {
                    blueprintCount++;
                }
            }
            mTextBpNum.text = string.Format("{0}/{1}", blueprintCount, chestCfg.RewardShow.Count);
            UIHelper.SetImageWithDisplayKey(mImageChestIcon, chestItemCfg.DKIcon);
            // The icon stays in colour while at least one of this chest is held and turns grey at
            // zero.
            if (chestCount > 0)
            {
                UIHelper.SetSpriteNormal(mImageChestIcon);
            }
            else
            {
                UIHelper.SetSpriteGrey(mImageChestIcon);
            }
            mTextChestName.text = chestItemCfg.Name;
            mTextChestCount.text = chestCount.ToString();

            GameCommon.Cfg.CItemCfg keyCfg = GameCommon.Cfg.CItem.I(chestCfg.KeyID);
            UIHelper.SetImageWithDisplayKey(mImageKeyIcon, keyCfg.DKIcon);
            // The key count is queried per chest ID and shown against a cost of one, e.g. "0/1";
            // the text colour is picked by whether at least one key is held.
            long keyCount = Logic.G.Player.GetMeta<Logic.ChestMeta>().GetKeyCount(mChestItemCfgID);
            mTextKeyCount.text = string.Format("{0}/1", keyCount);
            UIHelper.SetColorToWhiteOrRed(mTextKeyCount, keyCount > 0);

            int cost = chestCfg.DiaCost;
            // Re-enables the gem button on every refresh, undoing the disable made in
            // OnGemOpenChest once a redraw happens.
            UIHelper.SetEventEnabled(mGoBtnGemOpen, true);
            mBtnGemOpen.ShowGem(cost, OnGemOpenChest, null);

            // The switch buttons only appear when two or more chest types are owned; with one or
            // none there is nothing to step to.
            mBtnNext.gameObject.SetActive(mAllOwnedChestItemCfgIDs.Count > 1);
            mBtnPrevious.gameObject.SetActive(mAllOwnedChestItemCfgIDs.Count > 1);
        }

        /// <summary>
        /// Disables the gem button first so further taps are ignored during the open. If the meta
        /// reports failure, the button is enabled again at once; otherwise it stays off until the
        /// next RefreshUI.
        /// </summary>
        void OnGemOpenChest()
        {
            UIHelper.SetEventEnabled(mGoBtnGemOpen, false);

            bool success = (bool)Logic.G.Player.GetMeta<Logic.ChestMeta>().OpenChest(mChestItemCfgID, true);
            if(!success) {
                UIHelper.SetEventEnabled(mGoBtnGemOpen, true);
                return;
            }
        }

        void OnBtnBackTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnKeyOpenTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Opens with a key (second argument false); the result is not checked here, and the
            // display is updated by the event handlers.
            Logic.G.Player.GetMeta<Logic.ChestMeta>().OpenChest(mChestItemCfgID, false);
        }

        void OnBtnMagicOpenTrigger(GameObject arg0, PointerEventData arg1)
        {
            Logic.G.Player.GetMeta<Logic.ChestMeta>().OpenChest(mChestItemCfgID, true);
        }

        void OnBtnPreviousTrigger(GameObject arg0, PointerEventData arg1)
        {
            int currentIndex = mAllOwnedChestItemCfgIDs.IndexOf(mChestItemCfgID);
            // Wraps backwards: with 4 owned types and the current one at index 0, (0 - 1 + 4) % 4
            // = 3 selects the last one.
            currentIndex = (currentIndex - 1 + mAllOwnedChestItemCfgIDs.Count) % mAllOwnedChestItemCfgIDs.Count;
            mChestItemCfgID = mAllOwnedChestItemCfgIDs[currentIndex];

            RefreshUI();
        }

        void OnBtnNextTrigger(GameObject arg0, PointerEventData arg1)
        {
            int currentIndex = mAllOwnedChestItemCfgIDs.IndexOf(mChestItemCfgID);
            // Wraps forwards: with 4 owned types and current index 3, (3 + 1) % 4 = 0; if the
            // current ID is not in the list, IndexOf gives -1 and this lands on index 0.
            currentIndex = (currentIndex + 1) % mAllOwnedChestItemCfgIDs.Count;
            mChestItemCfgID = mAllOwnedChestItemCfgIDs[currentIndex];

            RefreshUI();
        }

        void OnBtnChancesTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Both reward buttons open the same info window for the current chest and differ only
            // in tab: 1 here, 0 from the Show button.
            WndMgr.Show<UIChestRewardInfo>(new UIChestData() { ChestID = mChestItemCfgID, TabIdx = 1 });
        }

        void OnBtnShowTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIChestRewardInfo>(new UIChestData() { ChestID = mChestItemCfgID, TabIdx = 0 });
        }
        
        void OnBtnChoseTrigger(GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }

        /// <summary>
        /// Refreshes only when the changed resource is the current chest's key, so other resource
        /// changes don't redraw the panel.
        /// </summary>
        void OnResChanged(int resID, long value, string reason) {
            if(GameCommon.Cfg.CChest.I(mChestItemCfgID).KeyID == resID) {
                RefreshUI();
            }
        }

        /// <summary>
        /// Reloads the owned list after any chest is opened. If nothing is left the window closes,
        /// and if the displayed chest type is gone the first remaining one is shown instead.
        /// </summary>
        void OnOpenChest(int chestID) {
            Logic.G.Player.GetMeta<Logic.ChestMeta>().GetAllOwnedChestIDs(mAllOwnedChestItemCfgIDs);
            if(mAllOwnedChestItemCfgIDs.Count == 0) {
                CloseSelf();
                return;
            }

            if(!mAllOwnedChestItemCfgIDs.Contains(mChestItemCfgID)) {
                mChestItemCfgID = mAllOwnedChestItemCfgIDs[0];
            }

            RefreshUI();
        }
    }
}
