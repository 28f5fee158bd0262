/*
 * Edits one troop template inside the troop-creation window. The window has a row of five preset
 * slots, a scrolling list of soldier-type percentage inputs, and cancel, save and delete buttons.
 * OnLoad binds the nodes and registers the two refresh callbacks. OnShown then takes the
 * UITroopEditorData from Data, and every handler reads and writes that same object, so OnShown
 * must run before any click or cell refresh. Function template IDs are edited on their own, with
 * the preset row hidden and a delete button shown; other IDs are picked from the preset slots.
 * Save and delete go through TroopMeta, and a removal event redraws the view when it hits the
 * edited template.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Const;
using Logic;
using GARBEZO.UI;
using UnityEngine;
using UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using System;
using GARBEZO.Localization;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// 编辑部队管理器。
    /// </summary>
    [UINodeDescribe(typeof(UIMapCreateTroop), "Root/Animation/EditorRoot")]
    public class UIMapCreateTroopEditor : UIPart<UIMapCreateTroopEditorData>
    {
        protected GameObject mGoUISoldierTemplateUnit;
        protected GameObject mGoPresets;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectSoldierList;
        protected ChildGroupController mChildGroupControllerOptions0;
        protected GameObject mBtnUIBtnCommon;
        protected GameObject mBtnTemplateCancelBtn;
        protected GameObject mBtnTemplateSaveBtn;
        protected GameObject mBtnTemplateDeleteBtn;

        /// <summary>
        /// Invoked first by cancel, save and delete, before any request is sent. If it is left
        /// null, save and delete still send their requests.
        /// </summary>
        public Action mOnCloseEvent;
        /// <summary>
        /// Set in OnShown from Data. The template ID, icon index and percentages edited here are
        /// written straight into this object, and the save request is built from it.
        /// </summary>
        private UITroopEditorData mTroopEditorData;

        private void OnAutoLoad()
        {
            mGoUISoldierTemplateUnit = GameObject.FindByFullPath("SoldierList/ViewPort/UISoldierTemplateUnit");
            mGoPresets = GameObject.FindByFullPath("Presets");
            mLoopVerticalScrollRectSoldierList = GameObject.GetComponent<LoopVerticalScrollRect>("SoldierList");
            mChildGroupControllerOptions0 = GameObject.GetComponent<ChildGroupController>("Presets/Options");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Presets/SetBtn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "DownBtn/TemplateCancelBtn", OnBtnTemplateCancelBtnTrigger, out mBtnTemplateCancelBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "DownBtn/TemplateSaveBtn", OnBtnTemplateSaveBtnTrigger, out mBtnTemplateSaveBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "DownBtn/TemplateDeleteBtn", OnBtnTemplateDeleteBtnTrigger, out mBtnTemplateDeleteBtn);
        }
        /// <summary>
        /// 加载。
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // Units of the preset row are filled by OnRefreshSoldierOptions whenever
            // RefreshChildCount runs on the options group.
            mChildGroupControllerOptions0.AddRefreshBarEvent<UICreateTroopOptionUnit>(OnRefreshSoldierOptions);
            // Each recycled soldier cell is filled by OnRefreshSoldierUnit with its list index.
            LoopScrollFactory.Create<UISoldierTemplateUnit>(mLoopVerticalScrollRectSoldierList, mGoUISoldierTemplateUnit, OnRefreshSoldierUnit);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mTroopEditorData = Data.troopEditorData;
            Refresh();
        }

        /// <summary>
        /// Called on show, after a preset is picked, and after a removal event for the edited
        /// template. It redraws both sections because Fill can change both the template and the
        /// percentages.
        /// </summary>
        private void Refresh()
        {
            RefreshSoldierTemplate();
            RefreshSoldierTypeList();
        }

        /// <summary>
        /// A function template ID hides the preset row and shows delete instead. Any other ID shows
        /// the preset row, and RefreshChildCount(5) re-fills all five slots so the selection and
        /// icon are redrawn.
        /// </summary>
        private void RefreshSoldierTemplate()
        {
            if (TroopConst.IsFunctionTemplateID(mTroopEditorData.TemplateID))
            {
                mGoPresets.SetActive(false);
                mBtnTemplateDeleteBtn.SetActive(true);
                return;
            }
            mGoPresets.SetActive(true);
            mBtnTemplateDeleteBtn.SetActive(false);
            mChildGroupControllerOptions0.RefreshChildCount(5);
        }

        private void OnRefreshSoldierOptions(int index, UICreateTroopOptionUnit unit)
        {
            // With a function template every slot maps to the edited ID. Otherwise the slot index
            // is turned into a preset template ID, so slots 0 to 4 each give one preset.
            var troopTemplateId = TroopConst.IsFunctionTemplateID(mTroopEditorData.TemplateID) ? mTroopEditorData.TemplateID : TroopConst.IndexToTroopTemplateID(index);
            var troopTemplateData = G.Player.GetMeta<TroopMeta>().GetTroopTemplateData(troopTemplateId);
            var isSelected = mTroopEditorData.TemplateID == troopTemplateId;
            // The selected slot shows the icon index being edited, which may not be saved yet.
            // Other slots show their stored icon, or 0 when that template has no stored data.
            unit.Refresh(troopTemplateId, (isSelected ? mTroopEditorData.TemplateIconIndex : troopTemplateData?.templateIconIndex ?? 0));
            unit.SetSelected(isSelected);
            unit.onClick = OnClickTroopTemplate;
        }

        private void RefreshSoldierTypeList()
        {
            mLoopVerticalScrollRectSoldierList.totalCount = SoldierConst.SoldierType.AllPlayerSoldierTypes.Count;
            mLoopVerticalScrollRectSoldierList.RefreshCells();
        }

        private void OnRefreshSoldierUnit(UISoldierTemplateUnit unit, int index)
        {
            // Guards the index against the soldier-type list, the same list totalCount was set
            // from.
            if (SoldierConst.SoldierType.AllPlayerSoldierTypes.Count > index)
            {
                var troopType = SoldierConst.SoldierType.AllPlayerSoldierTypes[index];
                // A type with no entry yet shows 0.
                var perValue = mTroopEditorData.soldierTypePer.GetValueOrDefault(troopType);
                unit.Refresh(troopType, perValue);
                unit.OnValueChangeEvent = OnSoldiersSelectValueChange;
            }
        }

        /// <summary>
        /// Keeps the sum of all soldier-type percentages at 100 or below, and returns the value
        /// actually stored so the cell can show the clamped number. Example: the total is 80, this
        /// type held 30 and the input is 60, so 80 - 30 + 60 = 110 and the input becomes 100 - 80 +
        /// 30 = 50. If the other types already sum past 100, Mathf.Max turns the negative result
        /// into 0.
        /// </summary>
        private int OnSoldiersSelectValueChange(UISoldierTemplateUnit unit, int inputVal)
        {
            var curSoldierType = unit.mCurShowSoldierType;
            var curTotalPer = mTroopEditorData.soldierTypePer.Values.Sum();
            var preTypePer = mTroopEditorData.soldierTypePer.GetValueOrDefault(curSoldierType);
            if (100 < (curTotalPer - preTypePer + inputVal))
            {
                inputVal = Mathf.Max(100 - curTotalPer + preTypePer, 0);
            }
            mTroopEditorData.soldierTypePer[curSoldierType] = inputVal;
            return inputVal;
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            var uiMapTroopPresetsIconData = new UIMapTroopPresetsIconData()
            {
                onSetPresetIndex = OnSetPresetIndex,
                selectIndex = mTroopEditorData.TemplateIconIndex,
            };
            WndMgr.Show<UIMapTroopPresetsIcon>(uiMapTroopPresetsIconData);
        }

        private void OnBtnTemplateCancelBtnTrigger(GameObject go, PointerEventData data)
        {
            mOnCloseEvent?.Invoke();
        }

        private void OnBtnTemplateSaveBtnTrigger(GameObject go, PointerEventData data)
        {
            // The close callback runs before any request, so an error tip appears after it has
            // run.
            mOnCloseEvent?.Invoke();
            if (TroopConst.IsFunctionTemplateID(mTroopEditorData.TemplateID))
            {
                // A function template left with every percentage at zero is treated as a delete.
                // If nothing was ever stored for it, the method exits without a request; otherwise
                // a remove request is sent.
                if (mTroopEditorData.SoldierTypePerIsAllZero())
                {
                    var troopMeta = G.Player.GetMeta<TroopMeta>();
                    if (troopMeta.GetTroopTemplateData(mTroopEditorData.TemplateID) == null)
                    {
                        //这个新建的模板,前面没有填数值,这边也没有填就直接退出去了,不用弹出提示和发协议
                        return;
                    }
                    troopMeta.RemoveTroopTemplateReq(mTroopEditorData.TemplateID);
                    return;
                }
                // Only function templates go through CheckTypePerWithFill before the modify
                // request; preset templates are sent with the percentages as they stand.
                mTroopEditorData.CheckTypePerWithFill();
                var errorCode = G.Player.GetMeta<TroopMeta>().ModifyTroopTemplateReq(
                        mTroopEditorData.TemplateID,
                        mTroopEditorData.SelectHeroIDs,
                        mTroopEditorData.soldierTypePer,
                        mTroopEditorData.CurSelectShipID,
                        mTroopEditorData.TemplateIconIndex);
                // A non-success code from the request is shown as a tip.
                if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }
            else
            {
                var errorCode = G.Player.GetMeta<TroopMeta>().ModifyTroopTemplateReq(
                        mTroopEditorData.TemplateID,
                        mTroopEditorData.SelectHeroIDs,
                        mTroopEditorData.soldierTypePer,
                        mTroopEditorData.CurSelectShipID,
                        mTroopEditorData.TemplateIconIndex);
                if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }
        }

        private void OnClickTroopTemplate(UICreateTroopOptionUnit unit)
        {
            // Loads the clicked preset's data into the shared editor data, then redraws both
            // sections.
            var troopTemplateId = unit.mTemplateID;
            mTroopEditorData.Fill(troopTemplateId);
            Refresh();
        }

        /// <summary>
        /// Callback from the icon picker opened by the set button, which passes the current icon
        /// index as its start. Only the preset row is redrawn, since that is where the icon
        /// appears.
        /// </summary>
        private void OnSetPresetIndex(int index)
        {
            mTroopEditorData.TemplateIconIndex = index;
            RefreshSoldierTemplate();
        }

        private void OnBtnTemplateDeleteBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            mOnCloseEvent?.Invoke();
            // Delete acts only on function template IDs. A template with no stored data is dropped
            // without a request.
            if (!TroopConst.IsFunctionTemplateID(mTroopEditorData.TemplateID))
            {
                return;
            }
            var troopMeta = G.Player.GetMeta<TroopMeta>();
            if (troopMeta.GetTroopTemplateData(mTroopEditorData.TemplateID) == null)
            {
                //这个新建的模板,前面没有填数值,这边也没有填就直接退出去了,不用弹出提示和发协议
                return;
            }
            troopMeta.RemoveTroopTemplateReq(mTroopEditorData.TemplateID);
        }

        /// <summary>
        /// Handler for the OnRemoveTroopTemplate event; removals of other templates leave the view
        /// as it is.
        /// </summary>
        private void OnRemoveTroopTemplate(int removeId)
        {
            if (removeId == mTroopEditorData.TemplateID)
            {
                Refresh();
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The int argument is the removed template ID. UnregisterEvent(this) later drops every
            // handler registered with this object as owner.
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnRemoveTroopTemplate, OnRemoveTroopTemplate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
    }
}
