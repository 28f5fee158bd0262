/*
 * Lets the rally creator toggle the rally's numFullReadyFinished setting. OnShown copies the
 * cached value into a local flag, and closes immediately if the rally is not cached. Choose flips
 * the local flag and its checkmark. Confirm sends an update request only when the flag differs
 * from the cached value, and closes otherwise. When the update request succeeds, the window stays
 * open until the receipt event closes it.
 */
using GameCommon;
using GameEvent;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using Logic;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceRallyDetailedSetUp.prefab")]
    [Identifier(1100554022)]
    public class UIAllianceRallyDetailedSetUp : UIBase<UIAllianceRallyDetailedSetUpData>
    {
        protected GameObject mGoChoose;
        protected GameObject mBtnBtnConfirm;
        protected GameObject mBtnChoose;
        protected GameObject mBtnBtnClose;
        

        void OnAutoLoad()
        {
            mGoChoose = GameObjectExtensions.FindByFullPath(GameObject,"CentreOther/Animation/Content/Choose/Btn/Choose");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BtnConfirm", OnBtnBtnConfirmTrigger,out mBtnBtnConfirm);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/Content/Choose", OnBtnChooseTrigger,out mBtnChoose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/Title/BtnClose", OnBtnBtnCloseTrigger,out mBtnBtnClose);
        }
        

        /// <summary>
        /// Local working copy of the setting. It can differ from the cached rally value until
        /// Confirm sends it.
        /// </summary>
        private bool mNumFullReadyFinished;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            var info = G.Player.GetMeta<UnionMeta>().GetRallyInfo(Data.rallyId);
            if (info == null)
            {
                CloseSelf();
                return;
            }

            mNumFullReadyFinished = info.numFullReadyFinished;
            Refresh();
        }

        private void Refresh()
        {
            mGoChoose.SetActive(mNumFullReadyFinished);
        }
        
        //确认按钮
        private void OnBtnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            var info = G.Player.GetMeta<UnionMeta>().GetRallyInfo(Data.rallyId);
            if (info == null)
            {
                return;
            }

            // Comparing against a fresh cache read means an unchanged setting sends no request and
            // just closes the window.
            if (mNumFullReadyFinished != info.numFullReadyFinished)
            {
                UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqRallyUpdateReadyFinishInfo(Data.rallyId,mNumFullReadyFinished), true);
            }
            else
            {
                CloseSelf();
            }
        }

        private void OnBtnChooseTrigger(GameObject go, PointerEventData data)
        {
            mNumFullReadyFinished = !mNumFullReadyFinished;
            Refresh();
        }
        
        //关闭按钮
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        /// <summary>
        /// Closes on any receipt of this event; the rally ID and flag arguments are not checked.
        /// </summary>
        private void OnRallyUpdateReadyFinishInfoReceipt(long arg1, bool arg2)
        {
            CloseSelf();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered against this window so the UnregisterEvent(this) call in UnregisterEvent
            // removes it.
            EventMgr.I.RegisterEvent<long, bool>(TEventType.RallyUpdateReadyFinishInfoReceipt, OnRallyUpdateReadyFinishInfoReceipt, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
