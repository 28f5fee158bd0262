/*
 * Popup announcing a memory. On each show it fills the big image and the name from CMemory, and
 * the level-1 attribute from CMemoryData. It also shows a conversion tip when convertType is not
 * None. The attribute block is hidden when no level-1 row exists, and the tip block is hidden when
 * convertType is None.
 */
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using UnityEngine.EventSystems;
using GameCommon.Cfg;
using GameCommon.DateMemory;
using GARBEZO;
using GARBEZO.Localization;
using TMPro;
using alteria;

namespace UI
{
    public class UIMemoryNewData : UIData
    {
        public int memoryID;    //记忆ID
        /// <summary>
        /// None hides the tip; NextMemory and every other value pick one of two texts.
        /// </summary>
        public MemoryChipConvertType convertType;   //转换方式
        /// <summary>
        /// Number formatted into the conversion tip text.
        /// </summary>
        public int convertValue;
    }
    
    [Identifier(-907214870)]
    [UIDescribe("Assets/Res/UI/Prefab/Memory/UIMemoryNew.prefab", "Window", UILabel.Popup)]
    public partial class UIMemoryNew : UIBase<UIMemoryNewData>
    {
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            var cMemory = CMemory.I(Data.memoryID);
            UIHelper.SetImageWithDisplayKey(mImageBig, cMemory.DKImageBig);
            mTextName.text = cMemory.Name;
            // This always uses the level-1 data row, whatever the player's level.
            var cMemoryDataCfg = CMemoryData.I(DateMemoryUtils.GenMemoryDataID(cMemory.AttriData, 1));
            if(cMemoryDataCfg != null)
            {
                mGoAttribute.SetActive(true);
                mTextBuffName.text = LocalizationMgr.Get(UIHelper.GetAffixName(cMemoryDataCfg.BuffTemplate));
                mTextBuffValue.text = UIHelper.GetAffixShowVal(cMemoryDataCfg.BuffTemplate, cMemoryDataCfg.BuffParam);
            }
            else
            {
                mGoAttribute.SetActive(false);
            }
            
            if (Data.convertType != MemoryChipConvertType.None)
            {
                mGoTips.SetActive(true);
                // NextMemory uses the piece-to-piece text; every other non-None type falls back to
                // the break-material text.
                var key = Data.convertType switch
                {
                    MemoryChipConvertType.NextMemory=> "Text_MemoryNew_OverPieceToPiece",    //超出部分转化为下一个记忆碎片
                    _ => "Text_MemoryNew_OverPieceToBreak"                                   //超出部分转化为突破材料
                };
                mTextTips.text = LocalizationMgr.Format(key, Data.convertValue);
            }
            else
            {
                mGoTips.SetActive(false);
            }
        }
    }
}
