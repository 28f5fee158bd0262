/*
 * A map widget for one intelligence task. It shows the configured icon and background, shows a
 * countdown for one task type, and on click asks the scene's IntelligenceSystem to watch the task.
 * Refresh stores the task id for the click handler and restarts the timer, and OnHidden stops that
 * timer.
 */
using GameCommon;
using Logic;
using System;
using alteria;
using GameCommon.Cfg;
using Map;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIIntelligenceTask")]
    public class UIHUDIntelligenceTask : HUDUIElement
    {
        private GameObject mGoTroopStatus;

        private GameObject mGoTime;

        private GARBEZOImage mImgTaskIcon;
        private Image mImgTaskBG;
        private GARBEZOText mTextTime;

        private long mTaskID;

        public UIHUDIntelligenceTask()
        {

        }

        public UIHUDIntelligenceTask(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoTroopStatus = mGo.FindByFullPath("Root/TroopStatus");
            mGoTime = mGo.FindByFullPath("Root/Time");
            mImgTaskIcon = mGo.GetComponent<GARBEZOImage>("Root/Mask/Icon");
            mImgTaskBG = mGo.GetComponent<Image>("Root/BG");
            mTextTime = mGo.GetComponent<GARBEZOText>("Root/Time/Txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The widget's root object is the click target, and the troop status stays hidden from
            // load onward.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnClick);
            mGoTroopStatus.SetActive(false);
        }

        public void OnHidden()
        {
            UIHelper.StopTiming(mTextTime);
        }

        public void Refresh(IntelligenceTaskData taskData)
        {
            // The id is stored before the config check, so when the config is missing a click
            // still watches this task while the visuals keep the previous task's look.
            mTaskID = taskData.id;
            var cfg = CIntelligenceTask.I(taskData.cfgID);
            if (cfg == null)
            {
                return;
            }

            // An empty display key hides the image instead of setting it. The background below
            // follows the same rule.
            if (!string.IsNullOrEmpty(cfg.DKIcon))
            {
                mImgTaskIcon.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImgTaskIcon, cfg.DKIcon);
            }
            else
            {
                mImgTaskIcon.gameObject.SetActive(false);
            }

            if (!string.IsNullOrEmpty(cfg.DKIconBg))
            {
                mImgTaskBG.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImgTaskBG, cfg.DKIconBg);
            }
            else
            {
                mImgTaskBG.gameObject.SetActive(false);
            }

            // The old timer is stopped first so a reused widget does not keep counting the
            // previous task's time.
            UIHelper.StopTiming(mTextTime);
            // Only tasks whose config Type is 7 count down to taskData.destroyTime.
            bool isTime = cfg.Type == 7;
            mGoTime.SetActive(isTime);
            if (isTime)
            {
                UIHelper.StartTiming(mTextTime, taskData.destroyTime);
            }
        }

        void OnClick(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // If there is no current scene, the ?. call skips the watch request.
            G.CurScene?.GetSystem<IntelligenceSystem>().WatchTask(mTaskID);
        }
    }
}
