/*
 * Shows one ship-equipment task row, either a main task with an item reward or a branch task with
 * a point value, and lets the player claim its reward. A caller picks RefreshMianTask or
 * RefreshBranchTask with a config id. Each stores TaskId, fills the description and reward area,
 * then calls RefreshTaskInfo, which reads received, finished and progress state from the player's
 * ShipMeta. Widget references are resolved in OnLoad, so refreshes must come after loading.
 */
using System;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    public class UIShipEquipTaskTemplate: UIWidget
    {
        private GameObject mGoFinish;
        private GameObject mGoUIItemTemplate;
        private GameObject mGoPoint;
        private ItemUnitView mItemUnitViewUIItemTemplate;
        private GARBEZOText mGARBEZOTextDesc;
        private Slider mSliderSliderCount;
        private GARBEZOText mGARBEZOTextPoint;
        private GARBEZOText mGARBEZOTextTextCount;
        private GameObject mBtnBtnClaim;

        /// <summary>
        /// Set by either refresh method before its config lookup, so it changes even when the id
        /// has no config; the claim handler and RefreshTaskInfo both read it.
        /// </summary>
        public int TaskId { get; private set; }

        public UIShipEquipTaskTemplate()
        {
        }

        public UIShipEquipTaskTemplate(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoFinish = mGo.FindByFullPath("Btn/Finish");
            mGoUIItemTemplate = mGo.FindByFullPath("UIItemTemplate");
            mGoPoint = mGo.FindByFullPath("Point");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Des/Desc");
            mSliderSliderCount = mGo.GetComponent<Slider>("Slider_Count");
            mGARBEZOTextPoint = mGo.GetComponent<GARBEZOText>("Point");
            mGARBEZOTextTextCount = mGo.GetComponent<GARBEZOText>("Slider_Count/text_count");
            mBtnBtnClaim = mGo.FindByFullPath("Btn/btn_Claim");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnClaim, OnBtnBtnClaimTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Main tasks show the item reward and hide the point label, and pass type code 1 so that a
        /// completed chapter task counts as done.
        /// </summary>
        public void RefreshMianTask(int cfgId)
        {
            TaskId = cfgId;
            var cfg = GameCommon.Cfg.CShipEquipMainTask.I(cfgId);
            if (cfg == null)
            {
                return;
            }
            mGARBEZOTextDesc.text = UIHelper.GetTaskDesc(cfg);
            mGoPoint.SetActive(false);
            mGoUIItemTemplate.SetActive(true);
            mItemUnitViewUIItemTemplate.Refresh(cfg.Reward);
            RefreshTaskInfo(1, cfg.Count);
        }

        /// <summary>
        /// Branch tasks show completion points instead of an item, and pass type code 2, so only
        /// the player's own task state counts.
        /// </summary>
        public void RefreshBranchTask(int cfgId)
        {
            TaskId = cfgId;
            var cfg = GameCommon.Cfg.CShipEquipTask.I(cfgId);
            if (cfg == null)
            {
                return;
            }
            mGARBEZOTextDesc.text = UIHelper.GetTaskDesc(cfg);
            mGoPoint.SetActive(true);
            mGoUIItemTemplate.SetActive(false);
            UIHelper.SetLongText(mGARBEZOTextPoint, cfg.CompletePoint);
            RefreshTaskInfo(2, cfg.Count);
        }

        private void RefreshTaskInfo(int taskTyp, int taskCount)
        {
            var meta = G.Player.GetMeta<ShipMeta>();
            var isReceived = meta.IsTaskReceived(TaskId);
            var isFinished = meta.IsTaskFinished(TaskId);
            long progress = meta.GetTaskProgress(TaskId);
            if (taskTyp == 1)
            {
                // For main tasks, a completed chapter task overrides the stored state: the task
                // reads as received and finished, and progress is forced to full, for example
                // 10/10 when Count is 10.
                isReceived = meta.ChapterTaskCompleted() || isReceived;
                isFinished = meta.ChapterTaskCompleted() || isFinished;
                progress = meta.ChapterTaskCompleted() ? taskCount : progress;
            }

            // The claim button stays visible until the reward is received, but takes clicks only
            // once the task is finished; after receipt the Finish marker replaces it.
            mBtnBtnClaim.SetActive(!isReceived);
            UIHelper.SetEventEnabled(mBtnBtnClaim, isFinished && !isReceived);
            mGoFinish.SetActive(isReceived);
            
            // Progress 3 of Count 10 gives a slider value of 0.3 and the text 3/10; the float cast
            // keeps the division from truncating to zero.
            mSliderSliderCount.value = progress / (float)taskCount;
            mGARBEZOTextTextCount.text = $"{progress}/{taskCount}";
        }

        private void OnBtnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckErrorCode(G.Player.GetMeta<ShipMeta>().ReqReceiveShipTaskReward(TaskId));
        }

        private void OnBtnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Hide<UIShipEquipTask>();
            int taskType = Utils.ShipUtils.GetShipTaskType(TaskId);
            switch (taskType)
            {
                case 1:
                    var cfg1 = GameCommon.Cfg.CShipEquipMainTask.I(TaskId);
                    GameApp.I.GetModule<FunctionJump>().TaskJump(cfg1.TaskType, cfg1.Parameter1);
                    break;
                case 2:
                    var cfg2 = GameCommon.Cfg.CShipEquipTask.I(TaskId);
                    GameApp.I.GetModule<FunctionJump>().TaskJump(cfg2.TaskType, cfg2.Parameter1);
                    break;
            }
        }
    } 
}
