/*
 * Drives an alliance panel that either starts the Trap or Pirate activity now or edits its
 * reserved start time, chosen by Data.openType. OnLoad finds the widgets and hooks the dropdown
 * listeners; each OnShown rebuilds the hour and five-minute option lists, loads the saved time
 * into mSelectHour and mSelectMinute, and starts on the open page. The left and right buttons flip
 * mShowReserve, and RefreshView routes to the matching page. Dropdown picks update the selection
 * and swap the Change and Confirm buttons depending on whether it differs from the time saved in
 * UnionMeta. Server events either refresh the view or close the panel after a pirate start begun
 * here.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using Logic;
using Services;
using TGS;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Event = UnityEngine.Event;
using GameEvent;

namespace UI
{
    /// <summary>
    /// Parameters passed in when the panel is opened.
    /// </summary>
    public class UIAllianceTimePredetermineData : UIData
    {
        /// <summary>
        /// Picks which saved time is read and which start request the open button sends; the
        /// switches below act only on Trap and Pirate.
        /// </summary>
        public alteria.ReserveOpenType openType;
    }
    
    [Identifier(-599144896)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceTimePredetermine.prefab")]
    public class UIAllianceTimePredetermine : UIBase<UIAllianceTimePredetermineData>
    {
        /// <summary>
        /// Set when the pirate open flow begins so that OnStartUnionPirate closes this panel;
        /// cleared again on hide.
        /// </summary>
        private bool mClickOpen = false;
        /// <summary>
        /// false shows the open page, true the reserve page; reset to false on every show.
        /// </summary>
        private bool mShowReserve = false;
        private bool mIsInit = false;
        /// <summary>
        /// Working selection, compared with the saved UnionMeta time to decide between the Change
        /// and Confirm buttons.
        /// </summary>
        private int mSelectHour = 0;
        private int mSelectMinute = 0;
        
        /// <summary>
        /// Parallel to the dropdown options: option index i holds value list[i], so each list and
        /// its dropdown must be rebuilt together.
        /// </summary>
        private List<int> mReserveHourList = new List<int>();
        private List<int> mReserveMinuteList = new List<int>();
        
        protected UnityEngine.GameObject mGoContentOpen;
        protected UnityEngine.GameObject mGoContentReserve;
        protected GARBEZO.UI.GARBEZOText mTextContentTitle;
        protected GARBEZO.UI.GARBEZOText mTextCd;
        protected UnityEngine.UI.Extensions.DropDownList mDropDownListHour;
        protected UnityEngine.UI.Extensions.DropDownList mDropDownListMinute;
        protected GARBEZO.UI.GARBEZODropdown mDropdownHour;
        protected GARBEZO.UI.GARBEZODropdown mDropdownMinute;
        protected UnityEngine.GameObject mBtnClose;
        protected UnityEngine.GameObject mBtnLeft;
        protected UnityEngine.GameObject mBtnRight;
        protected UnityEngine.GameObject mBtnOpen;
        protected UnityEngine.GameObject mBtnChange;
        protected UnityEngine.GameObject mBtnConfirm;
        
        /// <summary>
        /// OnAutoLoad must run first because the listeners attach to dropdowns it looks up.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mDropdownHour.onValueChanged.AddListener(OnDropdownHourChanged);
            mDropdownMinute.onValueChanged.AddListener(OnDropdownMinuteChanged);
        }
        
        protected override void OnShown()
        {
            base.OnShown();

            mShowReserve = false;
            // Options and selection are rebuilt on every show, so a pick left unsaved on a
            // previous show is dropped.
            InitDropdown();
            RefreshView();
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            mClickOpen = false;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // StartUnionPirate only closes the panel when mClickOpen is set;
            // UpdateUnionReserveInfo redraws the current page.
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.StartUnionPirate,OnStartUnionPirate, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionReserveInfo, OnUpdateUnionReserveInfo, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this panel as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnStartUnionPirate()
        {
            // Pirate starts not begun from this panel leave it open.
            if (mClickOpen)
            {
                mClickOpen = false;
                CloseSelf();
            }
        }
        
        private void OnUpdateUnionReserveInfo()
        {
            RefreshView();
        }

        /// <summary>
        /// 初始化下拉菜单
        /// </summary>
        private void InitDropdown()
        {
            mReserveHourList.Clear();
            var hourTextList = new List<string>();
            // Gives 24 two-digit options, for example hour 7 becomes "07".
            for (var hour = 0; hour < 24; hour++)
            {
                mReserveHourList.Add(hour);
                hourTextList.Add($"{hour:D2}");
            }
            mDropdownHour.ClearOptions();
            mDropdownHour.AddOptions(hourTextList);
            
            mReserveMinuteList.Clear();
            var minuteTextList = new List<string>();
            // Steps of five give 12 options, 00 through 55, so dropdown index 3 means minute 15.
            for (var minute = 0; minute < 60; minute += 5)
            {
                mReserveMinuteList.Add(minute);
                minuteTextList.Add($"{minute:D2}");
            }
            mDropdownMinute.ClearOptions();
            mDropdownMinute.AddOptions(minuteTextList);
            
            // Runs after the lists are filled so the reserve page can map the saved time to an
            // option index.
            InitSelect();
        }

        private void InitSelect()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // An openType other than Trap or Pirate leaves the previous selection as it was.
            switch (Data.openType)
            {
                case alteria.ReserveOpenType.Trap:
                    mSelectHour = unionMeta.TrapHour;
                    mSelectMinute = unionMeta.TrapMinute;
                    break;
                
                case alteria.ReserveOpenType.Pirate:
                    mSelectHour = unionMeta.PirateHour;
                    mSelectMinute = unionMeta.PirateMinute;
                    break;
            }
        }
        
        private void RefreshView()
        {
            if (mShowReserve)
            {
                // Reloading the saved time here means a reserve-info update discards any unsaved
                // dropdown pick.
                InitSelect();
                RefreshReserveView();
            }
            else
            {
                RefreshOpenView();
            }
        }

        private void RefreshOpenView()
        {
            mGoContentOpen.SetActive(true);
            mGoContentReserve.SetActive(false);
            mTextContentTitle.text = "Text_Actv_Time_Setting_title1";
        }
        
        private void RefreshReserveView()
        {
            mGoContentOpen.SetActive(false);
            mGoContentReserve.SetActive(true);
            mTextContentTitle.text = "Text_Actv_Time_Setting_title2";

            // A value off the grid, such as minute 7, gives -1 and leaves that dropdown unchanged;
            // SetValueWithoutNotify keeps this from re-entering the change handlers.
            var hourIndex = mReserveHourList.IndexOf(mSelectHour);
            if (hourIndex >= 0)
            {
                mDropdownHour.SetValueWithoutNotify(hourIndex);
            }
            
            var minuteIndex = mReserveMinuteList.IndexOf(mSelectMinute);
            if (minuteIndex >= 0)
            {
                mDropdownMinute.SetValueWithoutNotify(minuteIndex);
            }

            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // Any openType other than Pirate is compared against the Trap time.
            var isPirate = Data.openType == alteria.ReserveOpenType.Pirate;
            var savedHour = isPirate ? unionMeta.PirateHour : unionMeta.TrapHour;
            var savedMinute = isPirate ? unionMeta.PirateMinute : unionMeta.TrapMinute;
            // Example: saved 20:30, selected 20:35 gives true, so Change is shown and Confirm
            // hidden; picking 30 again flips them back.
            var hasChange = savedHour != mSelectHour || savedMinute != mSelectMinute;
            mBtnChange.SetActive(hasChange);
            mBtnConfirm.SetActive(!hasChange);
        }
        
        private void OnDropdownHourChanged(int index)
        {
            // The index comes from the dropdown whose options were built from this list, so it
            // stays in range.
            mSelectHour = mReserveHourList[index];
            RefreshReserveView();
        }
        
        private void OnDropdownMinuteChanged(int index)
        {
            mSelectMinute = mReserveMinuteList[index];
            RefreshReserveView();
        }

        private void OnBtnLeftTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            // Both arrows toggle the same flag, so with two pages either one switches to the other
            // page.
            mShowReserve = !mShowReserve;
            RefreshView();
        }
        
        private void OnBtnRightTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            mShowReserve = !mShowReserve;
            RefreshView();
        }

        private void OnBtnOpenTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            switch (Data.openType)
            {
                case alteria.ReserveOpenType.Trap:
                    OpenTrap();
                    break;
                
                case alteria.ReserveOpenType.Pirate:
                    OpenPirate();
                    break;
            }
        }

        private void OpenTrap()
        {
            // The trap start request is sent only from the green button's callback after the
            // player confirms.
            var cancelButtonParam = MsgBoxColorBtnParam.CreateCancel(null, ButtonColorEnum.Red);
            var okButtonParam = MsgBoxColorBtnParam.CreateGreen("Text_Rally_Auto_Join_UI_Open_Btn", OnTrapStartBattleTrigger);
            UIHelper.ShowMsgBoxOptions(null, "Text_Guild_Trap_open_tips", cancelButtonParam, okButtonParam);
        }
        
        private void OnTrapStartBattleTrigger()
        {
            var errorCode = G.Player.GetMeta<UnionMeta>().ReqUnionTrapStartBattle();
            // Failure codes are shown as a tip; success shows nothing here.
            if (errorCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                UIHelper.PopErrCodeTips(errorCode);
        }
        
        private void OpenPirate()
        {
            // Set before the checks below, so it stays set even when one of them returns early,
            // until the panel hides or a pirate start event arrives.
            mClickOpen = true;
            
            var unionMeta = G.Player.GetMeta<UnionMeta>();

            // 检查权限
            if (!unionMeta.CheckHavePermission(GameCommon.Const.AlliancePermissionEnum.UnionAuthorityBuildingManage))
            {
                UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeUnionAuthorityDenied);
                return;
            }
            
            // 检查当前是否有海盗船
            if (unionMeta.UnionShipId == 0)
            {
                UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeUnionShipNotExisted);
                return;
            }

            if (unionMeta.ShipState != alteria.UnionShipState.Standby)
            {
                UIHelper.PopTips("Text_PirateShip_open_failed_tip");
                return;
            }
            
            var sceneMeta = G.Player.GetMeta<SceneMeta>();
            // The ship's server and scene must match where the player is now; otherwise the
            // crossing error is shown.
            var isSameServer = sceneMeta.IsSceneMatched(unionMeta.UnionShipServerId, unionMeta.UnionShipSceneId);
            if (!isSameServer)
            {
                UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeForbiddenWhenCrossing);
                return;
            }
            
            // 兵力不高于警告下限时，弹出二次确认框
            if (unionMeta.TotalSoldierCount <= GameCommon.Cfg.CConstCfg.Instance.FlagshipSoldierWarnLowerLimit)
            {
                var errorTips = "Text_Pirate_Incoming_Open_Tips";
                Action okButtonAction = () =>
                {
                    var errorCode = G.Player.GetMeta<UnionMeta>().ReqStartUnionPirate();
                    UIHelper.CheckErrorCode(errorCode, true);
                };
                UIHelper.ShowMsgBoxOptions(null, errorTips, okButtonAction);
                return;
            }
            
            var tip = "Text_PirateShip_open_tips";
            Action okAction = () =>
            {
                var errorCode = G.Player.GetMeta<UnionMeta>().ReqStartUnionPirate();
                UIHelper.CheckErrorCode(errorCode, true);
            };
            UIHelper.ShowMsgBoxOptions(null, tip, okAction);
        }

        private void OnBtnChangeTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            // Sends the selected time for this openType; the Change button is shown only while it
            // differs from the saved time.
            var errorCode = G.Player.GetMeta<UnionMeta>().ChangeReserveTime(Data.openType, mSelectHour, mSelectMinute);
            if(!errorCode)
                UIHelper.PopErrCodeTips(errorCode);
        }
        
        private void OnBtnConfirmTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            // Confirm is shown only when the selection equals the saved time, so it just closes.
            CloseSelf();
        }

        private void OnBtnCloseTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            // Widgets are found by hierarchy path inside the prefab named in UIDescribe, so these
            // paths must follow that prefab's layout.
            mGoContentOpen = GameObject.FindByFullPath("Root/Animation/Content/ContentOpen");
            mGoContentReserve = GameObject.FindByFullPath("Root/Animation/Content/ContentReserve");
            mTextContentTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/State/Text");
            mTextCd = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/ContentOpen/txt_cd");
            mDropDownListHour = GameObject.GetComponent<UnityEngine.UI.Extensions.DropDownList>("Root/Animation/Content/ContentReserve/DropDownListHour");
            mDropDownListMinute = GameObject.GetComponent<UnityEngine.UI.Extensions.DropDownList>("Root/Animation/Content/ContentReserve/DropDownListMinute");
            mDropdownHour = GameObject.GetComponent<GARBEZO.UI.GARBEZODropdown>("Root/Animation/Content/ContentReserve/DropdownHour");
            mDropdownMinute = GameObject.GetComponent<GARBEZO.UI.GARBEZODropdown>("Root/Animation/Content/ContentReserve/DropdownMinute");
            // Each call hooks a click handler and returns the button object through out;
            // mBtnChange and mBtnConfirm are later toggled with SetActive.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/BtnLeft", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/BtnRight", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/ContentOpen/Btn", OnBtnOpenTrigger, out mBtnOpen);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/ContentReserve/BtnChange", OnBtnChangeTrigger, out mBtnChange);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/ContentReserve/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
        }
    }
}
