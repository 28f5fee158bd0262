/*
 * Displays one task row of a romance activity: it reads the task config, fills a horizontal reward
 * list, a progress slider with x/y text, and shows exactly one of the received marker, claim
 * button or locked button based on the player's activity meta. SetData must run first, since it
 * sets the activity and task ids that every lookup uses. A successful claim sets a pending flag
 * and notifies onClaim. The next score change for the same activity then plays a reward fly from
 * each item's cell and clears the flag. BindItemData records each bound cell per item id so those
 * fly positions can be found.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;


namespace UI
{
    [UINodeDescribe(typeof(UIActvRomance), "Root/Animation/Animation/List/View/TemplateQuest")]
    public partial class UIActvRomanceTaskUnit : UIWidget
    {
        /// <summary>
        /// Invoked with this unit and its task id only after the reward request returns success.
        /// </summary>
        public Action<UIActvRomanceTaskUnit, int> onClaim;

        long mActivityId;
        int mARTaskID;
        IReadOnlyList<EndowItemData> mEndowItems;
        /// <summary>
        /// Item id to the cell GameObject last bound for it; if two rewards share an item id, the
        /// later bound cell wins.
        /// </summary>
        Dictionary<int, GameObject> mEndowGos = new Dictionary<int, GameObject>();
        /// <summary>
        /// Set by a successful claim and consumed by the next score change for this activity.
        /// </summary>
        bool mNeedShowFly;

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Each cell is cloned from the template and filled by BindItemData.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollUnitReward,
                mGoTaskUIItem, BindItemData);
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore, OnUpdateActivityProgressScore, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Ignores other activities and unchanged scores, so the fly plays once per real score
        /// change after a claim.
        /// </summary>
        void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
        {
            if (activityId != mActivityId) return;

            if (score == oldScore) return;

            if (mNeedShowFly)
            {
                PlayFlyEffect();
            }
        }

        public Vector3 GetScorePosition()
        {
            return mImageUnitScoreIcon.transform.position;
        }

        /// <summary>
        /// Falls back to the reward list's own position when no cell for that item has been bound
        /// since the last SetData.
        /// </summary>
        public Vector3 GetRewardPosition(int itemID)
        {
            GameObject go;
            if (mEndowGos.TryGetValue(itemID, out go))
            {
                return go.transform.position;
            }

            return mLoopScrollUnitReward.transform.position;
        }

        public void SetData(long activityId, int taskID)
        {
            mActivityId = activityId;
            mARTaskID = taskID;
            mNeedShowFly = false;
            // Cleared before RefreshView rebinds cells, so positions from the previous task cannot
            // be used for this one.
            mEndowGos.Clear();

            RefreshView();
            RegisterEvent();
        }

        void BindItemData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItems[index]);
            mEndowGos[mEndowItems[index].itemID] = model.GameObject;
        }

        void RefreshView()
        {
            var cfgARTask = CActvRomanceTask.I(mARTaskID);
            // A missing config returns early and leaves the previous contents on screen.
            if (cfgARTask == null) return;

            mEndowItems = EndowHelper.GetPreviewEndowItems(cfgARTask.Reward, false);
            mLoopScrollUnitReward.totalCount = mEndowItems.Count;
            mLoopScrollUnitReward.RefreshCells();

            mTextScoreCount.text = $"{cfgARTask.Score}";
            mTextTitle.text = UIHelper.GetTaskDesc(cfgARTask);

            // A finished task shows a full slider and Count/Count; otherwise progress is divided
            // by Count, e.g. progress 3 of 5 gives 0.6 and "3/5".
            var finished = Logic.G.Player.GetMeta<ActivityMeta>().CheckSubActivityFinished(mActivityId, mARTaskID);
            if (finished)
            {
                mSliderCount.value = 1;
                mTextSlierCount.text = LocalizationMgr.Format("Text_x/y", cfgARTask.Count, cfgARTask.Count);
            }
            else
            {
                //获取进度
                long count = Logic.G.Player.GetMeta<ActivityMeta>().GetSubActivityProgress(mActivityId, mARTaskID);
                mSliderCount.value = (float)count / (float)cfgARTask.Count;
                mTextSlierCount.text = LocalizationMgr.Format("Text_x/y", count, cfgARTask.Count);
            }

            // Received shows the marker only; finished but not received shows Claim; anything else
            // shows Locked.
            var finished1 = Logic.G.Player.GetMeta<ActivityMeta>().CheckSubActivityReceived(mActivityId, mARTaskID);
            mGoReceived.SetActive(finished1);
            mBtnClaim.SetActive(!finished1 && finished);
            mBtnLocked.SetActive(!finished1 && !finished);
        }

        void PlayFlyEffect()
        {
            foreach (var itemData in mEndowItems)
            {
                var pos = new UIResourceFly.FlyPositionData()
                {
                    pos = GetRewardPosition(itemData.itemID),
                    isWorldSpace = false,
                };

                UIResourceFly.Fly(itemData.itemID, itemData.num, pos);
            }

            mNeedShowFly = false;
        }

        void OnBtnLockedTrigger(GameObject go, PointerEventData data)
        {
        }

        /// <summary>
        /// These checks repeat the button-visibility rules, so a click on a stale row sends no
        /// request.
        /// </summary>
        void OnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            var finished = Logic.G.Player.GetMeta<ActivityMeta>().CheckSubActivityFinished(mActivityId, mARTaskID);
            if (!finished) return;

            var received = Logic.G.Player.GetMeta<ActivityMeta>().CheckSubActivityReceived(mActivityId, mARTaskID);
            if (received) return;

            var ec = Logic.G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mActivityId, mARTaskID);
            if (ec != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ec);
                return;
            }

            mNeedShowFly = true;
            onClaim?.Invoke(this, mARTaskID);
        }
    }
}
