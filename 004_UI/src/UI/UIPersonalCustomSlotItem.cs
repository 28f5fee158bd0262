/*
 * Drives the clickable tile for the custom head image inside a personalize list cell. The owning
 * cell binds a data item to it and assigns OnClicked. A click on the tile's root passes the bound
 * item back through that callback.
 */
using DG.Tweening;
using Logic;
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;

namespace UI
{
    public class UIPersonalCustomSlotItem : UIWidget
    {
        #region Init
        private GameObject mGoImg0;
        private GameObject mGoChoose;
        private GARBEZOImage mGARBEZOImageImg0;
        public UIPersonalCustomSlotItem() { }
        public UIPersonalCustomSlotItem(GameObject go)
        {
            base.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoImg0 = mGo.FindByFullPath("Img");
            mGoChoose = mGo.FindByFullPath("Choose");
            mGARBEZOImageImg0 = this.mGo.GetComponent<GARBEZOImage>("Img");
            // The listener is attached to the tile's root object, so a click anywhere on the tile
            // counts.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnCustomizeTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// The owning template assigns this on show and clears it on hide. A click while it is null
        /// does nothing.
        /// </summary>
        public Action<IPersonalizeData> OnClicked;
        #endregion

        private IPersonalizeData mData;
        public void BindData(IPersonalizeData data)
        {
            this.mData = data;
        }

        private void OnBtnCustomizeTrigger(GameObject go, PointerEventData data)
        {
            // Forwards whatever was bound last. This may be null if BindData has not run.
            OnClicked?.Invoke(mData);
        }
    }
}
