/*
 * Component on a UI panel that decides which panel's settings the shared top resource bar shows.
 * Each instance joins a static list when its panel shows or regains focus, and moves to the end.
 * Losing focus only marks the entry ignored, while hiding removes it. The last entry that is not
 * ignored owns the bar: when that entry changes, UITopResourcePanel is shown with its data. When
 * no such entry is left, the bar is hidden if WndMgr's authority allows it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    [DisallowMultipleComponent]
    public class UITopResourceActiveConfig : MonoBehaviour, IUIPanelSubscriber
    {
        /// <summary>
        /// Inspector settings copied into the panel data at init; the data holds this same list, so
        /// SetResIDs changes what later Show calls pass.
        /// </summary>
        [SerializeField] private List<int> showResIDs = new List<int>();
        [SerializeField] private bool showPlayerHead;
        [SerializeField] private bool showRedPoint;
        [SerializeField] private bool showSoldierCount;

        private UITopResourcePanelData mTopResourcePanelData;
        /// <summary>
        /// Set while the panel has lost focus; TryGetLast skips ignored entries, but they keep
        /// their place in the list.
        /// </summary>
        private bool mIgnore;

        /// <summary>
        /// Registration order shared by every instance; the end of the list is the most recent
        /// entry.
        /// </summary>
        private static List<UITopResourceActiveConfig> sConfigs = new List<UITopResourceActiveConfig>();

        void IUIPanelSubscriber.OnInit(UIBase uiPanel)
        {
            // Built once here; each Show below passes this same object.
            mTopResourcePanelData = new UITopResourcePanelData()
            {
                ShowResIDs = showResIDs,
                ShowPlayerHead = showPlayerHead,
                ShowRedPoint = showRedPoint,
                HostUIType = uiPanel.GetType(),
                ShowSoldierCount = showSoldierCount,
            };
        }

        void IUIPanelSubscriber.OnShow(UIBase uiPanel)
        {
            Add(this);
        }

        void IUIPanelSubscriber.OnHide(UIBase uiPanel)
        {
            Remove(this, false);
        }

        void IUIPanelSubscriber.OnGetFocus(UIBase uiPanel)
        {
            Add(this);
        }

        void IUIPanelSubscriber.OnLostFocus(UIBase uiPanel)
        {
            Remove(this, true);
        }

        private static void Add(UITopResourceActiveConfig config)
        {
            // A new entry is appended; an entry already present moves to the end, unless it was
            // ignored, in which case it regains focus in its old slot.
            var index = sConfigs.IndexOf(config);
            if (index < 0)
            {
                sConfigs.Add(config);
                index = sConfigs.Count - 1;
            }
            else if (!config.mIgnore)
            {
                sConfigs.RemoveAt(index);
                sConfigs.Add(config);
                index = sConfigs.Count - 1;
            }

            // The ignore mark is cleared in every case.
            config.mIgnore = false;
            if (TryGetLast(out var lastConfig, out var lastIndex))
            {
                // The bar is shown only when this entry ends up as the last active one; e.g.
                // regaining focus in slot 1 while slot 2 is active shows nothing.
                if (index == lastIndex)
                {
                    WndMgr.Show<UITopResourcePanel>(lastConfig.mTopResourcePanelData);
                }
            }
        }

        private static void Remove(UITopResourceActiveConfig config, bool ignore)
        {
            var index = sConfigs.IndexOf(config);
            if (index < 0)
            {
                return;
            }

            // Losing focus keeps the entry in the list but ignored; hiding removes it.
            if (ignore)
            {
                config.mIgnore = true;
            }
            else
            {
                sConfigs.RemoveAt(index);
            }

            if (TryGetLast(out var lastConfig, out var lastIndex))
            {
                // The bar switches only if the changed entry sat after the new last active one;
                // e.g. with entries [A, B], B losing focus leaves A at index 0, which is below 1,
                // so A's data is shown.
                if (lastIndex < index)
                {
                    WndMgr.Show<UITopResourcePanel>(lastConfig.mTopResourcePanelData);
                }
            }
            else if (WndMgr.OperateAuthority == UIOperateAuthority.Allow)
            {
                // With no active entry left, the bar is hidden only when WndMgr's operate
                // authority is Allow.
                WndMgr.Hide<UITopResourcePanel>(false);
            }
        }

        private static bool TryGetLast(out UITopResourceActiveConfig config, out int index)
        {
            // Scans from the end for the newest entry that is not ignored, returning false and
            // index -1 when there is none.
            for (var i = sConfigs.Count - 1; i >= 0; i--)
            {
                var item = sConfigs[i];
                if (!item.mIgnore)
                {
                    config = item;
                    index = i;
                    return true;
                }
            }

            config = null;
            index = -1;
            return false;
        }

        public IReadOnlyList<int> ShowResIDs => showResIDs;

        /// <summary>
        /// Replaces the IDs in place; because the panel data holds this list, the next Show sees
        /// them.
        /// </summary>
        public void SetResIDs(IReadOnlyCollection<int> resIDs)
        {
            showResIDs.Clear();
            showResIDs.AddRange(resIDs);
        }

        public void SetResIDsAndTryShow(IReadOnlyCollection<int> resIDs)
        {
            showResIDs.Clear();
            showResIDs.AddRange(resIDs);
            // Shows the bar at once only when this instance is the list's final entry; unlike
            // TryGetLast, this check does not look at the ignore mark.
            if (sConfigs.Count > 0)
            {
                var last = sConfigs[^1];
                if (last == this)
                {
                    WndMgr.Show<UITopResourcePanel>(mTopResourcePanelData);
                }
            }
        }
    }
}
