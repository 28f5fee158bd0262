/*
 * Shows a popup for a hero equipment item the player has just received. OnLoad binds the nodes,
 * registers a click handler on the confirm button and wraps the attribute node in a helper view.
 * Each show fills the attribute view from Data.equipData and the item icon from its config id.
 * Hiding clears the attribute view, and the confirm button closes the window.
 */
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroEquipReceive.prefab","Window", UILabel.Popup)]
    public class UIHeroEquipReceive : UIBase<UIHeroEquipReceiveData>
    {
        protected GameObject mGoReceiveTitle = default;// public ReceiveTitle ReceiveTitle
        protected GameObject mGoIconNew = default;// public Icon_New Icon_New
        protected GameObject mGoUIHeroEquipAttribute = default;// public UIHeroEquipAttribute UIHeroEquipAttribute
        protected ItemUnitView mItemUnitViewUIItemTemplate = default;// public UIItemTemplate UIItemTemplate
        protected GameObject mBtnSureBtn = default;// public SureBtn SureBtn
        //对应变量
        #region field

        UIHeroEquipAttribute mUIHeroEquipAttribute;

        #endregion

        #region Lifecycle methods

        //自动化绑定OnLoad
        private void OnAutoLoad()
        {
            mGoReceiveTitle = base.GameObject.FindByFullPath("Root/CollectContent/Title/ReceiveTitle");//宣告脚本的路径
            mGoIconNew = base.GameObject.FindByFullPath("Root/CollectContent/Title/Icon_New");//宣告脚本的路径
            mGoUIHeroEquipAttribute = base.GameObject.FindByFullPath("Root/CollectContent/Title/TermGroup/UIHeroEquipAttribute");//宣告脚本的路径
            mItemUnitViewUIItemTemplate = base.GameObject.GetComponent<ItemUnitView>("Root/CollectContent/Title/UIItemTemplate");//宣告脚本的路径
            // Besides registering the click handler, AddListener hands back the button object
            // through the out parameter.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Btn/SureBtn", OnBtnSureBtnTrigger,out mBtnSureBtn);
        }
        //View 生命周期
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The helper view needs the GameObject bound by OnAutoLoad, so it is created
            // afterwards.
            mUIHeroEquipAttribute = new UIHeroEquipAttribute(mGoUIHeroEquipAttribute);
        }

        //View 生命周期
        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }

        //View 生命周期
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIHeroEquipAttribute.Clear();
        }


        #endregion

        #region View Exposed Property

        #endregion

        #region Event handler

        #endregion

        #region Event callback

        #endregion

        #region PRIVATE METHOD
        void Refresh()
        {
            // The second argument is always true here, whereas the preview window passes its
            // toggle state in that position.
            mUIHeroEquipAttribute.RefreshSelfEquip(Data.equipData, true, false);
            // The icon is built only from the item type and config id, with 0 as the third
            // argument, not from the item's levels.
            mItemUnitViewUIItemTemplate.RefreshByTypIDVal((int)ItemType.HeroEquip, Data.equipData.CfgID, 0);
        }

        void OnBtnSureBtnTrigger(GameObject go,PointerEventData data)
        {
            // Closing hides the window, and OnHidden then clears the attribute view.
            CloseSelf();
        }
        #endregion
    }
}
