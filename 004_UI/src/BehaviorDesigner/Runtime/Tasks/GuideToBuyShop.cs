/*
 * Opens the shop window on the shop that sells the chosen item, with that item preselected. When
 * ShopConst maps the shop type to a window, it also points at the item's unit in the list. The
 * guide is not awaited, so Success only means the window was opened.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("跳转到Shop购买")]
    [TaskCategory("Custom/Action")]
    public class GuideToBuyShop : Action
    {
        [SerializeField]
        [Tooltip("Shop的ID配置")]
        private SharedInt selectedShopItemID;
        

        public override TaskStatus OnUpdate()
        {
            var cfgID = selectedShopItemID.Value;
            var shopItemCfg = CShopItemCfg.I(cfgID);
            if (shopItemCfg == null)
            {
                return TaskStatus.Failure;
            }

            // The shop item's ShopType is mapped to a shop ID. That shop's group config then
            // supplies the ShopType used to pick the window.
            var shopID = CShopGroupCfg.Instance.ShopItemType2ShopID[shopItemCfg.ShopType];
            var shopCfg = CShopGroupCfg.I(shopID);
            WndMgr.Show<UIShop>(new UIShopData
            {
                SelectedShopID = shopID,
                selectedShopItemID = cfgID,
            });

            // GetValueOrDefault yields null for unmapped shop types, in which case only the shop
            // window is shown.
            var shopUIType = ShopConst.ShopUIType.GetValueOrDefault(shopCfg.ShopType);
            if (shopUIType != null)
            {
                // The target path embeds the item config ID. For example, item 300 gives
                // ".../ShopItemUnit_300/Root".
                UIHelper.GuideAsync(new Guide.CustomGuideActionCfg(),
                    new Guide.CustomerGuideTargetCfg()
                    {
                        ownerName = shopUIType.Name,
                        targetPath = string.Format("Root/Content/LoopScroll/Viewport/Content/ShopItemUnit_{0}/Root", cfgID),
                    }, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
            }

            return TaskStatus.Success;
        }
    }
}
