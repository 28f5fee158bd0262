/*
 * Shows one troop slot in the to-do list. Refresh receives a TroopInfoData that may be null. A
 * null value draws an idle slot labelled with the troop index; otherwise the troop's current state
 * is built into a reused TroopUIShowData and drawn by RefreshState. Each state sets an icon and a
 * label key, then either starts a countdown on the slider text or stops it and writes the troop's
 * position there. The single button reads the stored data: with a troop it jumps to view that
 * troop, and without one it opens a function panel that depends on what is unlocked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameCommon;
using alteria;
using GameCommon.Const;
using Logic;

namespace UI
{    
    /// <summary>
    /// UIToDoTroopUnit
    /// </summary>
    [UINodeDescribe(typeof(UIToDoList), "Root/List/Viewpoint/Content/TroopRoot/Content/UIToDoTroopUnit")]
    public class UIToDoTroopUnit : UIWidget
    {
        //------------------------------------------------
        // Attribute IDs
        //------------------------------------------------
        GARBEZOImage mGARBEZOImageIcon;
        GARBEZOText mGARBEZOTextStateTxt;
        GARBEZOText mGARBEZOTextDescTxt;
        Slider mSlider;
        GARBEZOText mGARBEZOTextTime;
        GARBEZOText mTextBtnCommonTitle;
        GameObject mBtnUIBtnCommon;

        /// <summary>
        /// Null means the slot has no troop, and the button handler reads this to decide where to
        /// jump.
        /// </summary>
        private TroopInfoData mData = null;
        /// <summary>
        /// Allocated once and refilled on every RefreshTroopInfo call rather than created anew for
        /// each refresh.
        /// </summary>
        private TroopUIShowData mShowData = new TroopUIShowData();
        //------------------------------------------------
        // Constructors
        //------------------------------------------------
        public UIToDoTroopUnit()
        {
        }

        public UIToDoTroopUnit(GameObject go)
        {
            GameObject = go;
        }

        //------------------------------------------------
        // IPart API
        //------------------------------------------------
        private void OnAutoLoad()
        {
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Img/Icon");
            mGARBEZOTextStateTxt = mGo.GetComponent<GARBEZOText>("StateTxt");
            mGARBEZOTextDescTxt = mGo.GetComponent<GARBEZOText>("DescTxt");
            mSlider = mGo.GetComponent<UnityEngine.UI.Slider>("Slider");
            mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Slider/Time");
            mTextBtnCommonTitle = mGo.GetComponent<GARBEZOText>("Btn/UIBtnCommon/title");
            mBtnUIBtnCommon = mGo.FindByFullPath("Btn/UIBtnCommon");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        //------------------------------------------------
        // extend methods
        //------------------------------------------------
        public void Refresh(TroopInfoData data, int index, bool showTroopIndex)
        {
            // Stored before branching, so the button handler acts on the same troop, or null, that
            // was last drawn.
            mData = data;
            if (data == null)
            {
                RefreshEmpty(index, showTroopIndex);
            }
            else
            {
                RefreshTroopInfo(data);
            }
        }

        private void RefreshEmpty(int index, bool showTroopIndex)
        {
            // An idle slot has no timer or position, so the slider is hidden and the state text
            // carries the label instead.
            mSlider.gameObject.SetActive(false);
            mGARBEZOTextStateTxt.gameObject.SetActive(true);
            if (showTroopIndex)
            {
                // When indices are shown, the number is appended straight after the localized
                // label with no separator; for index 2 the label ends in "2". Otherwise the key
                // itself is assigned to the text.
                mGARBEZOTextStateTxt.text = LocalizationMgr.Get("Text_ToDo_Pop_Troop_March") + index.ToString();
            }
            else
            {
                mGARBEZOTextStateTxt.text = "Text_ToDo_Pop_Troop_March";
            }
            mGARBEZOTextDescTxt.text = "Text_ToDo_Pop_Idle";
            mTextBtnCommonTitle.text = "Text_Mail_Go_To_Btn";
        }

        private void RefreshTroopInfo(TroopInfoData data)
        {
            // The show data is generated against the current scene ID and the troop's ID.
            // RefreshState then reads troopState, sceneID, position, stateEndTime and
            // stateDuration from it.
            mShowData.GenerateTroopShowData(new Map.MapSceneHandle(G.CurSceneID), data.ID, false);
            RefreshState(mShowData);
            // The description and button title keys are the same for any active troop, whatever
            // its state.
            mGARBEZOTextDescTxt.text = "Text_ToDo_Pop_Doing";
            mTextBtnCommonTitle.text = "Text_Share_alliance_btn";
        }

        private void RefreshState(TroopUIShowData showData)
        {
            // Stationary states (standby, station, fighting, assistance) stop the timer and show a
            // position; timed states start a countdown. Marching, returning, gathering and rally
            // ready and marching pass no position, so the slider carries the countdown instead.
            switch (showData.troopState)
            {
                case TroopState.Standby:
                    // Standby shows no state text and sets no icon, so the icon stays as last set.
                    mGARBEZOTextStateTxt.gameObject.SetActive(false);
                    StopTime();
                    RefreshPosition(showData.sceneID, showData.position);
                    break;
                case TroopState.Station:
                    mGARBEZOTextStateTxt.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_Icon_Buduizhuangtai_Zhuzha", false);
                    mGARBEZOTextStateTxt.text = "Text_Troop_State_1";
                    StopTime();
                    RefreshPosition(showData.sceneID, showData.position);
                    break;
                case TroopState.Fighting:
                // Normal fighting and rally fighting share one icon and one label.
                case TroopState.RallyFighting:
                    mGARBEZOTextStateTxt.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_Icon_Buduizhuangtai_Zhandou", false);
                    mGARBEZOTextStateTxt.text = "Text_Hero_State_4";
                    StopTime();
                    RefreshPosition(showData.sceneID, showData.position);
                    break;
                case TroopState.Marching:
                    mGARBEZOTextStateTxt.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_Icon_Buduizhuangtai_Xingjun", false);
                    mGARBEZOTextStateTxt.text = "Text_Hero_State_3";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    RefreshPosition(showData.sceneID);
                    break;
                case TroopState.Returning:
                    mGARBEZOTextStateTxt.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_Icon_Buduizhuangtai_Fanhui", false);
                    mGARBEZOTextStateTxt.text = "Text_union_status_returning";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    RefreshPosition(showData.sceneID);
                    break;
                case TroopState.Gather:
                    mGARBEZOTextStateTxt.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_Icon_Buduizhuangtai_caiji", false);
                    mGARBEZOTextStateTxt.text = "Text_Hero_State_6";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    RefreshPosition(showData.sceneID);
                    break;
                case TroopState.RallyReady:
                    mGARBEZOTextStateTxt.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_Icon_Buduizhuangtai_Jijie", false);
                    mGARBEZOTextStateTxt.text = "Text_union_status_rallying";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    RefreshPosition(showData.sceneID);
                    break;
                case TroopState.RallyMarching:
                    mGARBEZOTextStateTxt.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_Icon_Buduizhuangtai_Xingjun", false);
                    mGARBEZOTextStateTxt.text = "Text_Hero_State_3";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    RefreshPosition(showData.sceneID);
                    break;
                case TroopState.Assisance:
                    mGARBEZOTextStateTxt.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_Icon_Buduizhuangtai_yuanzhu", false);
                    mGARBEZOTextStateTxt.text = "Text_union_status_help";
                    StopTime();
                    RefreshPosition(showData.sceneID, showData.position);
                    break;
                default:
                    // Unknown states hide both the state text and the slider and stop any timer,
                    // so no stale countdown remains visible.
                    mGARBEZOTextStateTxt.gameObject.SetActive(false);
                    mSlider.gameObject.SetActive(false);
                    StopTime();
                    break;
            }
        }

        private void StartTiming(long endTime, long stateDuration)
        {
            // Any running countdown is stopped and its text cleared first, so switching from one
            // timed state to another never leaves two timers on the same text.
            StopTime();
            // A missing end time or a non-positive duration leaves the text empty instead of
            // starting a timer. For example, an endTime of 0 returns right after the clear.
            if (endTime <= 0 || stateDuration <= 0)
            {
                return;
            }

            // The slider is driven over stateDuration, so a state lasting 300 fills it over that
            // span while the text counts down to endTime.
            UIHelper.StartTiming(mGARBEZOTextTime, endTime, slider: mSlider, sliderDuration: stateDuration);
        }

        private void StopTime()
        {
            UIHelper.StopTiming(mGARBEZOTextTime);
            mGARBEZOTextTime.text = string.Empty;
        }

        private void RefreshPosition(long sceneId, Vector3? pos = null)
        {
            // Both branches make the slider visible. Only stationary states pass a position, and
            // that position replaces the countdown text with the formatted scene position.
            if (pos.HasValue)
            {
                mSlider.gameObject.SetActive(true);
                mGARBEZOTextTime.text = UIHelper.GetUnitShowPosition(sceneId, pos.Value);
            }
            else
            {
                mSlider.gameObject.SetActive(true);
            }
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (mData != null)
            {
                // With a troop bound, the button jumps straight to viewing that troop by its ID.
                GameApp.I.GetModule<FunctionJump>().JumpWithParameters(FunctionJumpType.ViewTroop, mData.ID);
            }
            else
            {
                FunctionType type;
                // Without a troop, the intelligence troop panel opens if that function is
                // unlocked, and the march panel opens otherwise. The chosen function type is
                // passed as an int parameter.
                if (UIHelper.IsUnlock(FunctionType.Intelligence))
                {
                    type = FunctionType.IntelligenceTroop;
                }
                else
                {
                    type = FunctionType.March;
                }

                GameApp.I.GetModule<FunctionJump>().JumpWithParameters(FunctionJumpType.OpenFunctionPanel, (int)type);
            }
        }
    }
}
