using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using Logic;
using GameEvent;
using System;


namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDToDo")]
    public class UIHUDToDo : HUDUIElement
    {
        /// <summary>
        /// Assigned by the owner after creation; a tap is ignored while it is null.
        /// </summary>
        public Action onClick;
        GameObject mBtnToDo;
        public UIHUDToDo()
        {

        }

        public UIHUDToDo(GameObject go)
        {
            GameObject = go;
        }

        void OnAutoLoad()
        {
            mBtnToDo = mGo.FindByFullPath("Root/ToDo");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnToDo, OnBtnToDoTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        void OnBtnToDoTrigger(GameObject go, PointerEventData data)
        {
            onClick?.Invoke();
        }
    }
}
