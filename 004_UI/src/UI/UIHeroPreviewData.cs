/*
 * Parameters for the hero model preview: which hero to show, which hero it was opened from, and
 * whether the promote button is offered.
 */
using Cysharp.Threading.Tasks;
using alteria;
using DG.Tweening;
using Framework;
using GameCommon.Cfg;
using Map;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    #region 跳转接口

    /// <summary>
    /// 英雄模型界面接口参数
    /// </summary>
    public class UIHeroPreviewData : UIData
    {
        public int HeroCfgID;
        /// <summary>
        /// 从哪个英雄ID过来的,没有写0
        /// </summary>
        public int FromHeroCfgID;
        public bool ShowPromoteButton;
    }

    #endregion
}
