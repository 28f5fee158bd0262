/*
 * Map marker for an intelligence task: Refresh records the task id, and tapping the marker asks
 * the current scene's IntelligenceSystem to watch that task.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using Logic;
using Render.Scene;
using GameCommon.Cfg;
using GameCommon;
using DG.Tweening;
using GARBEZO.UI;
using EventType = GameEvent.EventType;
using GameEvent;
using alteria;


namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDTalentTrail")]
    public class UIHUDTalentTrail : HUDUIElement
    {
        GameObject mBtnTalentTrail;
        /// <summary>
        /// Stays 0 until Refresh is called, so a tap before any Refresh passes 0 to WatchTask.
        /// </summary>
        private long mTaskID;
        public UIHUDTalentTrail()
        {

        }

        public UIHUDTalentTrail(GameObject go)
        {
            GameObject = go;
        }

        void OnAutoLoad()
        {
            mBtnTalentTrail = mGo.FindByFullPath("Root/ToDo");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnTalentTrail, OnBtnTalentTrailTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnHide()
        {
            base.OnHide();

        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Besides the base cleanup, drops every EventMgr registration held for this element.
            EventMgr.I.UnregisterEvent(this);
        }
        public void Refresh(IntelligenceTaskData taskData)
        {
            mTaskID = taskData.id;
        }
        void OnBtnTalentTrailTrigger(GameObject go, PointerEventData data)
        {
            OpenHeroTalentTrail();
        }
        void OpenHeroTalentTrail()
        {
            // Does nothing when there is no current scene.
            G.CurScene?.GetSystem<Map.IntelligenceSystem>().WatchTask(mTaskID);
        }

    }
}
