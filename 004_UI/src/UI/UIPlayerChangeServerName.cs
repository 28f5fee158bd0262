/*
 * A window for renaming the player's server during a wonder activity. When the window is shown, it
 * starts loading the current server map name into the input field without waiting for it, using a
 * token that is cancelled when the window hides. It also fills in the cost and the cooldown from
 * the activity's wonder data. The confirm button checks the text locally before sending the rename
 * request, and the window closes only when the request returns a zero error code.
 */
using System.Threading;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [GameCommon.Identifier(-733901218)]
    [UIDescribe("Assets/Res/UI/Prefab/Player/UIPlayerChangeServerName.prefab", "Window", UILabel.None)]
    public class UIPlayerChangeServerName : UIBase<UIPlayerChangeServerNameData>
    {
        
        protected GameObject mGoImgGems;
        protected GameObject mGoFree;
        protected GARBEZOText mGARBEZOTextCountDown;
        protected GARBEZOInputField mGARBEZOInputFieldInputName;
        protected GARBEZOText mGARBEZOTextNum;
        protected GameObject mBtnClose;
        protected GameObject mBtnBtnSure;
        
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        protected override void OnShown()
        {
            base.OnShown();
            // The name load is not awaited. Passing the hide token lets it stop if the window
            // closes before the cache answers, so a late result does not write into a hidden input
            // field.
            RefreshBasicName(GetCancellationTokenOnHide()).Forget();
            RefreshInfo();
        }

        

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        private async UniTaskVoid RefreshBasicName(CancellationToken token)
        {
            var data = await G.Player.GetMeta<SceneMeta>().GetServerBasicRecordCacheAsync(G.Player.ServerID, token);
            // A null record or a null map name leaves the field empty instead of throwing.
            mGARBEZOInputFieldInputName.text = data?.serverMapName ?? string.Empty;
        }

        private void RefreshInfo()
        {
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityId);
            // With no activity data or no wonder data, the cost and countdown widgets keep
            // whatever state they already had.
            if (activityData?.wonderData == null)
            {
                return;
            }
            // A change count above zero shows the configured gem cost. A count of zero shows the
            // free label and hides the gem icon instead.
            var wonderData = activityData.wonderData;
            // 刷新金币
            if (wonderData.changeNameCount > 0)
            {
                mGoFree.SetActive(false);
                mGoImgGems.SetActive(true);
                mGARBEZOTextNum.text = CConstCfg.Instance.GiveServerNameCost.ToString();
            }
            else
            {
                mGoFree.SetActive(true);
                mGoImgGems.SetActive(false);
            }
            // 刷新倒计时
            var lastChangeNameTs = wonderData.lastChangeNameTs;
            // The running timer is stopped and its text cleared first. This way a re-entry from
            // the timer's end callback, or a second show, does not leave a stale countdown behind.
            mGARBEZOTextCountDown.StopTiming();
            mGARBEZOTextCountDown.text = string.Empty;
            // The cooldown ends at the last change time plus the configured cooling time. For
            // example, a last change at 1000 with a cooling time of 3600 gives 4600. The countdown
            // runs only while GameTime.Time is below 4600, and when it ends RefreshInfo runs
            // again, finds the end has passed and leaves the text empty.
            var endTime = CConstCfg.Instance.GiveServerNameCoolingTime + lastChangeNameTs;
            if (endTime > GameTime.Time)
            {
                mGARBEZOTextCountDown.StartTiming(endTime, onEnd: RefreshInfo, onUpdateFormat: p => LocalizationMgr.Format("Text_GiveServerNamePop_Timer", UIHelper.FormatTimeStr(p)));
            }
        }

        private async UniTaskVoid ReqChangeNameAsync(string name)
        {
            var err = await G.Player.GetMeta<ActivityMeta>().ReqChangeServerName(Data.activityId, name);
            // A nonzero code is shown as a tip and the window stays open, so the player can edit
            // the name.
            if (err != 0)
            {
                UIHelper.PopErrCodeTips(err);
                return;
            }
            CloseSelf();
        }

        

        /// <summary>
        /// UI触发函数注册
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every event handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }
        
        
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        private void OnBtnBtnSureTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Empty input is rejected with the invalid-server-name code before the length and word
            // check runs.
            if (string.IsNullOrEmpty(mGARBEZOInputFieldInputName.text))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeInvalidServerName);
                return;
            }

            var name = mGARBEZOInputFieldInputName.text;
            // The limit is read as a pair: index 0 is passed as the minimum length and index 1 as
            // the maximum.
            var limit = CConstCfg.Instance.ChangeNameLengthLimit;
            // 检查是否存在屏蔽词
            var nameCode = UIHelper.CheckNameValid(name, limit[0], limit[1]);
            if (nameCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(nameCode);
                return;
            }
            ReqChangeNameAsync(name).Forget();
        }
        
        
        /// <summary>
        /// Binds fields to child objects by path under the window's root. This runs from OnLoad, so
        /// these fields are unset before loading. The two listener calls also output the close and
        /// confirm button objects.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoImgGems = GameObject.FindByFullPath("Root/BtnSure/ImgGems");
            mGoFree = GameObject.FindByFullPath("Root/BtnSure/Free");
            mGARBEZOTextCountDown = GameObject.GetComponent<GARBEZOText>("Root/CountDown");
            mGARBEZOInputFieldInputName = GameObject.GetComponent<GARBEZOInputField>("Root/Name/InputName");
            mGARBEZOTextNum = GameObject.GetComponent<GARBEZOText>("Root/BtnSure/ImgGems/Num");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BtnSure", OnBtnBtnSureTrigger, out mBtnBtnSure);
        }
    }
}
