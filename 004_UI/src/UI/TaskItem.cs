/*
 * Shows one activity task row: its reward item, description, progress bar, and a goto button,
 * receive button or claimed tip for its reward state. BindData stores the sub-activity data that
 * ShowScore, ShowState and both button handlers read, so it must run before any of them. The goto
 * button jumps to the task's target through the function-jump module. The receive button claims
 * the reward through the activity meta and pops a tip for any non-success error code.
 */
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(path = "Assets/Res/UI/Prefab/ActvExpdTask/TaskItem.prefab")]
    public partial class TaskItem : UIWidget
    {
        private UISubActivityData mData;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void BindData(UISubActivityData subActivityData)
        {
            mData = subActivityData;

            // A sub-activity with no task config refreshes the item view with reward 0.
            mItemUnitViewUIItemTemplate.Refresh(GameCommon.Cfg.CActvKvkTask.I(subActivityData.SubActivityId)?.Reward ?? 0);

            ShowScore();
            ShowState();
        }

        private void ShowState()
        {
            var rewardState = UIHelper.GetActivityRewardState(mData);
            // All three indicators are hidden first, so a state not listed below leaves the row
            // showing none of them.
            mGoUIBtnGoto.SetActive(false);
            mGoUIBtnReceive.SetActive(false);
            mGoTip.SetActive(false);
            switch (rewardState)
            {
                case RewardState.NotAvailable:
                {
                    var configTask = GameCommon.Cfg.CActvKvkTask.I(mData.SubActivityId);
                    // The goto button appears only when a task config exists and UIHelper reports
                    // a usable jump for it.
                    bool canGoto = configTask != null && UIHelper.CheckTaskJump(configTask);
                    mGoUIBtnGoto.SetActive(canGoto);
                    break;
                }
                case RewardState.Available:
                    mGoUIBtnReceive.SetActive(true);
                    break;
                case RewardState.Claimed:
                    mGoTip.SetActive(true);
                    break;
            }
        }

        private void ShowScore()
        {
            mGARBEZOTextDesc.text = G.Player.GetMeta<Logic.ActivityMeta>().GetSubActivityDesc(mData.ActivityId, mData.SubActivityId);


            long curProgress = mData.Progress;
            long targetProgress = mData.TotalProgress;

            string progressTxt = UIHelper.ThreeDigitsCommaSeparated(curProgress);
            string targetTxt = UIHelper.ThreeDigitsCommaSeparated(targetProgress);
            // Float division gives the fill; for example, 1500 of 2000 gives 0.75.
            mSliderSlider.value = curProgress * 1f / targetProgress;

            // Reaching or passing the target picks the green text key, otherwise the red one; both
            // take the comma-separated current and target values.
            if (curProgress >= targetProgress)
            {
                mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_Actv_Wonder_Task_Green", progressTxt, targetTxt);
            }
            else
            {
                mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_Actv_Wonder_Task_Red", progressTxt, targetTxt);
            }
        }
        private void OnBtnUIBtnGotoTrigger(GameObject go, PointerEventData data)
        {
            var configTask = GameCommon.Cfg.CActvKvkTask.I(mData.SubActivityId);
            if (configTask != null)
            {
                Logic.GameApp.I.GetModule<Logic.FunctionJump>().TaskJump(configTask);
            }
        }

        private void OnBtnUIBtnReceiveTrigger(GameObject go, PointerEventData data)
        {
            // The state is read again on press, so a reward claimed or changed since ShowState is
            // not claimed.
            if (UIHelper.GetActivityRewardState(mData) == RewardState.Available)
            {
                GameCommon.ErrorCode err;
                // Stage 0 takes the plain reward call; any other stage claims through the staged
                // call with that stage.
                if (mData.Stage == 0)
                {
                    err = G.Player.GetMeta<Logic.ActivityMeta>().ReceiveActivityReward(mData.ActivityId, mData.SubActivityId);
                }
                else
                {
                    err = G.Player.GetMeta<Logic.ActivityMeta>().ReceiveStageActivityReward(mData.ActivityId, mData.Stage, mData.SubActivityId);
                }
                
                if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err);
                }
            }
        }
    }
}
