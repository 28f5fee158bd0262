/*
 * Renders one row of the score task list. BindData looks up the task config, shows its description
 * and its score (blank when the task is hidden), shows the go button when UIHelper.CheckTaskJump
 * allows it, and shows the group header only when the caller asks for it and the group config
 * exists. Tapping go hides the activity main panel and the task window, then passes the task type
 * and first parameter to FunctionJump.
 */
using GameEvent;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// UIActvScoreTask - UIActvScoreTaskSlotItem
    /// </summary>
    public partial class UIActvScoreTask : UIBase<UIActvScoreTaskData>
    {
        private class UIActvScoreTaskSlotItem : UIWidget 
        {
            private int mTaskType;
            /// <summary>
            /// Set by BindData and read by the go handler at click time, so a click follows
            /// whichever task was bound last.
            /// </summary>
            private int mTaskID;

            private GameObject mGoItem = null;
            private GameObject mGoTitle = null;
            private GARBEZOText mGARBEZOTextTitle = null;
            private GARBEZOText mGARBEZOTextScore = null;
            private GARBEZOText mTextTitle = null;
            private GameObject mBtnGo = null;

            public UIActvScoreTaskSlotItem()
            {
            }

            public UIActvScoreTaskSlotItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoItem
            {
                get { return mGoItem; }
            }

            public GameObject GoTitle
            {
                get { return mGoTitle; }
            }

            public GARBEZOText GARBEZOTextTitle
            {
                get { return mGARBEZOTextTitle; }
            }

            public GARBEZOText GARBEZOTextScore
            {
                get { return mGARBEZOTextScore; }
            }

            public GARBEZOText TextTitle
            {
                get { return mTextTitle; }
            }

            public GameObject BtnGo
            {
                get { return mBtnGo; }
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            /// <summary>
            /// Rows are recycled by the loop scroll, so the header is reset to hidden with empty
            /// text on every call. It is restored only when the group config is found.
            /// </summary>
            public void BindData(int taskID, bool showTitle = false)
            {
                mTaskID = taskID;
                var cfg = CActvScoreTask.I(taskID);
                
                var finish = UIHelper.CheckTaskJump(cfg);
                mBtnGo.SetActive(finish);
                
                mGARBEZOTextTitle.text = cfg.TaskDesc;
                mGARBEZOTextScore.text = cfg.IsHide ? string.Empty : UIHelper.ThreeDigitsCommaSeparated(cfg.Score);
                mGoTitle.SetActive(false);
                mTextTitle.text = string.Empty;
                var groupCfg = CActvScoreTaskGroup.I(cfg.Group);
                // With showTitle false the header text is still filled but stays hidden.
                if (groupCfg != null)
                {
                    mGoTitle.SetActive(showTitle);
                    mTextTitle.text = groupCfg.GroupName;
                }
            }
            
            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                var cfg = CActvScoreTask.I(mTaskID);
                // A task type of 0 returns without hiding any window or jumping.
                if (cfg.TaskType == 0)
                {
                    return;
                }
                
                // Both windows are hidden before the jump is started.
                WndMgr.Hide<UIActvMainPanel>(false);
                WndMgr.Hide<UIActvScoreTask>(false);
                GameApp.I.GetModule<FunctionJump>().TaskJump(cfg.TaskType, cfg.Parameter1);
            }

            private void OnAutoLoad()
            {
                mGoItem = mGo.FindByFullPath("Item");
                mGoTitle = mGo.FindByFullPath("Title");
                mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Item/Num/Level");
                mGARBEZOTextScore = mGo.GetComponent<GARBEZOText>("Item/Num/Score");
                mTextTitle = mGo.GetComponent<GARBEZOText>("Title/txt");
                mBtnGo = mGo.FindByFullPath("Item/Num/btn_go");
                // Registered once at load; the handler reads mTaskID when clicked instead of
                // capturing a task.
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnGo, OnBtnGoTrigger, false);
            }
        }
    }
}
