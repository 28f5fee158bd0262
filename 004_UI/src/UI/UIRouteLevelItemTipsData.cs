/*
 * Parameters for a route level tip: the route and level, plus an arrow direction that anchors the
 * tip to a target rect or position.
 */
using GameCommon.Cfg;
using Map;
using UI;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using Cysharp.Threading.Tasks;
using Framework;
using TMPro;
using DG.Tweening;

namespace UI
{
    public class UIRouteLevelItemTipsData : UIData
    {
        // 路线配表Id
        public int routeCfgID;
        // 关卡等级
        public int level;
        // 指向类型
        public ArrowDir arrowDir;
        // 目标
        public RectTransform rectTransform;
        // 目标坐标
        public Vector3 pos;
    }
}
