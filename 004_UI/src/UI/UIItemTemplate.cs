/*
 * Wraps an ItemUnitView that sits on the widget's own GameObject. OnLoad resolves child references
 * by relative path and then fetches the view. Each Refresh overload forwards its arguments
 * unchanged to the matching ItemUnitView.Refresh, so OnLoad must run before any Refresh call. The
 * overload taking showExtra is the only one that also changes this widget's own children, by
 * toggling the "txt_extra" object.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using Logic;
using alteria;
using GameCommon.Cfg;
using GameCommon;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Warehouse/UIWarehouseItemTemplate.prefab")]
    public class UIItemTemplate : UIWidget
    {
        private GameObject mGocost_gold;
        private GameObject mGoReceived;
        private GameObject mGoTxtGold;
        private GameObject mGoTxtLimit;
        private GameObject mGoTxtExtra;
        private GameObject mGoSelect;
        private GameObject mGoTier;
        private GameObject mGoItemName;
        private GameObject mGoTypeLimitedTime;
        private GARBEZOText mGARBEZOTextTxtGold;
        private GARBEZOImage mGARBEZOImageImgQuality;
        private GARBEZOImage mGARBEZOImageImgIcon;
        private GARBEZOText mGARBEZOTextTxtMinidesc;
        private GARBEZOText mGARBEZOTextTierTxt;
        private GARBEZOText mGARBEZOTextTxtCount;
        private GARBEZOText mGARBEZOTextTxtName;
        private GARBEZOImage mGARBEZOImageIcon;
        private ItemUnitView mItemUnitView;

        public UIItemTemplate() { }
        public UIItemTemplate(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            // Paths are relative to the widget root. A path missing from the prefab shows up here
            // as a missing reference.
            mGocost_gold = mGo.FindByFullPath ("DescArea");
            mGoReceived = mGo.FindByFullPath ("Received");
            mGoTxtGold = mGo.FindByFullPath ("txt_gold");
            mGoTxtLimit = mGo.FindByFullPath ("txt_limit");
            mGoTxtExtra = mGo.FindByFullPath ("txt_extra");
            mGoSelect = mGo.FindByFullPath ("Select");
            mGoTier = mGo.FindByFullPath ("Tier");
            mGoItemName = mGo.FindByFullPath ("Item_name");
            mGoTypeLimitedTime = mGo.FindByFullPath ("TypeLimitedTime");
            mGARBEZOTextTxtGold = mGo.GetComponent<GARBEZOText> ("txt_gold");
            mGARBEZOImageImgQuality = mGo.GetComponent<GARBEZOImage> ("Img_quality");
            mGARBEZOImageImgIcon = mGo.GetComponent<GARBEZOImage> ("Img_icon");
            mGARBEZOTextTxtMinidesc = mGo.GetComponent<GARBEZOText> ("DescArea/txt_minidesc");
            mGARBEZOTextTierTxt = mGo.GetComponent<GARBEZOText> ("Tier/txt");
            mGARBEZOTextTxtCount = mGo.GetComponent<GARBEZOText> ("txt_count");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText> ("Item_name/txt_name");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage> ("txt_gold/icon");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Unlike the children above, the ItemUnitView is taken from the root GameObject
            // itself.
            mItemUnitView = mGo.GetComponent<ItemUnitView>();
        }

        public void Refresh(int rewardID)
        {
            mItemUnitView.Refresh(rewardID);
        }

        public void Refresh(EndowItemData data, bool showExtra)
        {
            mItemUnitView.Refresh(data, showExtra);
            // The txt_extra object follows the flag here. The other overloads leave it in whatever
            // state it was last set to.
            mGoTxtExtra.SetActive(showExtra);
        }

        public void Refresh(EndowItemData data)
        {
            mItemUnitView.Refresh(data);
        }

        /// <summary>
        /// hideAmount defaults to 0 and is passed through as is, as it is in the two long-id
        /// overloads below.
        /// </summary>
        public void Refresh<T>(T idVal, long hideAmount = 0) where T : IIDVal
        {
            mItemUnitView.Refresh(idVal, hideAmount);
        }

        public void Refresh(long id, long amount, long hideAmount = 0)
        {
            mItemUnitView.Refresh(id, amount, hideAmount);
        }

        public void RefreshByTypIDVal(int typ, long id, long amount, long hideAmount = 0)
        {
            mItemUnitView.RefreshByTypIDVal(typ, id, amount, hideAmount);
        }

        /// <summary>
        /// Lets callers reach the underlying view directly after OnLoad; it is null before then.
        /// </summary>
        public ItemUnitView ItemUnitView => mItemUnitView;
    }
}
