/*
 * Parameters for the hero gift panel: only the config ID of the hero receiving the gift.
 */
using Framework;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace UI
{
    #region 英雄送礼面板接口

    /// <summary>
    /// 英雄礼物面板接口参数
    /// </summary>
    public class UIHeroGiftGiveData : UIData
    {
        public int HeroCfgID;
    }

    #endregion
}
