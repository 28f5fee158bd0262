/*
 * Shows the details of one intelligence task, picked by the taskID in UIIntelligencePopData. On
 * each show, ShowIntelligenceTask fetches the task from the player's intelligence meta and fills
 * an embedded UIIntelligenceTask card. From the task's config it also sets the title, background,
 * description, game title and tips, and it chooses between a watch button and a marching text. It
 * then builds a horizontal reward list with activity extra rewards first and base rewards after
 * them, filled on demand by OnRefreshRewardItem. The watch button hides the command room and asks
 * the current scene's intelligence system to follow the task.
 */
namespace UI
{
    using System;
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
    
    public class UIIntelligencePopData : UIData
    {
        /// <summary>
        /// ID of a task instance, used to find the task in the meta and passed to the scene when
        /// watching. It is not a config ID.
        /// </summary>
        public long taskID;
    }
    
    [Identifier(1782105781)]
    [UIDescribe("Assets/Res/UI/Prefab/Intelligence/UIIntelligencePop.prefab", "Window", UILabel.Window)]
    public class UIIntelligencePop : UIBase<UIIntelligencePopData>
    {
        /// <summary>
        /// Created once in OnLoad over a child node of this window and reused for every show.
        /// </summary>
        private UIIntelligenceTask mIntelligenceTask;
        /// <summary>
        /// Base and extra rewards of the shown task, kept between the list setup and the cell
        /// callback. The extras are null when the task's monster type has no activity reward.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItemDatas;
        private IReadOnlyList<EndowItemData> mExtraRewardDatas;

        public UIIntelligencePop()
        {
        }
        
        #region auto code -- 不要编辑这块代码

        protected GameObject mGoIntelligenceReward;
        protected GameObject mGoRewardTemplate;
        protected GameObject mGoIntelligenceTaskDesc;
        protected GameObject mGoIntelligence;
        protected GameObject mGoUIIntelligenceTask;
        protected GameObject mGoMarchTxt;
        protected GameObject mGoGameTitle;
        

        protected GARBEZOText mTextTitle;
        protected GARBEZOImage mImgBg;
        protected GARBEZOText mTextIntelligencePirateDesc;
        protected LoopHorizontalScrollRect mLoopListIntelligenceReward;
        protected GARBEZOText mTextGameTitle;
        protected GARBEZOText mTextTips;
        

        protected GameObject mBtnClose;
        protected GameObject mBtnIntelligence;
        

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The card wraps the child node found by OnAutoLoad, so it must be created after that
            // call.
            mIntelligenceTask = new UIIntelligenceTask(mGoUIIntelligenceTask);
            
            LoopScrollFactory.Create(
                mLoopListIntelligenceReward,
                mGoRewardTemplate,
                OnRefreshRewardItem
            );
        }

        void OnAutoLoad()
        {
            UIIntelligencePop parent;
            parent = this;
            
            
            mGoIntelligenceReward = parent.GameObject.FindByFullPath("Root/Reward/Intelligence");
            mGoRewardTemplate = parent.GameObject.FindByFullPath("Root/Reward/UIItemTemplate");
            mGoIntelligenceTaskDesc = parent.GameObject.FindByFullPath("Root/Top/Intelligence/Desc");
            mGoIntelligence = parent.GameObject.FindByFullPath("Root/Top/Intelligence");
            mGoUIIntelligenceTask = parent.GameObject.FindByFullPath("Root/Top/Intelligence/UIIntelligenceTask");
            mGoMarchTxt = parent.GameObject.FindByFullPath("Root/Btn/MarchTxt");
            mGoGameTitle = parent.GameObject.FindByFullPath("Root/Title");
            
            
            mTextTitle = parent.GameObject.GetComponent<GARBEZOText>("Root/BG/UITitle/Title");
            mImgBg = parent.GameObject.GetComponent<GARBEZOImage>("Root/Top/Bg");
            mTextIntelligencePirateDesc = parent.GameObject.GetComponent<GARBEZOText>("Root/Top/Intelligence/Desc/Txt");
            mLoopListIntelligenceReward = parent.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Reward/Intelligence/Scroll View");
            mTextGameTitle = parent.GameObject.GetComponent<GARBEZOText>("Root/Title/Txt");
            mTextTips = parent.GameObject.GetComponent<GARBEZOText>("Root/Tips");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, parent.GameObject, "Root/BG/UITitle/Return", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, parent.GameObject, "Root/Btn/BtnIntellgience", OnBtnIntelligenceTrigger, out mBtnIntelligence);
            
        }
        #endregion
        
        protected override void OnShown()
        {
            base.OnShown();
            
            // 显示任务
            ShowIntelligenceTask();
        }

        protected override void OnHidden()
        {
            base.OnHidden();

            // The card is hidden with the window. On the next show, SetData calls Show on it
            // again.
            mIntelligenceTask.Hide();
        }

        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnIntelligenceTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Hide<UICommandRoom>(false);
            // If no scene is current the watch call is skipped, but the command room has already
            // been hidden.
            G.CurScene?.GetSystem<Map.IntelligenceSystem>().WatchTask(Data.taskID);
        }

        void ShowIntelligenceTask()
        {
            var record = G.Player.GetMeta<IntelligenceMeta>();
            var task = record?.GetTask(Data.taskID);
            // When the meta is missing or has no task with this ID, the window keeps its prefab or
            // previous contents.
            if (task == null)
                return;

            mGoIntelligence.SetActive(true);

            // While a troop is marching to or fighting this task's monster, the marching text
            // replaces the watch button.
            if (IntelligenceUtils.IsTroopMarchingOrFightingIntelligenceMonster(task.id, G.Player))
            {
                mBtnIntelligence.SetActive(false);
                mGoMarchTxt.SetActive(true);
            }
            else
            {
                mBtnIntelligence.SetActive(true);
                mGoMarchTxt.SetActive(false);
            }

            var cfg = CIntelligenceTask.I(task.cfgID);
            UIHelper.SetImageWithDisplayKey(mImgBg, cfg.DKBgImg);
            // Passing false keeps the card's level badge hidden here, whatever the task type.
            mIntelligenceTask.SetData(task, false);
            mTextTitle.text = cfg.TXTTitle;

            // Types 1 and 4 take their description from different monster tables, both keyed by
            // cfg.Value. Every other type hides the description block.
            if (cfg.Type == 1)
            {
                mGoIntelligenceTaskDesc.SetActive(true);
                var pirateCfg = CMainMonster.I(cfg.Value);
                mTextIntelligencePirateDesc.text = pirateCfg?.Desc;
            }
            else if (cfg.Type == 4)
            {
                mGoIntelligenceTaskDesc.SetActive(true);
                var timeMonsterCfg = CTimeMonster.I(cfg.Value);
                mTextIntelligencePirateDesc.text = timeMonsterCfg?.Desc;
            }
            else
            {
                mGoIntelligenceTaskDesc.SetActive(false);
            }

            // A configured game title always wins. Without one, only type 1 gets a fixed title
            // text, and other types hide the title.
            if (string.IsNullOrEmpty(cfg.GameTitle))
            {
                if (cfg.Type == 1)
                {
                    mGoGameTitle.SetActive(true);
                    mTextGameTitle.text = "Text_Main_Task_Title";
                }
                else
                {
                    mGoGameTitle.SetActive(false);
                }
            }
            else
            {
                mGoGameTitle.SetActive(true);
                mTextGameTitle.text = cfg.GameTitle;
            }

            var taskCfg = CFunctionUnlockTask.I(cfg.TaskID);
            // The tip shows the unlock task's description only while that task exists and is not
            // completed. Otherwise the text is cleared.
            if (taskCfg != null && !G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(cfg.TaskID))
            {
                mTextTips.text = UIHelper.GetTaskDesc(taskCfg);
            }
            else
            {
                mTextTips.text = String.Empty;
            }

            // Type 7 takes its reward from the monster config named by cfg.Value, falling back to
            // 0 when that config is missing. Every other type uses the task's RewardId.
            var rewardID = cfg.Type == 7 ? CUnitConfigMonster.I(cfg.Value)?.Reward ?? 0 : cfg.RewardId;
            mGoIntelligenceReward.SetActive(true);
            if (rewardID <= 0)
            {
                mGoIntelligenceReward.SetActive(false);
                // Returning here leaves the reward fields from an earlier task as they were, but
                // the hidden section keeps them out of view.
                return;
            }
            {
                mEndowItemDatas = EndowHelper.GetPreviewEndowItems(rewardID);
                var targetCount = mEndowItemDatas?.Count ?? 0;

                // Cleared on every show so extras from a previous task never appear in this list.
                mExtraRewardDatas = null;
                var monsterType = IntelligenceUtils.GetTaskMonsterType(cfg.ID);
                if (monsterType > 0)
                {
                    var extraRewardID = G.Player.GetMeta<ActivityMeta>().GetActivityExtraMonsterRewardId(monsterType);
                    if (extraRewardID > 0)
                    {
                        mExtraRewardDatas = EndowHelper.GetPreviewEndowItems(extraRewardID);
                        targetCount += mExtraRewardDatas?.Count ?? 0;
                    }
                }

                mLoopListIntelligenceReward.totalCount = targetCount;
                // Example: 4 base items and 1 extra item set the total to 5.
                mLoopListIntelligenceReward.RefreshCells(true);
            }
        }

        void OnRefreshRewardItem(Transform item, int index)
        {
            if (item.TryGetComponent(out ItemUnitView itemView))
            {
                var extraCount = mExtraRewardDatas?.Count ?? 0;
                // With one extra item, index 0 shows it, and indexes 1 to 4 map to base items 0 to
                // 3.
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
    }
}
