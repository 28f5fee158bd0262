/*
 * Renders one row of the alliance pirate reward list, either a pirate task or a stronghold-battle
 * level, depending on UIAlliancePirateRewardType. The owning window calls Refresh for each visible
 * row with the row index, the round's start level and the active tab type. Refresh resolves the
 * row's config ID, fills the reward strip, reads claim state from UnionMeta and toggles the
 * received marker and the locked and claim buttons. For level rows, RefreshEnemy also sums the
 * combat power of the level's monsters, and the info button opens UIAlliancePirateBubble for that
 * level. A click on the claim button sends a request for this row's reward to UnionMeta and passes
 * the result to CheckErrorCode.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameCommon.Troop;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public partial class UIAlliancePirateReward
    {
        [UINodeDescribe(typeof(UIAlliancePirateReward), "Root/Animation/Page/List/View/UIAlliancePirateRewardUnit")]
        private class UIAlliancePirateRewardUnit : UIWidget
        {
            /// <summary>
            /// Config ID of the row: a task ID for Task rows, a pirate level for Pirate rows.
            /// Refresh sets it, and every other method reads it.
            /// </summary>
            private int mIndex;
            private UIAlliancePirateRewardType mAlliancePirateRewardType;
            private GameObject mGoImgReceived;
            private GameObject mGoUIItemTemplate;
            private GameObject mGoEnemy;
            private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
            private GARBEZOText mGARBEZOTextTxtTitle;
            private GARBEZOText mGARBEZOTextTextCount;
            private GARBEZOText mTextPower;
            private GameObject mBtnBtnLocked;
            private GameObject mBtnBtnClaim;
            private GameObject mBtnInfo;

            public UIAlliancePirateRewardUnit()
            {
            }

            public UIAlliancePirateRewardUnit(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoImgReceived => mGoImgReceived;
            public GameObject GoUIItemTemplate => mGoUIItemTemplate;
            public GameObject GoEnemy => mGoEnemy;
            public LoopHorizontalScrollRect LoopHorizontalScrollRectRewardList => mLoopHorizontalScrollRectRewardList;
            public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;
            public GARBEZOText GARBEZOTextTextCount => mGARBEZOTextTextCount;
            public GARBEZOText TextPower => mTextPower;
            public GameObject BtnBtnLocked => mBtnBtnLocked;
            public GameObject BtnBtnClaim => mBtnBtnClaim;
            public GameObject BtnInfo => mBtnInfo;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(int index, int startIndex, UIAlliancePirateRewardType alliancePirateRewardType)
            {
                mAlliancePirateRewardType = alliancePirateRewardType;
                // Task rows map the list index through the task ID table. Pirate rows add the
                // round's start level, so with startIndex 20 the row at index 3 shows level 23.
                mIndex = alliancePirateRewardType == UIAlliancePirateRewardType.Task
                    ? CUnionPirateTask.Instance.IDS[index]
                    : index + startIndex;
                // Runs before the reward check, so the enemy block is updated even when the row
                // has no reward configured.
                RefreshEnemy();

                int rewardID;
                if (alliancePirateRewardType == UIAlliancePirateRewardType.Task)
                {
                    rewardID = CUnionPirateTask.I(mIndex)?.Reward ?? 0;
                }
                else
                {
                    rewardID = UIHelper.GetUnionPirateCfg(mIndex)?.Reward ?? 0;
                }
                // A missing config or a zero reward ends the refresh here, so the title, count and
                // buttons keep whatever they showed before.
                if (rewardID == 0)
                {
                    return;
                }
                ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectRewardList.gameObject, rewardID);

                var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
                bool canClaim;
                bool received;
                if (alliancePirateRewardType == UIAlliancePirateRewardType.Task)
                {
                    // A task with no data on the player counts as neither claimable nor received.
                    canClaim = meta.GetUnionPirateTaskData(mIndex)?.state == alteria.UnionPirateTaskState.CanClaim;
                    received = meta.GetUnionPirateTaskData(mIndex)?.state == alteria.UnionPirateTaskState.Claimed;
                }
                else
                {
                    // For levels, a finished level makes the reward claimable.
                    canClaim = meta.IsFinishPirateLevel(mIndex);
                    received = meta.IsPirateRewardReceived(mIndex);
                }

                mGARBEZOTextTxtTitle.text = getTxtTitle();
                mGARBEZOTextTextCount.text = getTxtCount();

                // Received takes priority over claimable: only the received marker is shown, and
                // both buttons are hidden.
                if (received)
                {
                    mGoImgReceived.SetActive(true);
                    mBtnBtnLocked.SetActive(false);
                    mBtnBtnClaim.SetActive(false);
                    return;
                }
                mGoImgReceived.SetActive(false);
                // When not received, exactly one of the locked and claim buttons is visible.
                mBtnBtnLocked.SetActive(!canClaim);
                mBtnBtnClaim.SetActive(canClaim);
            }

            private void RefreshEnemy()
            {
                // Hidden by default, so task rows and levels without a config show no enemy block.
                mGoEnemy.SetActive(false);
                if (mAlliancePirateRewardType != UIAlliancePirateRewardType.Pirate)
                {
                    return;
                }
                var pirateCfg = UIHelper.GetUnionPirateCfg(mIndex);
                if (pirateCfg == null)
                {
                    return;
                }
                mGoEnemy.SetActive(true);
                long totalPower = 0;
                // Monsters whose config is missing are skipped and add nothing to the total.
                foreach (int monsterID in pirateCfg.PiratGroup)
                {
                    var monsterCfg = CUnitConfigMonster.I(monsterID);
                    if (monsterCfg == null)
                    {
                        continue;
                    }
                    // Each monster gets a freshly rented, empty dictionary, which returns to the
                    // pool at the end of the block.
                    using (DictionaryPool<long, long>.Get(out var values))
                    {
                        var numericValues = new NumericValueDictionary(values);
                        totalPower += TroopUtils.CalcSoldierCombatPower(monsterCfg.Soldiers, numericValues, NumericEffectType.NONE, null, true);
                    }
                }
                mTextPower.text = LocalizationMgr.Format("Text_PirateFlag_Info_Total_Power", UIHelper.ThreeDigitsCommaSeparated(totalPower));
            }

            private string getTxtTitle()
            {
                if (mAlliancePirateRewardType == UIAlliancePirateRewardType.Pirate)
                {
                    // Pirate rows use the level number itself as the title argument.
                    return LocalizationMgr.Format("Text_Pirate_FalgShip_task_title", mIndex);
                }
                return UIHelper.GetTaskDesc(CUnionPirateTask.I(mIndex));
            }

            private string getTxtCount()
            {
                var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
                if (mAlliancePirateRewardType == UIAlliancePirateRewardType.Pirate)
                {
                    int maxFinishLevel = meta.MaxFinishPirateLevel;
                    bool finished = meta.IsFinishPirateLevel(mIndex);
                    bool received = meta.IsPirateRewardReceived(mIndex);
                    // A finished or received level shows the level number twice in the green
                    // style, for example 23 and 23. Otherwise, the red style shows
                    // min(MaxFinishPirateLevel, level) against the level, so with 21 finished,
                    // level 23 shows 21 and 23.
                    if (finished || received)
                    {
                        return LocalizationMgr.Format("Text_Actv_Wonder_Task_Green", mIndex, mIndex);
                    }
                    return LocalizationMgr.Format("Text_Actv_Wonder_Task_Red", Mathf.Min(maxFinishLevel, mIndex), mIndex);
                }

                var taskData = meta.GetUnionPirateTaskData(mIndex);
                var taskCfg = CUnionPirateTask.I(mIndex);
                if (taskCfg == null)
                {
                    // Without a task config, the count text is empty.
                    return "";
                }
                string total = UIHelper.ThreeDigitsCommaSeparated(taskCfg.Count);
                // Missing task data counts as zero progress, and progress is capped at the target,
                // so 1500 against a target of 1000 shows as 1,000.
                string progress = UIHelper.ThreeDigitsCommaSeparated(System.Math.Min(taskData?.progress ?? 0L, (long)taskCfg.Count));
                // Missing task data is treated as in progress and shown in red, for example 250 of
                // 1,000. Any other state shows the full target twice in green.
                if ((taskData?.state ?? alteria.UnionPirateTaskState.InProgress) == alteria.UnionPirateTaskState.InProgress)
                {
                    return LocalizationMgr.Format("Text_Actv_Wonder_Task_Red", progress, total);
                }
                return LocalizationMgr.Format("Text_Actv_Wonder_Task_Green", total, total);
            }

            private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
            {
                // mIndex is looked up as a pirate level. If no config matches, nothing opens.
                var pirateCfg = UIHelper.GetUnionPirateCfg(mIndex);
                if (pirateCfg == null)
                {
                    return;
                }
                var bubbleData = new UIAlliancePirateBubbleData();
                bubbleData.pirateCfgID = pirateCfg.ID;
                // The bubble anchors to this button with its arrow set to Top. pos keeps its
                // default value.
                bubbleData.rectTransform = mBtnInfo.transform as RectTransform;
                bubbleData.arrowDir = ArrowDir.Top;
                WndMgr.Show<UIAlliancePirateBubble>(bubbleData);
            }

            private void OnBtnBtnLockedTrigger(GameObject go , PointerEventData data)
            {
                
            }

            /// <summary>
            /// The request matches the row type: a level reward for Pirate rows, a task reward
            /// otherwise. Both go through CheckErrorCode.
            /// </summary>
            private void OnBtnBtnClaimTrigger(GameObject go, PointerEventData data)
            {
                if (mAlliancePirateRewardType == UIAlliancePirateRewardType.Pirate)
                {
                    UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.UnionMeta>().ReqReceiveUnionPirateReward(mIndex));
                }
                else
                {
                    UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.UnionMeta>().ReqReceiveUnionPirateTaskReward(mIndex));
                }
            }

            /// <summary>
            /// Resolves child nodes by path and wires the three buttons. It runs from OnLoad,
            /// before Refresh dereferences these fields.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoImgReceived = mGo.FindByFullPath("Root/Img_Received");
                mGoUIItemTemplate = mGo.FindByFullPath("Root/RewardList/View/Content/UIItemTemplate");
                mGoEnemy = mGo.FindByFullPath("Enemy");
                mLoopHorizontalScrollRectRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("Root/RewardList");
                mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("Root/txt_title");
                mGARBEZOTextTextCount = mGo.GetComponent<GARBEZOText>("Root/text_count");
                mTextPower = mGo.GetComponent<GARBEZOText>("Enemy/Power");
                mBtnBtnLocked = mGo.FindByFullPath("Root/btn_locked");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnLocked, OnBtnBtnLockedTrigger, false);
                mBtnBtnClaim = mGo.FindByFullPath("Root/btn_Claim");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnClaim, OnBtnBtnClaimTrigger, false);
                mBtnInfo = mGo.FindByFullPath("Enemy/btn_Info");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnInfo, OnBtnInfoTrigger, false);
            }
        }

        /// <summary>
        /// The numeric values double as tab indices: the window switches to tab (int)type, and
        /// OnClickTab maps tab 0 to Task and any other tab to Pirate.
        /// </summary>
        public enum UIAlliancePirateRewardType
        {
            Task = 0,//任务奖励
            Pirate = 1,//据点战奖励
        }
    }
}
