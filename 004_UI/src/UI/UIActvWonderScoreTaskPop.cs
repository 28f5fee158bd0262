/*
 * Shows a popup for one task of a wonder-score activity, chosen by the activity id and task id in
 * its data. RefreshUI runs each time the popup is shown and again whenever a refresh event names
 * the same activity (and, for sub-activity refreshes, the same task). It rereads the task config
 * and the player's ActivityMeta, draws progress and description, and picks which single action
 * button is visible. Donate opens the shared donate window with a callback that sends the donation
 * request. Go jumps to where the task can be done, and Ok and Close close the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO.UI;
using GARBEZO;
using GARBEZO.Localization;
using GameCommon.Cfg;
using static GameCommon.ErrCodeCommon;
using GameEvent;
using GameCommon;
using GameCommon.Task;

namespace UI
{
    /// <summary>
    /// Popup input: the activity instance and the task config id within it. Both are compared
    /// against event arguments to decide whether a refresh concerns this popup.
    /// </summary>
    public class UIActvWonderScoreTaskPopData : UIData
    {
        public long actvId;
        public int taskId;
    }

    [Identifier(2093536600)] // ctrl+c 自动生成
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWonderScoreTaskPop.prefab", nameof(UILayer.Window))]
    public partial class UIActvWonderScoreTaskPop : UIBase<UIActvWonderScoreTaskPopData>
    {
        /// <summary>
        /// Passed by ref to UIHelper.ItemObtainJump when Go follows a config jump, so the helper
        /// can write back into this field and keep it between clicks.
        /// </summary>
        Logic.ItemObtainSourceData mSourceData;

        #region private methods
        protected override void OnLoad()
        {
            // OnAutoLoad has to run first because it fills the widget fields that RefreshUI and
            // the button handlers read.
            OnAutoLoad(); // ctrl+c 自动生成
                          // 在这之后，你可能会用到的
                          //  (AUGOLoad 发现新的后，生成在这里)
            
        }



        protected override void OnShown()
        {
            base.OnShown();
            RefreshUI();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        void OnRefreshSubActivityUI(long activityId, int subId)
        {
            // Both ids must match, so a refresh for another task of the same activity is ignored.
            if (this.Data.actvId != activityId || this.Data.taskId != subId)
            {
                return;
            }
            this.RefreshUI();
        }
        void OnRefreshActivityWonderPlayerTaskData(long activityId)
        {
            // Filters only on the activity, so any change to the player's task data in this
            // activity redraws the popup.
            if (this.Data.actvId != activityId)
            {
                return;
            }
            this.RefreshUI();
        }
        //注册事件
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both handlers are registered with this as owner, so the single UnregisterEvent(this)
            // call drops them together.
            EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, (actId, subId) =>
            {
                OnRefreshSubActivityUI(actId, subId);
            }, this);
            EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnRefreshActivityWonderPlayerTaskData, (actId) =>
            {
                OnRefreshActivityWonderPlayerTaskData(actId);
            }, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshUI()
        {
            // A missing config returns before the buttons are hidden, so they keep whatever state
            // they had.
            CActvWonderTaskCfg actvTaskconfig = CActvWonderTask.I(Data.taskId);
            if (actvTaskconfig == null)
            {
                return;
            }
            // All three action buttons are hidden first so that exactly one is turned back on
            // below.
            this.mBtnBtnOk.SetActive(false);
            this.mBtnBtnDonate.SetActive(false);
            this.mBtnBtnGo.SetActive(false);

            Logic.ActivityMeta meta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            long progress = meta.GetSubActivityProgress(Data.actvId, Data.taskId);
            int total = actvTaskconfig.Count;
            // Fraction of the target reached: for example, progress 30 with Count 120 gives 0.25.
            mSliderSlider.value = progress * 1f / total;
            this.mGARBEZOTextSliderTxt.text = LocalizationMgr.Format("Text_x/y", UIHelper.ThreeDigitsCommaSeparated(progress), UIHelper.ThreeDigitsCommaSeparated(total));
            this.mGARBEZOTextDesc.text = UIHelper.GetTaskDesc(actvTaskconfig);

            // Received takes priority, so a claimed task offers only Ok whatever its type.
            bool isReceive = Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckSubActivityReceived(Data.actvId, Data.taskId);
            //  已经领取过
            if (isReceive)
            {
                this.mBtnBtnOk.SetActive(true);
                return;
            }
            //  积分捐献
            if (actvTaskconfig.TaskType == TaskType.AddActiveScore)
            {
                this.mBtnBtnDonate.SetActive(true);
            }
            else
            {
                // Go is offered when the config has a jump id or the helper finds a task-type
                // jump. OnBtnBtnGoTrigger follows the same two routes in that order.
                if (actvTaskconfig.Jump > 0 || UIHelper.CheckTaskJump(actvTaskconfig))
                {
                    this.mBtnBtnGo.SetActive(true);
                }
                else
                {
                    this.mBtnBtnOk.SetActive(true);
                }
            }
        }
        #endregion

        #region ui trigger
        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }
        void OnBtnBtnDonateTrigger(GameObject go, PointerEventData data)
        {
            CActvWonderTaskCfg actvTaskconfig = CActvWonderTask.I(Data.taskId);
            if (actvTaskconfig.TaskType == TaskType.Error)
            {
                return;
            }
            int itemId = actvTaskconfig.Parameter1;
            Logic.ActivityMeta meta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            long progress = meta.GetSubActivityProgress(Data.actvId, Data.taskId);
            // Caps the amount at what is still needed: Count 500 with progress 120 allows 1 to
            // 380.
            int maxNum = (int)(actvTaskconfig.Count - progress);
            // Reuses the alliance donate window with this task's item and limits. The window calls
            // onDonate with the chosen item and amount.
            UIAllianceTrapDonateData uIData = new UIAllianceTrapDonateData
            {
                itemId = itemId,
                min = 1,
                max = maxNum,
                onDonate = OnBtnDonateTrigger,
                showGuildReward = false,
            };
            WndMgr.Show<UIAllianceTrapDonate>(uIData);
        }
        private bool OnBtnDonateTrigger(int itemId, int num)
        {
            // Sends the donation for this activity and task. The bool from CheckErrorCode is what
            // the donate window gets back.
            ErrorCode errorCode = Logic.G.Player.GetMeta<Logic.ActivityMeta>().ActivityWonderScoreDonateReq(Data.actvId, Data.taskId, itemId, num);
            return UIHelper.CheckErrorCode(errorCode);
        }
        void OnBtnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            CActvWonderTaskCfg actvTaskconfig = CActvWonderTask.I(Data.taskId);
            // A config jump id wins over the task-type jump even when both could apply.
            if (actvTaskconfig.Jump > 0)
            {
                UIHelper.ItemObtainJump(ref this.mSourceData, actvTaskconfig.Jump);
                return;
            }
            if (actvTaskconfig.TaskType == TaskType.Error)
            {
                return;
            }
            // With no config jump, the task type and its Parameter1 decide the destination.
            Logic.GameApp.I.GetModule<Logic.FunctionJump>().TaskJump(actvTaskconfig.TaskType, actvTaskconfig.Parameter1);
        }
        void OnBtnBtnOkTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }
        #endregion
    }
}
