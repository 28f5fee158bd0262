/*
 * Shows a bubble tip for a privilege that grants a shop. It reads the privilege config and uses
 * its first effect parameter as the shop id. It then finds the shop's group and fills in the
 * title, icon, time text and reward list. The bubble is placed next to the rect passed in Data.
 * The goto button appears only while the shop is open; it opens UIShop on that group and closes
 * the bubble, and tapping the touch area also closes the bubble.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(1962491695)]
    [UIDescribe("Assets/Res/UI/Prefab/Common/UIShopBubble.prefab", "Window", UILabel.Bottom)]
    #region Properties

    public class UIShopBubble : UIBase<UIShopBubbleData>
    {
        protected GameObject mGoRewardList;
        protected ChildGroupController mChildGroupControllerItemList;
        protected GARBEZOImage mGARBEZOImageIcon;
        protected GARBEZOText mGARBEZOTextTxt;
        protected GARBEZOText mGARBEZOTextTxtTime;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected GameObject mBtnBtnGoto;
        protected GameObject mBtnTouch;

        /// <summary>
        /// Set by Refresh, and read by the goto handler to choose what UIShop opens on.
        /// </summary>
        private int mShopId;
        private int mShopGroupId;

        void OnAutoLoad()
        {
            mGoRewardList = GameObject.FindByFullPath("Touch/Root/RewardList");
            mChildGroupControllerItemList = GameObject.GetComponent<ChildGroupController>("Touch/Root/RewardList/viewport/ItemList");
            mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Touch/Root/Title/icon");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Touch/Root/Title/txt");
            mGARBEZOTextTxtTime = GameObject.GetComponent<GARBEZOText>("Touch/Root/txt_time");
            mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Touch/Root/BtnGoto/BtnGoto",
                OnBtnBtnGotoTrigger, out mBtnBtnGoto);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }

       
        #endregion
    
        #region Lifecycle


        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            Refresh();
        }
        
        #endregion
        
        #region Method
        
        private void Refresh()
        {
            CPrivilegeCfg privilegeCfg = CPrivilege.I(Data.privilegeId);
            // A missing privilege or any type other than 2 returns before any widget is changed.
            if (privilegeCfg == null || privilegeCfg.PrivilegeType != 2)
            {
                return;
            }

            // Effect parameter 0 is taken as the shop id, so the privilege config must have at
            // least one parameter.
            mShopId = privilegeCfg.EffectParam[0];

            CShopCfgCfg shopCfg = CShopCfg.I(mShopId);
            if (shopCfg == null)
            {
                return;
            }

            // Maps the shop id to its group id; an unmapped shop gives 0, and the null check below
            // then stops Refresh.
            int shopGroupcfgID = CShopGroupCfg.Instance.ShopItemType2ShopID.GetValueOrDefault(mShopId);
            CShopGroupCfgCfg shopGroupCfg = CShopGroupCfg.I(shopGroupcfgID);
            if (shopGroupCfg == null)
            {
                return;
            }

            mShopGroupId = shopGroupcfgID;
            mGARBEZOTextTxt.text = shopCfg.ShopName;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, shopGroupCfg.ShopIcon);

            var timeRanges = G.Player.GetMeta<ShopMeta>().GetUnlockShopStartTimeAndEndTime(mShopId);
            long startTimestamp = timeRanges.startTime;
            long endTimestamp = timeRanges.endTime;
            string timeRangeStr = "";

            // This one flag decides both the time text and whether the goto button is visible.
            var shopOpenStatus = G.Player.GetMeta<ShopMeta>().CheckShopOpen(mShopId);
            if (shopOpenStatus)
            {
                // While the shop is open, both ends of its unlock window use the same format and
                // are joined with " - ".
                var start = UIHelper.FormatTimestamp(startTimestamp, "-", 2, false, false, " ");
                var end = UIHelper.FormatTimestamp(endTimestamp, "-", 2, false, false, " ");
                timeRangeStr = start + " - " + end;
            }
            else
            {
                // While the shop is closed, the privilege's duration is shown through a localized
                // format instead of dates.
                timeRangeStr = LocalizationMgr.Format("Text_Avatar_Frame_Validity_Period", UIHelper.GetFormatTime(privilegeCfg.Duration));
            }
            
            mGARBEZOTextTxtTime.text = timeRangeStr;

            // A shop with no item list leaves the reward list as it was; a list with no ids hides
            // it.
            if (CShopItemCfg.Instance.ShopTypeInfos.TryGetValue(mShopId, out var shopItemShopTypeInfos))
            {
                IReadOnlyList<int> shopItemCfgIDs = shopItemShopTypeInfos.IDs;
                mGoRewardList.SetActive(shopItemCfgIDs.Count > 0);

                // Each shop item config becomes a reward of its item id and buy count; a missing
                // config gives 0 for both. ToList runs the lazy Select once before the list is
                // refreshed.
                IEnumerable<EndowItemData> endowItemDatas = shopItemCfgIDs.Select(cfgId => new EndowItemData()
                {
                    itemType = 1,
                    itemID = CShopItemCfg.I(cfgId)?.ItemID ?? 0,
                    num = CShopItemCfg.I(cfgId)?.BuyNum ?? 0
                });
            
                ItemUnitHelper.RefreshReward(mChildGroupControllerItemList, endowItemDatas.ToList());
            }
            
            // Forget starts the position follow without awaiting it, so Refresh finishes before
            // the bubble is placed.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rectTransform, ArrowDir.Auto).Forget();

            mBtnBtnGoto.SetActive(shopOpenStatus);
        }
        #endregion
        private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnGotoTrigger(GameObject go, PointerEventData data)
        {
            // The group id becomes SelectedShopID, which UIShop matches against tab ShopIDs. The
            // shop id becomes selectedShopItemID, which UIShop copies into every tab.
            WndMgr.Show<UIShop>(new UIShopData()
            {
                selectedShopItemID = mShopId,
                SelectedShopID = mShopGroupId,
            });
            CloseSelf();
        }
    }
}
