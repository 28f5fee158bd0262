/*
 * Lists the task config IDs that the player's intelligence meta reports as autocomplete, each with
 * a preview of its rewards, and lets the player claim them with one button. On every show, OnShown
 * reads the ID list and sizes the vertical list. The list then calls OnProvideData per row, which
 * hands the ID to a nested Record widget. Each Record looks up the task config, gathers the base
 * rewards plus any activity extra rewards for the task's monster type, and drives its own
 * horizontal list with the extras placed first. The receive button sends one request and closes
 * the window only when the error check passes.
 */
namespace UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using GARBEZO;
    using GARBEZO.UI;
    using GameEvent;
    using GameCommon.Cfg;
    using alteria;
    using GameCommon;
    using GameCommon.Endow;
    using Logic;
    
    [Identifier(1871187078)]
    [UIDescribe("Assets/Res/UI/Prefab/Intelligence/UIIntelligenceAutoPop.prefab", "Window", UILabel.Window)]
    public class UIIntelligenceAutoPop: UIBase
    {
        #region auto code -- 不要编辑这块代码
        protected override void OnLoad()
        {
            // The list and the item template are located first because the list setup below needs
            // both. After that, each cell is backed by a Record and filled through OnProvideData.
            OnAutoLoad();

            // 需要自己完成Create代码
            LoopScrollFactory.Create<Record>(
                mLoopListRecords,
                mGoItem,
                OnProvideData,
                WidgetContainer
            );
        }

        /// <summary>
        /// Set in OnShown and read by OnProvideData. Each entry is the CIntelligenceTask ID for the
        /// row at the same index.
        /// </summary>
        private IReadOnlyList<int> mTaskCfgIDs;
        
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopListRecords;
        protected GameObject mBtnReturn;
        protected GameObject mBtnReceive;
        
        void OnAutoLoad()
        {
            UIIntelligenceAutoPop parent;
            parent = this;
            mGoItem = parent.GameObject.FindByFullPath("Root/Content/Viewport/Item");
            mLoopListRecords = parent.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content");
            
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, parent.GameObject, "Root/UITitle/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
            // The return button always closes the window, while the receive handler closes it only
            // on success.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, parent.GameObject, "Root/UIBtnCommon", OnBtnReceiveTrigger, out mBtnReceive);
            
        }

        
        
        [UINodeDescribe(typeof(UIIntelligenceAutoPop) , "Root/Content/Viewport/Item")]
        class Record : UIWidget
        {
            /// <summary>
            /// Base reward previews for this row's task. They fill the cells after the extra
            /// rewards.
            /// </summary>
            private IReadOnlyList<EndowItemData> mEndowItemDatas;
            /// <summary>
            /// Activity extra rewards for the task's monster type, or null when there are none.
            /// When present they occupy the first cells.
            /// </summary>
            private IReadOnlyList<EndowItemData> mExtraRewardDatas;
            
            protected GameObject mGoUIItemTemplate;
            protected GARBEZOText mTextTitle;
            protected GARBEZOText mTextTime;
            protected LoopHorizontalScrollRect mLoopListRewards;

            public Record()
            {
            }

            public Record(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIItemTemplate => mGoUIItemTemplate;
            public GARBEZOText TextTitle => mTextTitle;
            public GARBEZOText TextTime => mTextTime;
            public LoopHorizontalScrollRect LoopListRewards => mLoopListRewards;

            protected override void OnLoad()
            {
                OnAutoLoad();

                // 需要自己完成Create代码
                LoopScrollFactory.Create(
                    mLoopListRewards,
                    mGoUIItemTemplate,
                    OnRefreshRewardItem
                );
            }

            public void Show(int taskID)
            {
                var cfg = CIntelligenceTask.I(taskID);
                // With no config entry the row is neither shown nor updated, so a recycled cell
                // keeps its earlier contents.
                if (cfg == null)
                    return;
                
                Show();
                
                mTextTitle.text = cfg.TXTTitle;

                mEndowItemDatas = EndowHelper.GetPreviewEndowItems(cfg.RewardId);
                var targetCount = mEndowItemDatas?.Count ?? 0;

                // Cleared before the lookup so a recycled row never keeps extra rewards from the
                // task it showed before.
                mExtraRewardDatas = null;

                var monsterType = IntelligenceUtils.GetTaskMonsterType(cfg.ID);
                if (monsterType > 0)
                {
                    var rewardId = G.Player.GetMeta<ActivityMeta>().GetActivityExtraMonsterRewardId(monsterType);
                    if (rewardId > 0)
                    {
                        mExtraRewardDatas = EndowHelper.GetPreviewEndowItems(rewardId);
                        // Example: 3 base items plus 2 extra items give a total of 5 cells.
                        targetCount += mExtraRewardDatas?.Count ?? 0;
                    }
                }

                mLoopListRewards.totalCount = targetCount;
                mLoopListRewards.RefreshCells(true);
            }

            void OnRefreshRewardItem(Transform item, int index)
            {
                // Cells whose object lacks an ItemUnitView are left untouched.
                if (item.TryGetComponent(out ItemUnitView itemView))
                {
                    var extraCount = mExtraRewardDatas?.Count ?? 0;
                    // Extras come first. With 2 extras and 3 base items, index 1 shows extra item
                    // 1, and index 3 shows base item 1 (3 minus 2).
                    if (index < extraCount)
                    {
                        itemView.Refresh(mExtraRewardDatas[index], true);
                    }
                    else
                    {
                        var idx = index - extraCount;
                        itemView.Refresh(mEndowItemDatas[idx]);
                    }
                }
            }
            
            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("Content/Viewport/Content/UIItemTemplate");
                mTextTitle = mGo.GetComponent<GARBEZOText>("Title");
                mTextTime = mGo.GetComponent<GARBEZOText>("Time");
                mLoopListRewards = mGo.GetComponent<LoopHorizontalScrollRect>("Content");
            }
            
        }
        #endregion
        

        protected override void OnShown()
        {
            base.OnShown();

            var record = G.Player.GetMeta<IntelligenceMeta>();
            mTaskCfgIDs = record.AutocompleteTaskCfgIDs;
            // The count follows the list read on this show, so reopening the window picks up the
            // current set of tasks.
            mLoopListRecords.totalCount = mTaskCfgIDs.Count;
            mLoopListRecords.RefreshCells();
        }

        void OnProvideData(Record record, int index)
        {
            // Indexes outside the stored ID list are ignored, and that cell is left unfilled.
            if (index < 0 || index >= mTaskCfgIDs.Count)
                return;

            int cfgID = mTaskCfgIDs[index];
            record.Show(cfgID);
        }
        
        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnReceiveTrigger(GameObject go, PointerEventData data)
        {
            var err = G.Player.GetMeta<IntelligenceMeta>().RequestReceiveAutocompleteReward();
            // CheckErrorCode decides success. On failure the window stays open.
            if (UIHelper.CheckErrorCode(err))
                CloseSelf();
        }
    }
}
