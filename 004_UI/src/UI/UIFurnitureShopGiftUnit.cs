/*
 * Acts as one cell of the furniture shop gift list. It can show either a decoration config or a
 * skin config. A decoration shows its name, icon and affix attributes, while a skin shows only its
 * name and icon. Clicking the cell opens the pack of whichever config was last assigned.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(path: "Assets/Res/UI/Prefab/Furniture/UIFurnitureShopGiftUnit.prefab")]
    public class UIFurnitureShopGiftUnit
        : UIWidget
    {
        private UICommonAttribute mUICommonAttribute;
        
        #region 成员变量
        private GameObject mGoUICommonAttribute;

        private GameObject mGoProp;

        private GARBEZOText mGARBEZOTextName;

        private GARBEZOImage mGARBEZOImageIcon;

        private GameObject mBtnRoot;

        #endregion

        public CFurnitureDecorateCfg DecorateCfg { get; private set; }
        public CFurnitureSkinCfg SkinCfg { get; private set; }

        public UIFurnitureShopGiftUnit()
        {
        }

        public UIFurnitureShopGiftUnit(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The attribute widget is created on the node found by OnAutoLoad, so that call has to
            // come first.
            mUICommonAttribute =  (UICommonAttribute)WidgetContainer.AddSingle<UICommonAttribute>(mGoUICommonAttribute);
        }
        public void Refresh(CFurnitureDecorateCfg cfg)
        {
            DecorateCfg = cfg;
            mGARBEZOTextName.text = cfg.Name;
            // The property row appears only when the decoration has at least one affix. The
            // attribute list is still refreshed in every case.
            mGoProp.SetActive((cfg.AffixInfos.Count > 0));
            mUICommonAttribute.Show();
            mUICommonAttribute.Refresh(cfg.AffixInfos, true);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.Icon);
        }
        public void Refresh(CFurnitureSkinCfg cfg)
        {
            SkinCfg = cfg;
            // Skins have no affix data here, so the property row is always hidden for them.
            mGoProp.SetActive(false);
            mGARBEZOTextName.text = cfg.Name;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.Icon);
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            // The decoration config is checked first. A cell that has held both kinds of config
            // opens the decoration's pack.
            if (DecorateCfg != null)
            {
                UIHelper.ShowPackCommon(DecorateCfg.Pack);
            }else if (SkinCfg != null)
            {
                UIHelper.ShowPackCommon(SkinCfg.Pack);
            }
        }

        #region 布局转换

        private void OnAutoLoad()
        {
            mGoUICommonAttribute = mGo.FindByFullPath("Root/Content/UICommonAttribute");
            mGoProp = mGo.FindByFullPath("Root/Content/Prop");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Root/Content/Name");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Icon");
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }
        #endregion
    }
}
