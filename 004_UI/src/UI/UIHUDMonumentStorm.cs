/*
 * Shows a monument's storm state: a state label with a tips button, and an attacking section whose
 * text and progress bar run a cooldown countdown. OnAutoLoad resolves the children and hooks the
 * tips button to onClickBtnTips. StartAttackCoolDownTimer and StopAttackCoolDownTimer start and
 * stop UIHelper timing on the attacking text, and hiding the HUD stops it as well. Unregistering
 * also removes this object from the global EventMgr, in addition to the base unregistration.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDMonumentStorm.prefab")]
    public class UIHUDMonumentStorm : HUDUIElement
    {
        private GameObject mGoAttacking;
        private GARBEZOText mGARBEZOTextStateText;
        private GARBEZOSlider mGARBEZOSliderProgressBar;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProAttackingText;
        private GameObject mBtnTips;
        /// <summary>
        /// Raised with this HUD when the tips button is clicked; while it is null, clicks do
        /// nothing.
        /// </summary>
        public System.Action<UIHUDMonumentStorm> onClickBtnTips;

        public UIHUDMonumentStorm()
        {
        }
        public UIHUDMonumentStorm(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoAttacking = mGo.FindByFullPath("Root/Attacking");
            mGARBEZOTextStateText = mGo.GetComponent<GARBEZOText>("Root/StateText");
            mGARBEZOSliderProgressBar = mGo.GetComponent<GARBEZOSlider>("Root/Attacking/ProgressBar");
            mGARBEZOTextMeshProAttackingText = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Attacking/AttackingText");
            mBtnTips = mGo.FindByFullPath("Root/StateText/Tips");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnTips, OnBtnTipsTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Same call as StopAttackCoolDownTimer, so a cooldown started earlier is stopped
            // whenever the HUD hides.
            UIHelper.StopTiming(mGARBEZOTextMeshProAttackingText);
        }

        /// <summary>
        /// 开始攻击冷却计时
        /// </summary>
        public void StartAttackCoolDownTimer(long endTime, long stateDuration, System.Action endCallback)
        {
            // One StartTiming call gets both the attacking text and the progress slider, together
            // with endTime, stateDuration, endCallback and UIHelper.FormatTimeStr.
            UIHelper.StartTiming(mGARBEZOTextMeshProAttackingText, endTime, null, null, true, endCallback, UIHelper.FormatTimeStr, false, 1f, mGARBEZOSliderProgressBar, stateDuration);
        }

        /// <summary>
        /// 停止攻击冷却计时开启
        /// </summary>
        public void StopAttackCoolDownTimer()
        {
            UIHelper.StopTiming(mGARBEZOTextMeshProAttackingText);
        }

        private void OnBtnTipsTrigger(GameObject go, PointerEventData data)
        {
            onClickBtnTips?.Invoke(this);
        }
    }
}
