/*
 * Shows the player's active pack rally monsters as a tab list, newest first, with a detail area
 * for the selected one: head, name, model, combat power, rewards, unlock requirement and a
 * countdown to expiry. OnShown marks the exclusive rally red point as read and calls RefreshView,
 * which rebuilds mShowDatas from the player's scene meta, sorts it, resizes the tab bar and
 * selects tab 0, or closes the window if the list is empty. A tab click stores its index in mIndex
 * and Refresh fills the detail area from mShowDatas[mIndex]. When the countdown ends, RefreshView
 * runs again. Tab binding, Refresh and the share button all read mShowDatas and mIndex.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using alteria;
using GameCommon.Cfg;
using Logic;
using UE = UnityEngine;

namespace UI
{
    [Identifier(878290513)]
    [UIDescribe(@"Assets/Res/UI/Prefab/PackRally/UIPackChallenge.prefab", "Window", UILabel.Window)]
    public class UIPackChallenge :  UIBase
    {
        /// <summary>
        /// Tab slot widget that keeps a selected and an unselected copy of the monster's head icon
        /// and name.
        /// </summary>
        private class UIPackChallengeTabSlotItem : UIWidget
        {
            public UIPackChallengeTabSlotItem()
            {
            }

            public UIPackChallengeTabSlotItem(UE.GameObject go)
            {
                GameObject = go;
            }

            private UE.UI.Image mImageIconSelected;

            public UE.UI.Image ImageIconSelected
            {
                get
                {
                    return mImageIconSelected;
                }
            }

            private GARBEZOText mGARBEZOTextTextSelected;

            public GARBEZOText GARBEZOTextTextSelected
            {
                get
                {
                    return mGARBEZOTextTextSelected;
                }
            }

            private UE.UI.Image mImageIconUnselected;

            public UE.UI.Image ImageIconUnselected
            {
                get
                {
                    return mImageIconUnselected;
                }
            }

            private GARBEZOText mGARBEZOTextTextUnselected;

            public GARBEZOText GARBEZOTextTextUnselected
            {
                get
                {
                    return mGARBEZOTextTextUnselected;
                }
            }

            /// <summary>
            /// Looks up the slot's parts by paths relative to its own root, so each slot instance
            /// finds its own children.
            /// </summary>
            private void OnAutoLoad()
            {
                mImageIconSelected = mGo.GetComponent<UE.UI.Image>("Selected/Mask/icon");
                mGARBEZOTextTextSelected = mGo.GetComponent<GARBEZOText>("Selected/Text");
                mImageIconUnselected = mGo.GetComponent<UE.UI.Image>("NotSelected/Mask/icon");
                mGARBEZOTextTextUnselected = mGo.GetComponent<GARBEZOText>("NotSelected/Text");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Writes the same head display key and name into both the selected and unselected
            /// parts, so switching a slot's state needs no rebinding.
            /// </summary>
            public void BindData(int monsterCfgId)
            {
                CUnitConfigMonsterCfg monsterCfg = CUnitConfigMonster.I(monsterCfgId);
                var key = monsterCfg.DKHead;
                UIHelper.SetImageWithDisplayKey(mImageIconSelected, key, false);
                UIHelper.SetImageWithDisplayKey(mImageIconUnselected, key, false);
                mGARBEZOTextTextSelected.text = monsterCfg.Name;
                mGARBEZOTextTextUnselected.text = monsterCfg.Name;
            }
        }

        protected UE.GameObject mGoUnlockTips;
        protected UE.GameObject mGoRallyReward;
        protected UE.GameObject mGoAttackReward;
        protected UE.GameObject mGoUIPlayerAvatar;
        protected UE.GameObject mGoItem;
        protected UE.GameObject mGoRewardShow;
        protected UE.GameObject mGoRewardShow1;
        protected UE.GameObject mGoAttackRewardShow;
        protected ModelDisplayConfig mModelDisplayConfigModel;
        protected GARBEZOText mGARBEZOTextUnlockTips;
        protected TabGroupController mTabGroupControllerTabs;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GARBEZOText mGARBEZOTextName;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextPower;
        protected TabGroupController mTabs;
        protected UE.GameObject mBtnUIBtnGoto;
        protected UE.GameObject mBtnInfo;
        protected UE.GameObject mBtnBtnClose;
        protected UE.GameObject mBtnShare;

        /// <summary>
        /// Resolves the window's objects and components by full path and registers the four click
        /// handlers. OnLoad calls it first because everything after it reads these fields.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUnlockTips = GameObject.FindByFullPath("Root/Content/Btn/UnlockTips");
            mGoRallyReward = GameObject.FindByFullPath("Root/Content/Reward/Content/RallyReward");
            mGoAttackReward = GameObject.FindByFullPath("Root/Content/Reward/Content/AttackReward");
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Content/MonsterInfo/UIPlayerAvatar");
            mGoItem = GameObject.FindByFullPath("Root/TitleList/View/Content/Item");
            mGoRewardShow = GameObject.FindByFullPath("Root/Content/Reward/Content/RallyReward/RewardShow");
            mGoRewardShow1 = GameObject.FindByFullPath("Root/Content/Reward/Content/RallyReward/RewardShow1");
            mGoAttackRewardShow = GameObject.FindByFullPath("Root/Content/Reward/Content/AttackReward/RewardShow");
            mModelDisplayConfigModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Top/Model");
            mGARBEZOTextUnlockTips = GameObject.GetComponent<GARBEZOText>("Root/Content/Btn/UnlockTips");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Content/Reward/Tabs/tabs");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/BgTop/Txt");
            mGARBEZOTextName = GameObject.GetComponent<GARBEZOText>("Root/Content/MonsterInfo/Name");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Content/Time/Time");
            mGARBEZOTextPower = GameObject.GetComponent<GARBEZOText>("Root/Content/MonsterInfo/Power");
            mTabs = GameObject.GetComponent<TabGroupController>("Root/TitleList/View/Content");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/Btn/UIBtnGoto", OnBtnUIBtnGotoTrigger, out mBtnUIBtnGoto);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BgTop/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BgBar/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/MonsterInfo/Share", OnBtnShareTrigger, out mBtnShare);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The avatar widget is created once here and reused by every later Refresh.
            mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickRewardTab);
            // Whenever the tab count is refreshed, each slot is filled through BindTabItemData.
            mTabs.AddRefreshBarEvent<UIPackChallengeTabSlotItem>(BindTabItemData);
            mTabs.AddAnyButtonClickEvent(OnClickTab);
        }

        protected override void OnShown()
        {
            base.OnShown();

            Red.RedPointManager.Instance.Read(Red.RedPointType.ExclusiveRally, null);
            RefreshView();
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();

            // Stops the countdown while the window is hidden, so its end callback does not call
            // RefreshView on a hidden window.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        /// <summary>
        /// Monster infos in display order. Tab index i always refers to mShowDatas[i].
        /// </summary>
        private readonly List<PackRallyMonsterInfo> mShowDatas = new List<PackRallyMonsterInfo>();

        private void RefreshView()
        {
            // Cleared first so that repeated refreshes, such as the one from the countdown's end,
            // do not pile up duplicate entries.
            mShowDatas.Clear();
            mShowDatas.AddRange(Logic.G.Player.GetMeta<SceneMeta>().PackRallyMonsterInfos.Values);
            // Sorts descending by createTime: with creation times 100 and 200, the entry created
            // at 200 comes first, so tab 0 is the newest rally.
            mShowDatas.Sort((x, y) =>
            {
                return y.createTime.CompareTo(x.createTime);
            });
            // Resizes the tab bar to one slot per entry. The slots get their content through
            // BindTabItemData.
            mTabs.RefreshChildCount(mShowDatas.Count, false);
            if (mShowDatas.Count > 0)
            {
                mTabs.SwitchTab(0, true);
            }
            else
            {
                // Nothing is left to show, for example after the last rally expired, so the window
                // closes.
                CloseSelf();
            }
        }

        private void OnClickTab(int tabIndex)
        {
            mIndex =  tabIndex;
            Refresh();
        }

        /// <summary>
        /// Hides both reward panels, then shows the one for the tab. Index 0 is the rally reward
        /// and 1 is the attack reward; any other index leaves both hidden.
        /// </summary>
        private void OnClickRewardTab(int tabIndex)
        {
            mGoRallyReward.SetActive(false);
            mGoAttackReward.SetActive(false);
            switch (tabIndex)
            {
                case 0:
                    mGoRallyReward.SetActive(true);
                    break;
                case 1:
                    mGoAttackReward.SetActive(true);
                    break;
            }
        }

        private void BindTabItemData(int index, UIPackChallengeTabSlotItem slot)
        {
            // Skips slots with no matching entry in mShowDatas.
            if (index >= mShowDatas.Count || index < 0)
            {
                return;
            }
            // The slot shows the monster named by the rally config's MonsterID, looked up from the
            // entry's packRallyCfgID.
            CPackRallyCfg rallyCfg = CPackRally.I(mShowDatas[index].packRallyCfgID);
            
            slot.BindData(rallyCfg.MonsterID);
        }

        private int mIndex;

        private UIPlayerAvatar mUIPlayerAvatar;
        /// <summary>
        /// Fills the detail area for mShowDatas[mIndex]. An out-of-range index closes the window
        /// instead.
        /// </summary>
        private void Refresh()
        {
            if (mIndex < 0 || mIndex >= mShowDatas.Count)
            {
                CloseSelf();
                return;
            }
            var entity = mShowDatas[mIndex];
            var RallyCfgId = entity.packRallyCfgID;
            // Expiry is the creation time plus the configured rally lifetime; for example,
            // createTime 1000 with a lifetime of 3600 gives 4600.
            var destoryTime = entity.createTime + CConstCfg.Instance.PackRallyLifeTime;
            // Kept for the goto button, which jumps to this unit in the world.
            mUnitID = entity.unitID;
            CPackRallyCfg rallyCfg = CPackRally.I(RallyCfgId);
            CUnitConfigMonsterCfg monsterCfg = CUnitConfigMonster.I(rallyCfg.MonsterID);
            mUIPlayerAvatar.Show(new UIPlayerAvatar.CustomData(monsterCfg.DKHead, 0));
            mGARBEZOTextName.text = monsterCfg.Name;
            mModelDisplayConfigModel.DisplayKey = monsterCfg.DKPrefab;
            UIHelper.SetLongText(mGARBEZOTextPower, GameCommon.Troop.TroopUtils.CalcMonsterSoldierCombatPower(monsterCfg.Soldiers));
            // The first rally reward slot shows the monster's own reward.
            ItemUnitHelper.RefreshRewardWithGroup(mGoRewardShow, monsterCfg.Reward);
            // The second rally reward slot shows only the first entry of the rally's TeamReward.
            ItemUnitHelper.RefreshRewardWithGroup(mGoRewardShow1, rallyCfg.TeamReward[0]);
            ItemUnitHelper.RefreshRewardWithGroup(mGoAttackRewardShow, rallyCfg.Reward);
            // Each newly selected monster opens on the rally reward tab.
            mTabGroupControllerTabs.SwitchTab(0, true);
            // The tip is hidden first, so it stays hidden when neither a hero nor a task
            // requirement is set. The hero requirement is checked before the task requirement, so
            // only one of the two tips is shown.
            mGoUnlockTips.SetActive(false);
            if (rallyCfg.HeroID > 0)
            {
                mGoUnlockTips.SetActive(true);
                CHeroCfg heroCfg = CHero.I(rallyCfg.HeroID);
                mGARBEZOTextUnlockTips.text = LocalizationMgr.Format("Text_Exclusive_Rally_Need_Hero_Tips", LocalizationMgr.Get(heroCfg.Name));
            }
            else if (rallyCfg.TaskId > 0)
            {
                mGoUnlockTips.SetActive(true);
                // The task description comes from the function unlock task config and is localized
                // before being inserted into the tip format.
                string name = LocalizationMgr.Get(UIHelper.GetTaskDesc(CFunctionUnlockTask.I(rallyCfg.TaskId)));
                mGARBEZOTextUnlockTips.text = LocalizationMgr.Format("Text_Exclusive_Unlock_Battle_Tips", name);
            }
            // Stops the previous selection's countdown, so that only one timer drives the label.
            UIHelper.StopTiming(mGARBEZOTextTime);
            // An expired rally hides the time label. Otherwise the label counts down to
            // destoryTime, and its end rebuilds the list.
            if (destoryTime < GameTime.Time)
            {
                mGARBEZOTextTime.gameObject.SetActive(false);
            }
            else
            {
                mGARBEZOTextTime.gameObject.SetActive(true);
                UIHelper.StartTiming(mGARBEZOTextTime, destoryTime, onEnd: RefreshView);
            }
        }

        private long mUnitID;
        private void OnBtnUIBtnGotoTrigger(UE.GameObject go, UE.EventSystems.PointerEventData data)
        {
            // A unit ID of zero or less leaves the click without effect.
            if (mUnitID > 0)
            {
                UIHelper.GoToWorldByUnitIDAndSelectUnit(mUnitID);
            }
        }

        private void OnBtnInfoTrigger(UE.GameObject go, UE.EventSystems.PointerEventData data)
        {
            UIHelper.ShowRuleTips(25001);
        }

        private void OnBtnBtnCloseTrigger(UE.GameObject go, UE.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnShareTrigger(UE.GameObject go, UE.EventSystems.PointerEventData data)
        {
            // Uses the same range check as Refresh, so sharing does nothing when no valid entry is
            // selected.
            if (mIndex < 0 || mIndex >= mShowDatas.Count) return;
            UIHelper.ShareRallyMonsterEntityToChat(mShowDatas[mIndex]);
        }
    }
}
