/*
 * Shows a panel that is allowed only while the player is in a cross-server wonder, as ShowCheck
 * requires G.IsInKvkWonder. On show it picks the activity, starts a countdown to the scene's cross
 * end time and titles the panel with the wonder's localized name. The stored activity ids feed the
 * task window opened from its button, while the return button recalls by the expedition activity
 * id from ExpdMeta.
 */
using System;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Tools;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Random = System.Random;

namespace UI
{
	//UIActvExpdWonderStage
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/ActvExpdWonder/UIActvExpdWonderStage.prefab")]
    public class UIActvExpdWonderStage : UIPart
    {
        #region auto generated

        protected GARBEZOText	mGARBEZOTextTxtTitle;
		protected GARBEZOText	mGARBEZOTextTxtTime;
		protected GameObject	mBtnBtnActv;
		protected GameObject	mBtnBtnTask;
		protected GameObject	mBtnBtnReturn;

		private long mActivityID;
		private int mActivityCfgID;

		private void OnAutoLoad()
		{
			mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Txt_title");
			mGARBEZOTextTxtTime = GameObject.GetComponent<GARBEZOText>("Root/Txt_time");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnActv", OnBtnBtnActvTrigger, out mBtnBtnActv);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnTask", OnBtnBtnTaskTrigger, out mBtnBtnTask);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnReturn", OnBtnBtnReturnTrigger, out mBtnBtnReturn);
		}

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            var actv = G.Player.GetMeta<ActivityMeta>();
            // Takes the first activity of type 36 as listed by ActivityMeta; the list must hold at
            // least one id, as indexing an empty list throws.
            mActivityID = actv.GetActivityIdsByType(36).ToList()[0];
            mActivityCfgID = actv.GetActivityCfgID(mActivityID);
            var sceneMeta = G.Player.GetMeta<SceneMeta>();
            var endTime = sceneMeta.CrossEndTime;
            // Stops any running countdown before starting a new one, so repeated shows don't stack
            // timers on the same text.
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
            UIHelper.StartTiming(mGARBEZOTextTxtTime, endTime);
            // The wonder config's Name is used as a localization key and resolved with Get before
            // it is inserted into the title format.
            var cfg = CKVKWonder.I(sceneMeta.CrossKvkWonderID)?.Name ?? "";
            mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_Expd_Wonder_In_Battle", LocalizationMgr.Get(cfg));
        }

        protected sealed override bool ShowCheck()
        {
            return G.IsInKvkWonder;
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
        }
        
        private void OnBtnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            // Recalls using ExpdMeta's expedition activity id rather than the id chosen on show.
            UIHelper.RecallKvkCrossActivity(G.Player.GetMeta<ExpdMeta>().ExpdActivityID);
        }

        private void OnBtnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            // Opens the task window with the activity id and config id captured in OnShown.
            WndMgr.Show<UIActvInvasionTask>(new UIActivityData { ActivityId = mActivityID, CfgId = mActivityCfgID });
        }

        private void OnBtnBtnActvTrigger(GameObject go, PointerEventData data)
        {
        }
        #endregion
    }
}
