// 本文件自动生成, 禁止手动修改
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO.UI;
using TMPro;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDWonderOwner")]
    public class UIHUDWonderOwner : HUDUIElement
    {
        GameObject mGoUIAllianceSymbolUnit0;
        GARBEZOImage mGARBEZOImageBg;

        GARBEZOText mGARBEZOTextNameText;
        /// <summary>
        /// Created once on load on the UIAllianceSymbolUnit node and refreshed with each union
        /// flag.
        /// </summary>
        UIAllianceSymbolUnit mSymbolUnit;

        public UIHUDWonderOwner(){}

        public UIHUDWonderOwner(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit0 = mGo.FindByFullPath("Root/UIAllianceSymbolUnit");
            mGARBEZOTextNameText = mGo.GetComponent<GARBEZOText>("Root/NameText");
            mGARBEZOImageBg = mGo.GetComponent<GARBEZOImage>("Root/bg");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit0);
        }

        public void RefreshUnionBg(bool isOwn)
        {
            // Green background when isOwn is true, red otherwise.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageBg, isOwn ? "DK_Wonder_Opy_Bg_green" : "DK_Wonder_Opy_Bg_red");
        }

        public void ShowUnionInfo(long unionId)
        {
            // Non-positive union IDs leave the label as it is.
            if (unionId <= 0)
            {
                return;
            }
            // The name text is passed to the cache helper; the callback then sets the flag and
            // overwrites that text with the full name built from nickname and union name.
            UIHelper.ShowUnionBasicCacheInfo(unionId, mGARBEZOTextNameText, null, null, "",
                cacheInfo => { RefreshOccupy(cacheInfo.flag, cacheInfo.nickName, cacheInfo.name); });
        }

        private void RefreshOccupy(int flag, string nickName, string unionName)
        {
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(flag));
            mGARBEZOTextNameText.text = UIHelper.GetUnionFullName(nickName, unionName);
        }
    }
}
