/*
 * Drives a monument HUD with a remaining-time label, a state label, a name line, and either a head
 * icon or an alliance symbol beside the name. OnLoad first resolves the prefab children by path,
 * then wraps the symbol object in a UIAllianceSymbolUnit, so the lookups must come first. Callers
 * switch the time and state labels with the Show/Hide pairs and can set the name directly. They
 * can also pass a union id so the name and flag are filled from the union cache asynchronously.
 * The head icon and the alliance symbol share one slot: RefreshMonumentIcon and RefreshUnionFlag
 * each hide the other, so the last one called decides what shows.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDMonumentInfo.prefab")]
    public class UIHUDMonumentInfo : HUDUIElement
    {
        private GameObject mGoTimeRemainMonument;
        private GameObject mGoStateMonument;
        private GameObject mGoNameMonument;
        private GameObject mGoUIAllianceSymbolUnitMonument;
        private GameObject mGoHeadMonument;
        private GARBEZOTextMeshPro mTextTimeRemainMonument;
        private GARBEZOTextMeshPro mTextStateMonument;
        private GARBEZOImage mImageHeadIconMonument;
        private GARBEZOTextMeshPro mTextMonumentName;
        private UIAllianceSymbolUnit mSymbolUnit;
        /// <summary>
        /// Id of the most recent union lookup; a lookup that finishes with a result not matching it
        /// is dropped.
        /// </summary>
        private long mUnionID;
        public UIHUDMonumentInfo()
        {
        }
        public UIHUDMonumentInfo(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoTimeRemainMonument = mGo.FindByFullPath("Root/TimeRemain");
            mGoStateMonument = mGo.FindByFullPath("Root/State");
            mGoNameMonument = mGo.FindByFullPath("Root/Name");
            mGoUIAllianceSymbolUnitMonument = mGo.FindByFullPath("Root/Name/UIAllianceSymbolUnit");
            mGoHeadMonument = mGo.FindByFullPath("Root/Name/Head");
            mTextTimeRemainMonument = mGo.GetComponent<GARBEZOTextMeshPro>("Root/TimeRemain/Text");
            mTextStateMonument = mGo.GetComponent<GARBEZOTextMeshPro>("Root/State/StateText");
            mImageHeadIconMonument = mGo.GetComponent<GARBEZOImage>("Root/Name/Head/HeadIcon");
            mTextMonumentName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Name");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnitMonument);
        }

        public void HideTimeRemain()
        {
            mGoTimeRemainMonument.SetActive(false);
        }

        public void ShowTimeRemain(string text)
        {
            mGoTimeRemainMonument.SetActive(true);
            mTextTimeRemainMonument.text = LocalizationMgr.Get(text);
        }

        public void HideState()
        {
            mGoStateMonument.SetActive(false);
        }

        public void ShowState(string text)
        {
            mGoStateMonument.SetActive(true);
            mTextStateMonument.text = LocalizationMgr.Get(text);
        }

        public void RefreshTimeLabel(string txt)
        {
            // Writes the given text into the state label as is, without LocalizationMgr and
            // without activating the state object.
            mTextStateMonument.text = txt;
        }

        public void RefreshName(string txt)
        {
            mTextMonumentName.text = txt;
        }

        public void ShowUnionInfo(long unionId, string name, System.Threading.CancellationToken ctsToken)
        {
            // A non-positive id starts no lookup and leaves mUnionID and the shown name unchanged.
            if (unionId <= 0)
                return;

            ShowUnionInfoAsync(unionId, name, ctsToken).Forget();
        }

        public async Cysharp.Threading.Tasks.UniTaskVoid ShowUnionInfoAsync(long unionID, string name, System.Threading.CancellationToken ctsToken)
        {
            mUnionID = unionID;
            var data = await Logic.G.Player.GetMeta<Logic.UnionMeta>()
                .GetUnionCacheAsync(unionID, false, ctsToken);
            // Guards against stale results: if ids 5 then 7 are requested and 5 completes last,
            // mUnionID is already 7, so the data for 5 is ignored; a null result is ignored too.
            if (data == null || mUnionID != data.unionId)
                return;

            RefreshName(UIHelper.FormatNickPlayerName(data.nickName, LocalizationMgr.Get(name), UIHelper.GetServerName(data.serverId, "")));
            RefreshUnionFlag(data.flag);
        }

        public void RefreshMonumentIcon(string dk)
        {
            mGoUIAllianceSymbolUnitMonument.SetActive(false);
            // An empty or null display key hides the head slot as well, so neither the icon nor
            // the symbol is visible.
            if (!string.IsNullOrEmpty(dk))
            {
                mGoHeadMonument.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImageHeadIconMonument, dk);
            }
            else
            {
                mGoHeadMonument.SetActive(false);
            }
        }

        public void RefreshUnionFlag(int flag)
        {
            mGoUIAllianceSymbolUnitMonument.SetActive(true);
            mGoHeadMonument.SetActive(false);
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(flag));
        }
    }
}
