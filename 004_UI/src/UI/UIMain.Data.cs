/*
 * Holds the open arguments for the main view: starting status, a map scene handle and an activity
 * id. A separate record carries union invitation details: union and player names, union id and
 * invite info.
 */
using Framework;
using Logic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class UIMainData : UIData
    {
        /// <summary>
        /// 当打开主界面时，同时进入的主界面状态
        /// </summary>
        public UIMainStatus status;
        /// <summary>
        /// 在打开主界面之前的地图逻辑处理句柄
        /// </summary>
        public Map.MapSceneHandle sceneHandle;
        /// <summary>
        /// 当打开主界面时，打开的活动界面
        /// </summary>
        public long activityID;
    }

    public class UnionInviteData
    {
        public string unionName;
        public string playerName;
        public long unionId;
        public alteria.InviteUnionInfo inviteUnionInfo;
    }
}
