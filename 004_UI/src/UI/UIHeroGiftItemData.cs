using Framework;
using Proto;
using UnityEngine;
using TableConfig;
using GameCommon;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using LoopScrollRect.Runtime;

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
