/*
 * Fills one stage tab with its label and an optional red point. BindData resolves a sub-activity
 * ID to its stage through the score-multiplier config and hands the stage to BindDataByStage.
 * BindDataByStage writes one localized stage label into the closed, open and locked state texts.
 * OnAutoLoad, run from OnLoad, must have cached those texts before either bind method is called.
 */
using GameCommon;
using Red;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
    public partial class StageTabs
    {
        private class UIStageTabSlotItem : UIWidget
        {
            private GameObject mGoSelect;
            private GARBEZOText mGARBEZOTextClose;
            private GARBEZOText mGARBEZOTextOpen;
            private GARBEZOText mGARBEZOTextLock;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int subActivityID, bool showRedPoint, long activityID)
            {
                var data = GameCommon.Cfg.CActvScoreMulti.I(subActivityID);
                // An unknown sub-activity ID returns early, so the slot keeps whatever label and
                // red point it had.
                if (data == null)
                {
                    return;
                }

                this.BindDataByStage(data.Stage, showRedPoint, activityID);
            }

            public void BindDataByStage(int stage, bool showRedPoint, long activityID)
            {
                // The red point is keyed by activity ID and stage, so each tab tracks its own
                // stage's reminders.
                if (showRedPoint)
                {
                    mGo.AddRedPoint(RedPointType.ActivityStage, activityID, stage);
                }

                // The stage number is spliced into the localization key, so stage 2 reads the key
                // ending in "_2"; every stage shown needs its own key.
                string displayWords = LocalizationMgr.Get(string.Format("Text_Actv_Tab_Figure_Roman_{0}", stage));
                // All three state texts get the same label, so the tab reads the same whichever
                // state style the tab group applies.
                mGARBEZOTextClose.text = displayWords;
                mGARBEZOTextOpen.text = displayWords;
                mGARBEZOTextLock.text = displayWords;
            }
            public UIStageTabSlotItem() {}
            public UIStageTabSlotItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoSelect
            {
                get{ return mGoSelect;}
            }
            public GARBEZOText GARBEZOTextClose
            {
                get{ return mGARBEZOTextClose;}
            }
            public GARBEZOText GARBEZOTextOpen
            {
                get{ return mGARBEZOTextOpen;}
            }
            public GARBEZOText GARBEZOTextLock
            {
                get{ return mGARBEZOTextLock;}
            }
            private void OnAutoLoad()
            {
                // Child paths are fixed; the Select object here is the same one StageTabs collects
                // per index to highlight the chosen tab.
                mGoSelect = mGo.FindByFullPath("Select");
                mGARBEZOTextClose = mGo.GetComponent<GARBEZOText>("State_Close/Text");
                mGARBEZOTextOpen = mGo.GetComponent<GARBEZOText>("State_Open/Text");
                mGARBEZOTextLock = mGo.GetComponent<GARBEZOText>("State_Lock/Text");
            }
        }
    }
}
