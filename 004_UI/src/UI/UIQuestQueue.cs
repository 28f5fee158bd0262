/*
 * Shows a bar of up to three entry buttons (command room, explore, alliance skill), each opening
 * its own window when clicked. OnLoad binds the buttons through OnAutoLoad and puts a point-style
 * red point on the command room button. ShowCheck returns true when either the Intelligence or the
 * Adventure function is unlocked. RefreshBtn decides which buttons are visible; it runs when the
 * part is shown and whenever a FunctionStateChange event names one of those two functions.
 */
using Framework;
using Logic;
using Red;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FunctionType = GameCommon.Const.FunctionType;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Quest/UIQuestQueue.prefab")]
    public class UIQuestQueue : UIPart
    {
        protected Image mImageIcon;
        protected GARBEZOText mGARBEZOTextText;
        protected GameObject mBtnOpen;
        protected GameObject mBtnExplore;
        protected GameObject mBtnAllianceSkill;

        /// <summary>
        /// Child paths are resolved under this part's GameObject. Each AddListener call also
        /// returns the found button object through its out parameter, which is the only place the
        /// three button fields are assigned.
        /// </summary>
        private void OnAutoLoad()
        {
            mImageIcon = GameObject.GetComponent<Image>("BtnRoot/Product/icon");
            mGARBEZOTextText = GameObject.GetComponent<GARBEZOText>("BtnRoot/Product/Text");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "BtnRoot/Product", OnBtnOpenTrigger,
                out mBtnOpen);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "BtnRoot/Explore", OnBtnExploreTrigger,
                out mBtnExplore);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "BtnRoot/AllianceSkill",
                OnBtnAllianceSkillTrigger, out mBtnAllianceSkill);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // This must follow OnAutoLoad, because mBtnOpen is still unassigned before that call.
            mBtnOpen.AddRedPoint(RedPointType.CommandRoom, redPointMode: RedPointMode.Point);
        }

        protected override bool ShowCheck()
        {
            return UIHelper.IsUnlock(FunctionType.Intelligence, false) ||
                   UIHelper.IsUnlock(FunctionType.Adventure, false);
        }

        protected override void OnShown()
        {
            RefreshBtn();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Passing this as owner lets UnregisterEvent remove every handler this part registered
            // with one call.
            GameEvent.EventMgr.I.RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange,
                this);
        }

        /// <summary>
        /// Only the function id in arg1 is checked, and the state flag arg2 is ignored. Changes to
        /// any function other than Intelligence or Adventure leave the buttons as they are.
        /// </summary>
        private void OnFunctionStateChange(int arg1, bool arg2)
        {
            if (arg1 == (int)FunctionType.Intelligence || arg1 == (int)FunctionType.Adventure)
            {
                RefreshBtn();
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Explore is hidden inside an expedition scene, while crossing, or when Adventure is
        /// locked. The command room button ignores crossing. For example, with both functions
        /// unlocked, not in an expedition and crossing, Explore is hidden and the command room
        /// button is shown. The alliance skill button depends only on
        /// CheckCanShowUnionSkillEntrance, and it is recomputed only when this method runs.
        /// </summary>
        private void RefreshBtn()
        {
            bool isInCross = G.Player.GetMeta<SceneMeta>().IsCrossing;
            bool isInExpd = G.ExpdScene != null;
            mBtnExplore.SetActive(!isInExpd && UIHelper.IsUnlock(FunctionType.Adventure, false) && !isInCross);
            mBtnOpen.SetActive(!isInExpd && UIHelper.IsUnlock(FunctionType.Intelligence, false));

            var btnState = UIHelper.CheckCanShowUnionSkillEntrance();
            mBtnAllianceSkill.SetActive(btnState);
        }

        private void OnBtnOpenTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UICommandRoom>();
        }

        private void OnBtnExploreTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIExplore>();
        }

        private void OnBtnAllianceSkillTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIAllianceSkillPop>();
        }
    }
}
