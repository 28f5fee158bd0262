/*
 * Defines main screen data: the map coordinate view, with the collect button off and no scene
 * handle by default; one wonder entry for the rank list; a rank slot that pairs a MainRankType
 * with a wonder entry and an attack warning; and rank list data holding UI status, scene handle
 * and scene mode.
 */
namespace UI
{
    using System;
    using UnityEngine;

    public class UIMainMapCoordinateData : UIData
    {
        public bool showCollectBtn = false;
        public Map.MapSceneHandle sceneHandle = null;
    }

    public class UIMainRankWonderData
    {
        public long UnitID;
        public int UnitType;
        public int TypeID;
        public long BattleEndTime;
        public int Order;
    }


    public class UIMainRankSlotData : UIData
    {
        public MainRankType Type;
        public UIMainRankWonderData RankWonderData;
        public alteria.BeAttackWarningInfo WarningInfo;
    }

    public class UIMainRankListData : UIData
    {
        public UIMainStatus status;
        public Map.MapSceneHandle sceneHandle;
        public alteria.SceneMode sceneMode;
    }
}
