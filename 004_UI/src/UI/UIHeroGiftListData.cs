using Framework;
using UnityEngine;
using GameCommon;

namespace UI
{
    #region 英雄获况界面接口

    /// <summary>
    /// 英雄获况界面接口参数
    /// </summary>
    public class UIHeroGiftListData : UIData
    {
        //英雄配表ID
        public int HeroCfgID;
    }

    #endregion
}
