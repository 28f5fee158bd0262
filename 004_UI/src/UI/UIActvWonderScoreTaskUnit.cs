/*
 * Draws one task entry of the wonder-score task list: its star count, icon, points awarded and a
 * finished mark. SetData stores the ids, then reads the task config and the activity's player data
 * to choose the points. Clicking the entry opens UIActvWonderScoreTaskPop for the same activity
 * and task.
 */
using System.Collections.Generic;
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

namespace UI
{
    [UINodeDescribe(typeof(UIActvWonderScore), "Root/Animation/TaskList/Viewport/UIActvWonderScoreTaskUnit")]
    public partial class UIActvWonderScoreTaskUnit : UIWidget
    {
        /// <summary>
        /// Set by SetData before the config lookup, so a click still opens the popup with these ids
        /// even when the config is missing.
        /// </summary>
        public long ActvId { get; private set; }
        public int TaskId { get; private set; }
        #region life cycle

        public UIActvWonderScoreTaskUnit()
        {
        }
        
        public UIActvWonderScoreTaskUnit(GameObject go)
        {
        	GameObject = go;
        }
        
        protected override void OnLoad()
        {
            this.OnAutoLoad(); // ctrl+c 自动生成
            // 在这之后，你可能会用到的
            //  (AUGOLoad 发现新的后，生成在这里)
        }

        //注册事件
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion
        #region private methods

        public void SetData(long actvId,int taskId)
        {
            this.ActvId = actvId;
            this.TaskId = taskId;
            CActvWonderTaskCfg actvTaskconfig = CActvWonderTask.I(taskId);
            if (actvTaskconfig == null)
            {
                return;
            }
            alteria.ActivityItem item = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(actvId);
            // Base points from the config. They are replaced below when a score-multiplier tier
            // applies.
            int score = actvTaskconfig.Integral;
            //  计算多倍积分
            if (item.wonderScoreData.scoreMulti > 0 && item.wonderScoreData.scoreMulti <=actvTaskconfig.TriggerCondition[0])
            {
                // Walks the tiers from the last index back and uses the first whose threshold is
                // at least scoreMulti. Example: TriggerCondition [5,3,1], Score [2,3,4],
                // scoreMulti 2 and Integral 100. Index 2 fails (2 > 1), index 1 matches, and score
                // becomes 300. A scoreMulti of zero or above TriggerCondition[0] keeps the base
                // points.
                for (int i = actvTaskconfig.TriggerCondition.Count - 1; i >= 0 && item.wonderScoreData.scoreMulti > 0; i--)
                {
                    if (item.wonderScoreData.scoreMulti <= actvTaskconfig.TriggerCondition[i])
                    {
                        score = (int)(score * actvTaskconfig.Score[i]);
                        break;
                    }
                }
            }
            mChildGroupControllerStar.RefreshChildCount(actvTaskconfig.Star);
            UIHelper.SetLongText(mGARBEZOTextIntegralNum, score);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, actvTaskconfig.Icon);
            // Being received, not merely finished, is what turns on the finish mark.
            bool finish = Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckSubActivityReceived(actvId,taskId);
            this.mGoFinish.SetActive(finish);
        }

        #endregion

        #region ui trigger
        private void OnBtnItemTrigger(GameObject go, PointerEventData data)
        {
            // Passes the ids stored by SetData, so the popup filters its refresh events by the
            // same task.
            UIActvWonderScoreTaskPopData uIData = new UIActvWonderScoreTaskPopData
            {
                actvId = ActvId,
                taskId = TaskId,
            };
            WndMgr.Show<UIActvWonderScoreTaskPop>(uIData);
        }
        #endregion
    }
}
