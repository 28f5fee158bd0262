/*
 * Declares a big news prefab tied to its prefab path. Its data binding and auto-load steps are
 * empty, so binding a news item changes nothing on screen.
 */
namespace UI
{
    using System;
    using GARBEZO;
    using UnityEngine;

    [UINodeDescribe((Type) null, "Assets/Res/UI/Prefab/News/UINewsRankingList.prefab")]
    public class UINewsRankingList : INewsBigPrefab
    {
        public UINewsRankingList()
        {
        }

        public UINewsRankingList(GameObject go)
        {
            this.GameObject = go;
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
        }

        private void OnAutoLoad()
        {
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }
    }
}
