/*
 * Static helpers that format item amounts and fill ItemUnitView children under UI nodes.
 * FormatAmountText builds plain, abbreviated or colour-tagged amount text, optionally compared
 * with the player's stored count. The RefreshReward family resizes a ChildGroupController to the
 * list length and refreshes each child's view. The grid variant nests groups, the loop variants
 * hand the data to ItemUnitLoopLine, and the reward-ID variants first expand the ID through
 * EndowHelper.GetPreviewEndowItems.
 */
using GARBEZO;
using Logic;
using System.Runtime.CompilerServices;
using TMPro;
using UI;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Rendering;
using Utils;
using Network;

namespace UI
{
    public static class ItemUnitHelper
    {
        #region 道具显示文本的格式转化
        public static string FormatAmountText(long amount, AmountShowType amountShowType, int id = -1, long hideAmount = 0,
            bool showAbbr = false)
        {
            // Without a valid item id there is nothing to compare with the bag, so both bag-based
            // modes fall back to None.
            if (id <= 0 )
            {
                if (amountShowType == AmountShowType.ColorAndBag || amountShowType == AmountShowType.ColorByBag)
                {
                    amountShowType = AmountShowType.None;
                }
            }
            // Normal hides small amounts: with hideAmount 0, an amount of 0 or less gives an empty
            // string.
            if (amountShowType == AmountShowType.Normal 
                && amount <= hideAmount)
            {
                return string.Empty;
            }

            // Missing player storage also gives an empty string, for every mode.
            StorageMeta bag = G.Player?.GetMeta<StorageMeta>();
            if (bag == null)
            {
                return string.Empty;
            }

            // The non-abbreviated form formats the absolute value, so a negative amount loses its
            // sign here, while the abbreviated form prefixes '-' itself.
            var amountText = showAbbr
                ? amount < 0 ? "-" + UIHelper.ExchangeValue(amount, 2, false) : UIHelper.ExchangeValue(amount, 2, false)
                : amount < 0
                    ? UIHelper.ThreeDigitsCommaSeparated(-amount)
                    : UIHelper.ThreeDigitsCommaSeparated(amount);
            switch (amountShowType)
            {
                case AmountShowType.None:
                    return amountText;
                case AmountShowType.Color:
                    // For -1500 without abbreviation, the text of 1500 gets '-' and red. A
                    // positive amount gets '+' and green, and zero gives an uncoloured '+' form.
                    return amount > 0 ? 
                        UIHelper.WrapHtmlColor("+" + amountText, "#0C961B") : 
                        amount < 0 ? 
                            UIHelper.WrapHtmlColor("-" + amountText, "#DC143C") : 
                            "+" + amountText;
                case AmountShowType.ColorByBag:
                {
                    // The amount is narrowed to int for this check, so it is only meaningful
                    // within int range.
                    if (!(bool)bag.CheckItemEnough(id, (int)amount))
                        return UIHelper.WrapHtmlColor(amountText, "#DC143C"); //red
                    return UIHelper.WrapHtmlColor(amountText, "#45A51F"); //green
                }
                case AmountShowType.ColorAndBag:
                {
                    var bagNum = bag.GetItemNum(id);
                    var bagText = showAbbr ?  UIHelper.ExchangeValue(bagNum, 2, false) : UIHelper.ThreeDigitsCommaSeparated(bagNum);
                    // Shows stored/needed with the stored part coloured: 3 in the bag against 5
                    // needed gives a red 3 followed by /5.
                    if (amount <= bagNum)
                        return UIHelper.WrapHtmlColor(bagText, "#45A51F") + "/" + amountText; //green
                    return UIHelper.WrapHtmlColor(bagText, "#DC143C") + "/" + amountText; //red
                }
                default:
                    return amountText;
            }
        }
        #endregion
        
        #region 网格奖励ui显示方式
        public static void RefreshGridReward<T>(GameObject rewardRoot, List<T> typValIDs, int oneChildCount, bool? showTips = null, AmountShowType? amountShowType = null, bool? showAmount = null) where T : IIDVal
        {
            // Guards the divisions below against a zero group size.
            if (oneChildCount == 0)
            {
                oneChildCount = 1;
            }
            int count = typValIDs?.Count ?? 0;
            var groupRemain = count % oneChildCount;
            // Rounds up: 7 items with 3 per group give groupRemain 1 and groupNum 3, while 6 items
            // give groupNum 2.
            int groupNum = groupRemain == 0 ? count / oneChildCount : count / oneChildCount + 1;

            ChildGroupController root = ChildGroupController.Get(rewardRoot);
            root.RefreshChildCount(groupNum);

            int itemIndex = 0;
            // A zero remainder means the last group is full, so 6 items in groups of 3 end with a
            // group of 3 rather than 0.
            groupRemain = groupRemain == 0 ? oneChildCount : groupRemain;
            for (int i = 0; i < groupNum; i++)
            {
                var childRoot = ChildGroupController.Get(root.GetChildGameObject(i));
                var childCount = i == groupNum - 1 ? groupRemain : oneChildCount;
                childRoot.RefreshChildCount(childCount);

                for (int j = 0; j < childCount; j++)
                {
                    if (typValIDs != null)
                    {
                        RefreshReward<T>( childRoot.GetChildGameObject(j), typValIDs[itemIndex], showTips,
                            amountShowType,
                            showAmount);
                    }
                    itemIndex++;
                }
            }
        }
        #endregion
        #region 指nil to one：刷新指定节点下的所有ItemUnitView组件
        public static void RefreshReward(GameObject rewardRoot)
        {
            // Passing a null list refreshes the group to zero children.
            List<IIDVal> list = null;
            RefreshReward<IIDVal>(rewardRoot, list, null, null, null);
        }
        #endregion
        #region 指one to one：刷新指定节点下的所有ItemUnitView组件
        public static void RefreshReward<T>(GameObject rewardRoot, List<T> typValIDs, bool? showTips = null, AmountShowType? amountShowType = null, bool? showAmount = null, Action<ItemUnitView> clickEvent = null)  where T : IIDVal
        {
            ChildGroupController root = ChildGroupController.Get(rewardRoot);
            int count = typValIDs?.Count ?? 0;
            root.RefreshChildCount(count);
            for (int i = 0; i < count; i++)
            {
                var value = typValIDs[i];
                RefreshReward<T>(root.GetChildGameObject(i), value, showTips, amountShowType, showAmount, clickEvent);
            }
        }
        public static ItemUnitView RefreshReward<T>(GameObject rewardRoot, T typValID, bool? showTips = null, AmountShowType? amountShowType = null, bool? showAmount = null, Action<ItemUnitView> clickEvent = null) where T : IIDVal
        {
            // A null entry hides its slot instead of refreshing it.
            if (typValID == null)
            {
                rewardRoot.SetActive(false);
                return null;
            }
            // The root is activated before the lookup because GetComponentInChildren skips
            // inactive objects by default.
            rewardRoot.SetActive(true);
            ItemUnitView itemUnitView = rewardRoot.GetComponentInChildren<ItemUnitView>();
            // Null options keep the view's current settings, whereas onClick is always assigned,
            // so a null clickEvent clears an earlier handler.
            if (showTips != null)
                itemUnitView.showTips = showTips.Value;
            if (amountShowType != null)
                itemUnitView.amountShowType = amountShowType.Value;
            if (showAmount != null)
                itemUnitView.showAmount = showAmount.Value;
            itemUnitView.Refresh(typValID);
            itemUnitView.onClick = clickEvent;
            return itemUnitView;
        }
        #endregion
        #region 指one to many：刷新指定节点下的所有ItemUnitView组件
        public static void RefreshLoopReward(GameObject rewardRoot, int rewardID, bool? showTips = null, AmountShowType? amountShowType = null, bool? showAmount = null)
        {
            // Expands the reward ID into its preview items before filling the loop line.
            var list = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(rewardID, true);
            RefreshLoopReward(rewardRoot, list, showTips, amountShowType, showAmount);
        }

        public static void RefreshLoopReward<T>(GameObject rewardRoot, IReadOnlyList<T> typValIDs, bool? showTips = null, AmountShowType? amountShowType = null, bool? showAmount = null)  where T : IIDVal
        {
            var root = ItemUnitLoopLine.Get(rewardRoot);
            // The nullable options are passed on unchanged to ItemUnitLoopLine.Refresh.
            root.Refresh(typValIDs, showTips, amountShowType, showAmount);
        }

        public static void RefreshLoopReward(GameObject rewardRoot, IReadOnlyDictionary<int,int> typValIDs, bool? showTips = null, AmountShowType? amountShowType = null, bool? showAmount = null)
        {
            var root = ItemUnitLoopLine.Get(rewardRoot);
            root.Refresh(typValIDs, showTips, amountShowType, showAmount);
        }
        public static void RefreshLoopReward(GameObject rewardRoot, IReadOnlyDictionary<long,long> typValIDs, bool? showTips = null, AmountShowType? amountShowType = null, bool? showAmount = null)
        {
            var root = ItemUnitLoopLine.Get(rewardRoot);
            root.Refresh(typValIDs, showTips, amountShowType, showAmount);
        }
        #endregion
        #region 静态分组节点下的多道具显示
        public static void RefreshReward(this ChildGroupController rewardRoot, int rewardID, Action<ItemUnitView> clickEvent = null)
        {
            var list = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(rewardID, true);
            RefreshReward(rewardRoot, list, clickEvent);
        }
        public static void RefreshRewardWithGroup(GameObject rewardRoot, int rewardID)
        {
            var childGroup = ChildGroupController.Get(rewardRoot);
            // Returns quietly when no ChildGroupController is obtained for the node.
            if (childGroup == null)
            {
                return;
            }
            RefreshReward(childGroup, rewardID, null);
        }
        
        public static void RefreshRewardWithGroup(this ChildGroupController childGroup, IReadOnlyDictionary<int,int> rewardDic, Action<ItemUnitView> clickEvent = null)
        {
            if (rewardDic == null)
            {
                // A null dictionary empties the group.
                childGroup.RefreshChildCount(0);
                return;
            }
            // The list comes from a pool and returns to it when the using block ends. Sorting the
            // keys fixes the display order, so {5:2, 1:10} shows item 1 with 10 first, then item 5
            // with 2.
            using (GameCommon.Pool.ListPool<int>.Get(out var rewardList))
            {
                rewardList.AddRange(rewardDic.Keys);
                rewardList.Sort();
            
                int idCount = rewardDic.Count;
                childGroup.RefreshChildCount(rewardList.Count);
                for (int i = 0; i < idCount; i++)
                {
                    int itemID = rewardList[i];
                    var itemUnit = childGroup.GetChildGameObject(i).GetComponent<ItemUnitView>();
                    // Every entry is shown as EndowHelper's item reward type, with the dictionary
                    // value as its amount.
                    itemUnit.RefreshByTypIDVal(GameCommon.Endow.EndowHelper.REWARD_ITEM_TYPE_ITEM, itemID, rewardDic[itemID]);
                    itemUnit.onClick = clickEvent;
                }
            }
        }
        
        public static void RefreshReward(this ChildGroupController rewardRoot, IReadOnlyList<IIDVal> listItem, Action<ItemUnitView> clickEvent = null)
        {
            int rewardNum = listItem?.Count ?? 0;
            rewardRoot.RefreshChildCount(rewardNum);
            for (int i = 0; i < rewardNum; i++)
            {
                var rewardChild = rewardRoot.GetChildGameObject(i);
                // Children that are missing or lack an ItemUnitView are skipped and keep their
                // previous content.
                if (rewardChild == null) continue;
                var itemUnit = rewardChild.GetComponent<ItemUnitView>();
                if (itemUnit == null) continue;
                itemUnit.Refresh(listItem[i]);
                itemUnit.onClick = clickEvent;
            }
        }
        #endregion
    }
}
