/*
 * Window for viewing and editing the alliance announcement text. When shown, it copies the current
 * union description into the input field. Confirm filters the text through TgsHelper.FilterWords,
 * sends it with UpdateUnionDescReq, and closes on success or shows the error code otherwise. The
 * close button and the OnExitUnion event both close the window, and async work is tied to the hide
 * cancellation token so it stops when the window hides.
 */
using System.Dynamic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GameEvent;

namespace UI
{
    [GameCommon.Identifier(-331415414)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceAnnouncement.prefab", "Window")]
    public class UIAllianceAnnouncement : UIBase
    {
        protected GARBEZOInputField mInputFieldContent;
        protected GARBEZOText mTextShowContent;
        protected GameObject mBtnConfirm;
        protected GameObject mBtnClose;
        protected GameObject mBtnTranslate;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        private void OnAutoLoad()
        {
            mInputFieldContent = GameObject.GetComponent<GARBEZOInputField>("Root/Input3/Num");
            mTextShowContent = GameObject.GetComponent<GARBEZOText>("Root/Input3/Num/InputTxtScroll/Viewport/Content/ShowTxt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Confirm", OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/translate", OnBtnTranslateTrigger, out mBtnTranslate);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(GameEvent.TEventType.OnExitUnion, CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }
        
        void CheckContent(string desc)
        {
        }

        void OnEndEdit(string desc)
        {
            // Replaces the input with the filtered text, and shows an error tip only for non-empty
            // input whose filter result is not success. The continuation is cancelled when the
            // window hides.
            TgsHelper.Instance.FilterWords(desc)
                .ContinueWith((ret)=>
                {
                    if (!string.IsNullOrEmpty(desc) && ret.Item1 != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                    {
                        UIHelper.PopErrCodeTips(ret.Item1);
                    }
                    mInputFieldContent.text = ret.Item2;
                })
                .AttachExternalCancellation(GetCancellationTokenOnHide());
        }

        private void RefreshView()
        {
            alteria.UnionInfo unionInfo = G.Player.GetMeta<UnionMeta>().UnionInfo;
            // Without union data, the input keeps whatever text it already had.
            if (unionInfo == null)
            {
                return;
            }

            mInputFieldContent.text = unionInfo.desc;
        }

        private void OnBtnConfirmTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The hide token is taken at click time, so hiding the window cancels a pending filter
            // call.
            ConfirmAsync(GetCancellationTokenOnHide()).Forget();
        }

        private async UniTaskVoid ConfirmAsync(CancellationToken cancellationToken)
        {
            try
            {
                GameCommon.ErrorCode errorCode = GameCommon.ErrCodeCommon.ErrCodeSuccess;
                string desc = mInputFieldContent.text;

                // Empty text skips the word filter and goes straight to UpdateUnionDescReq.
                if (!string.IsNullOrEmpty(desc))
                {
                    (GameCommon.ErrorCode errCode, string text) = await TgsHelper.Instance.FilterWords(mInputFieldContent.text)
                        .AttachExternalCancellation(cancellationToken);
                    errorCode = errCode;
                    desc = text;
                }

                // The request is sent only when filtering succeeded; otherwise the filter's error
                // code flows on to the tip below.
                if (errorCode == GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    errorCode = G.Player.GetMeta<UnionMeta>().UpdateUnionDescReq(desc);
                }

                // ErrorCode is tested as a bool here, with false meaning failure. Failure pops a
                // tip and keeps the window open, and success closes it.
                if (!errorCode)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
                else
                {
                    CloseSelf();
                }
            }
            catch (System.OperationCanceledException)
            {
                D.I?.Debug("ConfirmAsync canceled");
            }
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnTranslateTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }
    }
}
