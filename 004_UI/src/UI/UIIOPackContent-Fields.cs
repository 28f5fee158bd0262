/*
 * Holds the view state of the gift pack widget: child object references found on load, plus the
 * current source item, the buy callback, the selected pack index and the endow items of the pack
 * on display.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public partial class UIIOPackContent
    {
        GameObject mGoDiscount;
    
        GameObject mGoUIBtnPurchase;
    
        GameObject mGoUIItemTemplate;
    
        GameObject mGoArrow;
    
        GARBEZOText mTextPackName;
    
        GARBEZOText mTextLimitCount;
    
        LoopHorizontalScrollRect mLoopListPackEndow;
    
        GameObject mBtnLeft;
    
        GameObject mBtnRight;
    
        UIBtnPurchase mBtnPurchase;
        
        ItemObtainSourceData mSourceData;
        
        Action mActionBuySuccess;

        int mCurGiftPackIndex = 0;

        private List<EndowItemData> mPackEndowItemDatas;
    }
}
