/*
 * Parameters for a hero gift item view, holding the hero config ID and a BpCfgID.
 */
using Framework;
using UnityEngine;
using GameCommon;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace UI
{
    #region 英雄获况界面接口

    /// <summary>
    /// 英雄获况界面接口参数
    /// </summary>
    public class UIHeroGiftItemData : UIData
    {
        public int HeroCfgID;
        public int BpCfgID;
    }

    #endregion
}
