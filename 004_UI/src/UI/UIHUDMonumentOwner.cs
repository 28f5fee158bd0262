/*
 * Shows who holds a monument: a background tinted by ownership, an alliance symbol and a name
 * label. OnLoad resolves the children before wrapping the symbol object in a UIAllianceSymbolUnit.
 * ShowUnionInfo asks UIHelper for the union's cached basic info, and its callback refreshes the
 * symbol and the name.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDMonumentOwner.prefab")]
    public class UIHUDMonumentOwner : HUDUIElement
    {
        private GameObject mGoUIAllianceSymbolUnitMonument;
        private GARBEZOImage mImageBgMonument;
        private GARBEZOText mTextNameMonument;
        private UIAllianceSymbolUnit mSymbolUnit;
        public UIHUDMonumentOwner()
        {
        }
        public UIHUDMonumentOwner(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnitMonument = mGo.FindByFullPath("Root/UIAllianceSymbolUnit");
            mImageBgMonument = mGo.GetComponent<GARBEZOImage>("Root/bg");
            mTextNameMonument = mGo.GetComponent<GARBEZOText>("Root/NameText");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnitMonument);
        }

        public void RefreshUnionBg(bool isOwn)
        {
            // true selects the green background display key, false the red one.
            UIHelper.SetImageWithDisplayKey(mImageBgMonument, isOwn ? "DK_Wonder_Opy_Bg_green" : "DK_Wonder_Opy_Bg_red");
        }

        public void ShowUnionInfo(long unionId)
        {
            // Ids of zero or less make no cache request, so the previous symbol and name stay.
            if (unionId <= 0)
                return;

            UIHelper.ShowUnionBasicCacheInfo(unionId, mTextNameMonument, null, null, "",
                cacheInfo =>
                {
                    RefreshOccupy(cacheInfo.flag, cacheInfo.ShowServerName);
                });
        }

        private void RefreshOccupy(int flag, string name)
        {
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(flag));
            // Overwrites whatever ShowUnionBasicCacheInfo put in the name label with the cache
            // entry's ShowServerName.
            mTextNameMonument.text = name;
        }
    }
}
