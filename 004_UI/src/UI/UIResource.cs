/*
 * Builds a panel of resource entries, one per material building's item ID, each cloned from a
 * hidden template under the template's own parent. The constructor finds the template and then
 * creates the entries. OnShown refreshes at once and starts a repeating timer that shows only
 * entries whose resource has a positive max count. OnHidden stops that timer, and Destroy tears
 * the entries down.
 */
using GARBEZO;

namespace UI
{
    public class UIResource
    {
        public UnityEngine.GameObject m_Go;
        public UnityEngine.GameObject m_GoItemTemplate;
        /// <summary>
        /// Timer handle. Zero means no timer is running, so repeated OnShown calls don't stack
        /// timers and OnHidden knows when to skip.
        /// </summary>
        long mRefreshTimer;

        protected void OnAutoLoad()
        {
            m_GoItemTemplate = m_Go.FindByFullPath("Root/Item");
        }

        private System.Collections.Generic.Dictionary<int, UIResourceItem> mItems = new System.Collections.Generic.Dictionary<int, UIResourceItem>();

        public UIResource(UnityEngine.GameObject go)
        {
            m_Go = go;
            OnAutoLoad();
            Init();
        }

        public void Init()
        {
            m_GoItemTemplate.SetActive(false);
            var meta = Logic.G.Player.GetMeta<Logic.BuildingMeta>();

            foreach (var var in GameCommon.Cfg.CBuilding.Instance.MaterialBuildings)
            {
                var resID = GameCommon.Cfg.CBuilding.I(var).ItemID;
                var go = UnityEngine.Object.Instantiate(m_GoItemTemplate, m_GoItemTemplate.transform.parent);
                go.SetActive(true);
                // Entries are keyed by item ID, so a repeated ID replaces the earlier dictionary
                // entry.
                mItems[resID] = new UIResourceItem(go);
                mItems[resID].SetResID(resID);
            }
        }

        public void OnShown()
        {
            // Refreshes immediately so the panel is current before the first timer tick.
            OnRefresh(0);
            if (mRefreshTimer == 0)
            {
                mRefreshTimer = Logic.G.Timer.AddRepeatForeverTimer(300, 300, OnRefresh);
            }
        }

        void OnRefresh(float delta)
        {
            var resMeta = Logic.G.Player.GetMeta<Logic.ResMeta>();
            foreach (var var in mItems.Values)
            {
                // Entries with no capacity are hidden rather than removed, so a later tick can
                // show them again.
                if (resMeta.GetResMaxCount(var.GetResID()) > 0)
                {
                    var.SetActive(true);
                    var.Refresh();
                }
                else
                {
                    var.SetActive(false);
                }
            }
        }


        public void OnHidden()
        {
            if (mRefreshTimer != 0)
            {
                Logic.G.Timer.DelTimer(mRefreshTimer);
                mRefreshTimer = 0;
            }
        }

        public void Destroy()
        {
            foreach (var var in mItems.Values)
            {
                var.Destroy();
            }
            // Once cleared, later refreshes have no entries to update.
            mItems.Clear();
        }
    }
}
