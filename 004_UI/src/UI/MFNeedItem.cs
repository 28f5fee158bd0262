/*
 * Shows one required material as an icon plus a count, colored by whether the player's storage
 * covers it. SetData stores a tuple and Refresh redraws from it. The ResChanged and
 * OnStorageChanged handlers call Refresh again only when their item ID matches the stored one, so
 * the widget tracks stock while its events are registered. OnLoad has to bind the child components
 * before SetData runs, because Refresh writes to them directly.
 */
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GameEvent;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;


namespace UI
{
    /// <summary>
    /// 制造和强化1个元素
    /// </summary>
    public class MFNeedItem : UIWidget
    {
        [UIComponentAutoLoad("Num/HalfResourcesIcon")]
        private GameObject mGoHalfResources;
        [UIComponentAutoLoad("Item/Img")]
        private GARBEZOImage mImageResItemIcon;
        [UIComponentAutoLoad("Num")]
        private GARBEZOText mTextNum;
        [UIComponentAutoLoad("Item/Bg")]
        private GARBEZOImage mImageItemBg;

        /// <summary>
        /// Item1 is the item config ID and Item2 the required count. Item3 is cast to
        /// ItemQualityType for both the storage count and the icon quality.
        /// </summary>
        private (int, int, int) mData;

        public MFNeedItem() { }
        public MFNeedItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoHalfResources = mGo.FindByFullPath("Num/HalfResourcesIcon");
            mImageResItemIcon = mGo.GetComponent<GARBEZOImage>("Item/Img");
            mTextNum = mGo.GetComponent<GARBEZOText>("Num");
            mImageItemBg = mGo.GetComponent<GARBEZOImage>("Item/Bg");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }
        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// 外部调用设置显示
        /// </summary>
        /// <param name="data"></param>
        public void SetData((int, int, int) data)
        {
            mData = data;
            Refresh();
        }
        private void Refresh()
        {
            CItemCfg itemCfg = CItem.I(mData.Item1);
            // An ID with no config returns early, so none of the widgets below are touched.
            if (itemCfg == null)
            {
                D.I?.ErrorFormat("Can not find item by ID {0}", mData.Item1);
                return;
            }
            var numericMeta = G.Player.GetMeta<NumericMeta>();
            int halfResourcesData = numericMeta.NumericData.MakeItemCostResHalfNum;
            // The half-resources icon and the green color below both depend on
            // MakeItemCostResHalfNum being above zero.
            mGoHalfResources.SetActive(halfResourcesData > 0);

            long hasNum = G.Player.GetMeta<StorageMeta>().GetItemNum(mData.Item1, (alteria.ItemQualityType)mData.Item3);
            mTextNum.text = $"{mData.Item2}";
            // Red takes precedence, so a shortage shows red even when the half-cost bonus is
            // active. Green needs both enough stock and the bonus, and white is left for enough
            // stock without it.
            if (hasNum < mData.Item2)
            {
                UIHelper.SetColorToRed(mTextNum);
            }
            else if (halfResourcesData > 0)
            {
                UIHelper.SetColorToGreen(mTextNum);
            }
            else
            {
                UIHelper.SetColorToWhite(mTextNum);
            }
            UIHelper.SetImageWithDisplayKey(mImageResItemIcon, itemCfg.DKIcon);
            UIHelper.SetItemQuality(mImageResItemIcon, (alteria.ItemQualityType)mData.Item3);

            var rare = StorageConst.IsRareMaterial(itemCfg.Type);
            mImageItemBg.gameObject.SetActive(rare);
            // Rare materials replace the plain required count with owned/required. For example, 2
            // owned of 5 needed shows "2/5" in red, while a non-rare material shows only "5".
            if (rare)
            {
                mTextNum.text = $"{hasNum}/{mData.Item2}";
            }
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            if (resID == mData.Item1)
            {
                Refresh();
            }
        }

        private void OnStorageChanged(HashSet<int> itemIDs)
        {
            if (itemIDs.Contains(mData.Item1))
            {
                Refresh();
            }
        }

    }
}
