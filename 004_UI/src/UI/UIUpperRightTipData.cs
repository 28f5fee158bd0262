/*
 * Parameters for the upper-right change tip: its type and ID plus current, maximum and added
 * values as integers.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using DG.Tweening;
using GameCommon.Cfg;
using Map;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    #region 角色右上角提示框接口

    /// <summary>
    /// 角色右上角提示框接口参数
    /// </summary>
    public class UIUpperRightTipData : UIData
    {
        public ChangeTipType TipType;
        public int CurValue;
        public int MaxValue;
        public int AddValue;
        public int TipID;
    }
    #endregion
}
