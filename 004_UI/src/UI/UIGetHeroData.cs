/*
 * Parameters for the hero-obtained window: the hero config, a repeat flag, the skin and the source
 * hero config.
 */
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine;

namespace UI
{
    #region 获取英雄接口
    
    public class UIGetHeroData : UIData 
    {
        public int HeroCfgID;
        public bool IsRepeat;
        public int SkinID;
        public int FromHeroCfgID;
    }
    #endregion
}
