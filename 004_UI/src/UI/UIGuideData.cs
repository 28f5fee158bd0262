using GameCommon.Guide;
using System;
using UnityEngine;
namespace UI
{
    /// <summary> 引导操作界面数据 </summary>
    public class UIGuideData : UIData
    {
        /// <summary>图文引导连接在此结果 NPC引导连接在此结果 路路日常引导连接在此结果 活动引导在此是活动goId</summary>
        public GameObject target = null;
        /// <summary>引导时操作的EventTriggerListener目标</summary>
        public GARBEZO.EventTriggerListener listener = null;
        /// <summary> 引导拖拽器 </summary>
        public Demo.UIComponent.UIDrag drag = null;
        /// <summary>当前引导行为配置</summary>
        public IGuideActionCfg actionCfg = null;
        /// <summary>当前引导目标配置</summary>
        public IGuideTargetCfg targetCfg = null;
        /// <summary>显示下一步</summary>
        public Action<bool> next = null;
        /// <summary>成功后下一个引导获取 默认是NextCfgByNextGuideId</summary>
        public Func<int, IGuideActionCfg> actionCfgGetter = null;
        /// <summary>由引导系统管理(false:调试后还原)</summary>
        public bool byGuideMgr = true;
    }
}
