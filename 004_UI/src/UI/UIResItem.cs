/*
 * Shows one cost line made of an item's icon, quality frame and required amount. The amount is
 * colored by whether the player's storage holds enough of that item at or above the given quality.
 * SetData stores the values and redraws immediately.
 */
using Framework;
using System;
using alteria;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace UI
{
    public class UIResItem : UIWidget
    {
        private GARBEZOImage mImageBg;
        private GARBEZOImage mImageIcon;
        private GARBEZOText mTextNum;

        private int mResID;
        private int mNum;
        private int mQuality;
        
        public UIResItem()
        {
        }

        public UIResItem(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mImageBg = mGo.GetComponent<GARBEZOImage>("Item/Bg");
            mImageIcon = mGo.GetComponent<GARBEZOImage>("Item/Img");
            mTextNum = mGo.GetComponent<GARBEZOText>("Num");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// quality defaults to 0 and is cast to ItemQualityType both for the frame and for the
        /// storage check.
        /// </summary>
        public void SetData(int resID, int num, int quality = 0)
        {
            mResID = resID;
            mNum = num;
            mQuality = quality;
            RefreshView();
        }

        void RefreshView()
        {
            var itemCfg = GameCommon.Cfg.CItem.I(mResID);
            UIHelper.SetImageWithDisplayKey(mImageIcon, itemCfg.DKIcon, false);
            UIHelper.SetItemQuality(mImageIcon, (ItemQualityType) mQuality, null, false);
            mTextNum.text = mNum.ToString();

            // The error code from the storage check decides white or red text, so the color
            // reflects storage only at the moment SetData runs.
            var errorCode = G.Player.GetMeta<Logic.StorageMeta>().CheckItemEnough(mResID, mNum, new ReduceItemDetailInfo(){ lowItemQuality = (ItemQualityType)mQuality});
            UIHelper.SetColorToWhiteOrRed(mTextNum, errorCode);
        }
    }
}
