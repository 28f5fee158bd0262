/*
 * A slot tile in a composite equipment area. It shows a 1-based slot number, an installed or empty
 * state and a selection highlight, and hands clicks to its owner. The owner sets each tile through
 * RefreshIndex and SetSelected, and reads SlotIndex from the tile passed to onClick.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Logic;
using GameCommon;
using System;

namespace UI
{
    [UINodeDescribe(typeof(UIShipEquipMain), "Root/Area/CompositeRoot/CompositelState/CompositelSlots/UICompositelSlotUnit")]
    public class UICompositelSlotUnit : UIWidget
    {
        public UICompositelSlotUnit()
        {
        }

        public UICompositelSlotUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoSelect = mGo.FindByFullPath("select");
            mGoUnInstall = mGo.FindByFullPath("UnInstall");
            mGoInstall = mGo.FindByFullPath("Install");
            mSlotIndexText = mGo.GetComponent<GARBEZOText>("Install/Text");
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnUICompositelSlotUnitTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        private GameObject mGoSelect;
        private GameObject mGoUnInstall;
        private GameObject mGoInstall;
        private GARBEZOText mSlotIndexText;

        public int SlotIndex { get; private set; }

        /// <summary>
        /// Receives the clicked tile itself, so one handler can serve every slot. If nothing is
        /// assigned, clicks are ignored.
        /// </summary>
        public Action<UICompositelSlotUnit> onClick;

        public void RefreshIndex(int index, bool haveEquip)
        {
            SlotIndex = index;
            // The index is zero-based while the label is one-based: index 0 shows "1".
            mSlotIndexText.text = (index + 1).ToString();
            mGoInstall.SetActive(haveEquip);
            mGoUnInstall.SetActive(!haveEquip);
        }

        public void SetSelected(bool selected)
        {
            mGoSelect.SetActive(selected);
        }

        private void OnBtnUICompositelSlotUnitTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            onClick?.Invoke(this);
        }
    }
}
