/*
 * Shows a champion badge on a building's HUD, using the first activity ranking in the unit's info.
 * Refresh hides the badge when there is no ranking, no ranked players or no positive player id.
 * Otherwise it sets the title and passes the chosen id to the cache helper, which fills in the
 * name and the avatar. The avatar widget is created in OnLoad, so Refresh depends on the element
 * having loaded first.
 */
using GameCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/HUD/UIHUDHeroChampionRoad.prefab")]
    public class UIHUDHeroChampionRoad : HUDUIElement
    {
        private GameObject mGoUIPlayerAvatar;
        private GameObject mGoChampion;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProName;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProTxt;
        private UIPlayerAvatar mPlayerAvatar;

        public UIHUDHeroChampionRoad()
        {
            
        }
        
        public UIHUDHeroChampionRoad(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Root/Champion/Player/UIPlayerAvatar");
            mGoChampion = mGo.FindByFullPath("Root/Champion");
            mGARBEZOTextMeshProName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Champion/Player/Name");
            mGARBEZOTextMeshProTxt = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Champion/Player/Txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        public void Refresh(Map.Unit unit)
        {
            UnitInfo unitInfo = unit.GetUnitInfo();
            if (unitInfo.activityTopInfo.activityTopInfos.Count <= 0)
            {
                mGoChampion.SetActive(false);
                return;
            }
            // Only the first entry in enumeration order is used, and any other rankings are
            // ignored.
            KeyValuePair<int, ActivityTopPlayerInfos> infos  = unitInfo.activityTopInfo.activityTopInfos.First();

            if (infos.Value.topPlayerInfo.Count <= 0)
            {
                mGoChampion.SetActive(false);
                return;
            }
            
            
            // 服务器是按从大到小排序的.取最后一个有效的值
            long playerId = 0;
            // For example, with ids [9, 5, 0] the loop reads 0 at index 2, then 5 at index 1 and
            // stops, so playerId is 5. If every id is 0, the loop ends holding the value at index
            // 0.
            for (int i = infos.Value.topPlayerInfo.Count - 1;i >= 0;i--)
            {
                playerId = infos.Value.topPlayerInfo[i].topPlayerId;
                if (playerId > 0)
                {
                    break;
                }
            }

            // This also covers the case where every entry was zero or negative.
            if (playerId <= 0)
            {
                mGoChampion.SetActive(false);
                return;
            }

            mGoChampion.SetActive(true);
            mGARBEZOTextMeshProTxt.text = "Text_Hero_Champion_Road_Rank_Title_Build";
            UIHelper.ShowPlayerBasicCacheInfo(playerId, mGARBEZOTextMeshProName, mPlayerAvatar);
        }
    }
}
