/*
 * Window that shows the JinhaiCertificate count and lets the player request the Michelin daily
 * reward or close the window. The count is written once on each showing. The finish button only
 * sends the request and shows an error tip when the returned value fails its check. Nothing in
 * this window rewrites the count after the request.
 */
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using Text = UnityEngine.UI.Text;

namespace UI
{
    [Identifier(-1171904766)]
    [UIDescribe("Assets/Res/UI/Prefab/Building/UIJinhaiItemGain.prefab", "Window", UILabel.Normal)]
    public class UIJinhaiItemGain : UIBase
    {
        protected GameObject mGoHeroSpine;
        protected GARBEZOText mGARBEZOTextTextNum;
        protected GameObject mBtnBtnFinish;
        protected GameObject mBtnBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Read only when the window is shown, not after the reward request.
            mGARBEZOTextTextNum.text = Logic.G.Player.GetMeta<Logic.MichelinMeta>().JinhaiCertificate.ToString();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #region CtrlLogic
        private void OnBtnBtnFinishTrigger(GameObject go, PointerEventData data)
        {
            // A failing result is handed to PopErrCodeTips. A passing result does nothing further
            // here.
            var err = Logic.G.Player.GetMeta<Logic.MichelinMeta>().ReqReceiveMichelinDailyRewardReq();
            if (!err)
            {
                UIHelper.PopErrCodeTips(err);
            }
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion

        private void OnAutoLoad()
        {
            mGoHeroSpine = GameObject.FindByFullPath("Root/Content/HeroSpine");
            mGARBEZOTextTextNum = GameObject.GetComponent<GARBEZOText>("Root/Content/NUM/TextBuildingLevel");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/BtnFinish", OnBtnBtnFinishTrigger, out mBtnBtnFinish);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
