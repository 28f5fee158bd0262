/*
 * A rename window for a ship. It shows the gem cost from ChangeNameGems and colours it by whether
 * the player holds enough gems. It re-checks that colour whenever a gem resource change event
 * arrives. Confirming validates the input against ChangeNameLengthLimit, then sends the rename for
 * Data.shipID through ShipMeta. The window closes only on success; any error code is shown as a
 * tip instead.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    /// <summary>
    /// 船舰
    /// </summary>
    [Identifier(1107689662)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/UIShipChangeName.prefab")]
    public partial class UIShipChangeName : UIBase<UIShipChangeNameData>
    {
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // This window always shows the gem cost and never the free state.
            mGoFree.SetActive(false);
            mGoImgGems.SetActive(true);
            mGARBEZOTextNum.text = GameCommon.Cfg.CConstCfg.Instance.ChangeNameGems.ToString();
            ShowResInfo();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        private void ShowResInfo()
        {
            var res = Logic.G.Player.GetMeta<Logic.StorageMeta>().CheckItemEnough(
                (int)ID.ItemGroup.ItemGroupGemID, GameCommon.Cfg.CConstCfg.Instance.ChangeNameGems);
            // res is the result of the enough-gems check and decides the colour of the cost
            // number.
            UIHelper.SetColorToWhiteOrRed(mGARBEZOTextNum, res);
        }

        private void OnResChanged(int resID, long value, string reason)
        {
            // Other resource ids are ignored, so only gem changes recolour the cost.
            if (resID != (int) ID.ItemGroup.ItemGroupGemID) return;
            ShowResInfo();
        }

        private void OnBtnChangeNameTrigger(GameObject go, PointerEventData data)
        {
            // Empty input is rejected before the length check runs.
            if (string.IsNullOrEmpty(mGARBEZOInputFieldInputName.text))
            {
                UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeInvalidName);
                return;
            }
           

            string name = mGARBEZOInputFieldInputName.text;
            var limit = GameCommon.Cfg.CConstCfg.Instance.ChangeNameLengthLimit;
            
            // The first two entries of the length limit config are passed as the bounds. Any code
            // other than success is shown as a tip.
            var errCode = UIHelper.CheckNameValid(name, limit[0], limit[1]);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
                return;
            }
            
            // The request runs without being awaited, and its result is handled inside
            // ReqChangeNameAsync.
            ReqChangeNameAsync(name).Forget();
        }

        private async UniTaskVoid ReqChangeNameAsync(string name)
        {
            var resCode = await Logic.G.Player.GetMeta<Logic.ShipMeta>().OnShipChangeNameReq(Data.shipID, name);
            if (resCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(resCode);
                return;
            }

            // On failure the window stays open, keeping the typed name.
            CloseSelf();
        }
        
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

    }
}
