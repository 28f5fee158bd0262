/*
 * Runs the save-dwarves activity window. OnLoad binds the reward list, the gift, daily-gift and
 * property widgets, and seven ship widgets in slot order. OnShown takes the activity id and config
 * id from Data and resolves the content id that keys the base config and the dwarf group, then
 * calls RefreshView. RefreshView fills the header, hero icon and optional first-time dialogue,
 * collects the group's dwarves, merges their save and gift rewards into the preview list, and
 * gives each ship slot the dwarf at its index. A sub-activity refresh event redraws the view. A
 * dwarf-monster event leaves for the world map to follow the matching task.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    [Identifier(-895630368)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvSaveDwarves.prefab", "Window", UILabel.Normal)]
    public partial class UIActvSaveDwarves : UIBase<UIActivityData>
    {
        #region virtual view

        /// <summary>
        /// Seven slot roots; their order becomes the index order of mShipTemplates.
        /// </summary>
        protected GameObject mGoUIActvShip1;
        protected GameObject mGoUIActvShip2;
        protected GameObject mGoUIActvShip3;
        protected GameObject mGoUIActvShip4;
        protected GameObject mGoUIActvShip5;
        protected GameObject mGoUIActvShip6;
        protected GameObject mGoUIActvShip7;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;

        protected LoopHorizontalScrollRect mLoopScrollReward;
        protected GARBEZOImage mImageBG;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextTime;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOImage mImageHeroIcon;
        protected GameObject mBtnInfo;
        protected GameObject mBtnHero;

        #endregion

        #region custom

        /// <summary>
        /// Slot i shows mDwarfIDs[i]; slots past the dwarf count are hidden.
        /// </summary>
        List<UIActvShipTemplate> mShipTemplates = new List<UIActvShipTemplate>();

        long mActivityId;
        int mActivityCfgId;

        /// <summary>
        /// Taken from the online activity config; keys both CActvSaveDwarvesBase and the dwarf
        /// group lookup.
        /// </summary>
        int mContentID;

        List<int> mDwarfIDs = new List<int>();

        UIBtnGift mUIBtnGift;
        DailyGift mDailyGift;
        UIBtnProperty mUIBtnProperty;

        IReadOnlyList<EndowItemData> mEndowItemDatas;

        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward,
                mGoUIItemTemplate, BindItemData, WidgetContainer);

            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);

            // The order of these adds fixes which dwarf each ship receives.
            mShipTemplates.Add(WidgetContainer.AddSingle<UIActvShipTemplate>(mGoUIActvShip1));
            mShipTemplates.Add(WidgetContainer.AddSingle<UIActvShipTemplate>(mGoUIActvShip2));
            mShipTemplates.Add(WidgetContainer.AddSingle<UIActvShipTemplate>(mGoUIActvShip3));
            mShipTemplates.Add(WidgetContainer.AddSingle<UIActvShipTemplate>(mGoUIActvShip4));
            mShipTemplates.Add(WidgetContainer.AddSingle<UIActvShipTemplate>(mGoUIActvShip5));
            mShipTemplates.Add(WidgetContainer.AddSingle<UIActvShipTemplate>(mGoUIActvShip6));
            mShipTemplates.Add(WidgetContainer.AddSingle<UIActvShipTemplate>(mGoUIActvShip7));
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            CActvOnlineCfg cfgActivity = CActvOnline.I(mActivityCfgId);
            // Must be set before RefreshView, because every content lookup there depends on it.
            mContentID = cfgActivity.ContentID;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnCreateActivityDwarfMonster,
                OnCreateActivityDwarfMonster, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI,
                OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        void OnCreateActivityDwarfMonster(long activityID, int subID)
        {
            if (mActivityId != activityID) return;
            // Leaves only when the player has an intelligence task for this activity; the two
            // windows are hidden first, then navigation runs unawaited and is cancelled if the
            // player is destroyed.
            Logic.G.Player.GetMeta<IntelligenceMeta>().GetTaskDataByActvID(mActivityId, out var taskData);
            if (taskData == null) return;
            WndMgr.Hide<UICommandRoom>(false);
            WndMgr.Hide<UIActvMainPanel>(false);
            UIHelper.GoToWorldMapAndWatchTaskAsync(Logic.G.GetCancellationTokenOnPlayerDestroyed(), taskData.id).Forget();
        }

        void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId) return;
            RefreshView();
        }

        void RefreshView()
        {
            var activityData = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // With no activity data the whole view is left unchanged.
            if (activityData == null) return;

            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mImageBG, mBtnInfo, null, mGoTime, null, mEffectDisplayRole);

            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId);

            var cfg = CActvSaveDwarvesBase.I(mContentID);
            if (cfg != null)
            {
                // The dialogue opens only when Data reports first status and the config gives a
                // positive DialogueID.
                if (Data.FirstStatus && cfg.DialogueID > 0)
                {
                    UIHelper.ShowDialogue(cfg.DialogueID);
                }

                var heroCfg = CHeroSkin.I(cfg.HeroID);
                if (heroCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageHeroIcon, heroCfg.DKHeadIcon);
                }
            }

            // Cleared before refilling so repeated refreshes do not stack ids; a missing group
            // leaves it empty, which hides every ship and empties the reward list.
            mDwarfIDs.Clear();
            if (CActvSaveDwarves.Instance.GroupInfos.TryGetValue(mContentID, out var group))
            {
                mDwarfIDs.AddRange(group.Vals);
            }

            // Two reward ids per configured dwarf, save then gift; e.g. three dwarves give six
            // ids, which are merged into one preview list.
            List<int> rewardIDs = new List<int>();
            foreach (var id in mDwarfIDs)
            {
                var dwarfCfg = CActvSaveDwarves.I(id);
                if (dwarfCfg != null)
                {
                    rewardIDs.Add(dwarfCfg.SaveReward);
                    rewardIDs.Add(dwarfCfg.GiftReward);
                }
            }

            mEndowItemDatas = EndowHelper.GetPreviewEndowItemsAndMerge(rewardIDs, new List<int>());
            mLoopScrollReward.totalCount = mEndowItemDatas.Count;
            mLoopScrollReward.RefreshCells();

            // E.g. four dwarves fill slots 0–3 and hide slots 4–6; a group with more than seven
            // dwarves shows only the first seven.
            for (int i = 0; i < mShipTemplates.Count; i++)
            {
                if (i < mDwarfIDs.Count)
                {
                    mShipTemplates[i].SetDwarfData(mActivityId, mContentID, mDwarfIDs[i]);
                }
                else
                {
                    mShipTemplates[i].Hide();
                }
            }
        }

        void BindItemData(UIItemTemplate model, int index)
        {
            // Indexes outside the current reward data are skipped rather than read.
            if (index < 0 || index >= mEndowItemDatas.Count) return;
            model.Refresh(mEndowItemDatas[index]);
        }

        void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        void OnBtnHeroTrigger(GameObject go, PointerEventData data)
        {
            // The hero preview opens only when the base config exists for the current content id.
            CActvSaveDwarvesBaseCfg cfgSave = CActvSaveDwarvesBase.I(mContentID);
            if (cfgSave != null)
            {
                UIHelper.ShowHeroSkinPreview(cfgSave.HeroID);
            }
        }
    }
}
