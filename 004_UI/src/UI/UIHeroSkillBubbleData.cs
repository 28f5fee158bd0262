/*
 * Parameters for a skill bubble popup, placed by arrow direction next to a target rect or position
 * and describing one skill.
 */
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace UI
{
    #region 英雄技能弹泡界面接口

    /// <summary>
    /// 英雄技能弹泡界面接口参数
    /// </summary>
    public class UIHeroSkillBubbleData : UIData
    {
        /// <summary>
        /// Works together with rectTransform and pos to place the bubble beside its target.
        /// </summary>
        public ArrowDir arrowDir;
        public RectTransform rectTransform;
        public Vector3 pos;
        public BubbleType bubbleType;
        public int skillCfgID;//技能ID
        public long activityID;//协同ID
        public int invadeDebuffLevel = 0;//虫inva等级
        public long buffId= 0;//子活动的BUffId
        public bool showTips; // 当前界面已显示过Tips
    }
    #endregion
}
