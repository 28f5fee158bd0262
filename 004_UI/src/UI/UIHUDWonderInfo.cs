/*
 * HUD label for a wonder. It shows a name, a state line, an optional remaining-time line and one
 * shared slot that holds either a head icon or an alliance symbol. RefreshWonderIcon and
 * RefreshUnionFlag each turn on one child of that slot and hide the other. ShowUnionInfo starts an
 * async lookup of the union's cached info. When the lookup returns, the name is rewritten with the
 * union nickname and the slot switches to the union flag. mUnionID keeps the latest requested
 * union so that late answers to older requests are dropped.
 */
using System;

// 本文件自动生成, 禁止手动修改
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO.UI;
using TMPro;
using Cysharp.Threading.Tasks;
using GARBEZO;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDWonderInfo.prefab")]
    public class UIHUDWonderInfo : HUDUIElement
    {
        GameObject mGoName;
        GameObject mGoUIAllianceSymbolUnit;
        GameObject mGoHead;
        GameObject mGoState;
        GameObject mGoTimeRemain;

        GARBEZOImage mHeadIcon;
        GARBEZOTextMeshPro mWonderName;
        GARBEZOTextMeshPro mGARBEZOTextTimeRemain;
        GARBEZOTextMeshPro mStateText;
        UIAllianceSymbolUnit mSymbolUnit;
        /// <summary>
        /// Union ID of the latest ShowUnionInfoAsync call, compared with each result to drop stale
        /// answers.
        /// </summary>
        long mUnionID;
        public UIHUDWonderInfo(){}

        public UIHUDWonderInfo(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoName = mGo.FindByFullPath("Root/Name");
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("Root/Name/UIAllianceSymbolUnit");
            mGoHead = mGo.FindByFullPath("Root/Name/Head");
            mGoState = mGo.FindByFullPath("Root/State");
            mGoTimeRemain = mGo.FindByFullPath("Root/TimeRemain");
            mHeadIcon = mGo.GetComponent<GARBEZOImage>("Root/Name/Head/HeadIcon");
            mWonderName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Name");
            mGARBEZOTextTimeRemain = mGo.GetComponent<GARBEZOTextMeshPro>("Root/TimeRemain/Text");
            mStateText = mGo.GetComponent<GARBEZOTextMeshPro>("Root/State/StateText");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Alliance symbol widget is created once on load and reused by every RefreshUnionFlag
            // call.
            mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
        }

        public void HideTimeRemain()
        {
            mGoTimeRemain.SetActive(false);
        }
        public void ShowTimeRemain(string text)
        {
            mGoTimeRemain.SetActive(true);
            // The argument is a localization key, unlike RefreshTimeLabel and RefreshName, which
            // set their text as given.
            mGARBEZOTextTimeRemain.text = GARBEZO.Localization.LocalizationMgr.Get(text);
        }

        public void RefreshTimeLabel(string txt)
        {
            mStateText.text = txt;
        }

        public void RefreshName(string txt)
        {
            mWonderName.text = txt;
        }

        public void ShowUnionInfo(long unionId, string name)
        {
            // Non-positive union IDs leave the name and slot unchanged.
            if (unionId <= 0)
            {
                return;
            }
            ShowUnionInfoAsync(unionId, name).Forget();
        }

        public async UniTaskVoid ShowUnionInfoAsync(long unionID, string name)
        {
            // Stored before the await so later calls overwrite it; e.g. requests for 5 then 7:
            // when 5's result arrives mUnionID is 7 and that result is ignored.
            mUnionID = unionID;
            var unionCacheInfo = await global::Logic.G.Player.GetMeta<global::Logic.UnionMeta>().GetUnionCacheAsync(unionID);
            if (unionCacheInfo == null || mUnionID != unionCacheInfo.unionId)
            {
                return;
            }
            // name is a localization key shown together with the union nickname.
            RefreshName(UIHelper.FormatNickPlayerName(unionCacheInfo.nickName, GARBEZO.Localization.LocalizationMgr.Get(name)));
            RefreshUnionFlag(unionCacheInfo.flag);
        }

        public void RefreshWonderIcon(string dk)
        {
            mGoHead.SetActive(true);
            mGoUIAllianceSymbolUnit.SetActive(false);
            UIHelper.SetImageWithDisplayKey(mHeadIcon, dk);
        }

        public void RefreshUnionFlag(int flag)
        {
            mGoUIAllianceSymbolUnit.SetActive(true);
            mGoHead.SetActive(false);
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(flag));
        }
    }
}
