/*
 * Controls one tab bar that may link to a child bar through childCtrl, which gets parentCtrl set
 * back, so nested levels form a chain. A tab is selectable when it passes an ordered list of style
 * checks, each given the path of active indices from the top level down to the candidate. On
 * enable a refresh is deferred to LateUpdate, which reselects a saved, current or first valid tab
 * and cascades down the chain. SwitchTab and SwitchTabs select explicitly and cancel that pending
 * refresh.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

#endregion

namespace UI
{
    public class TabGroupController : ButtonGroupController
    {
        /// <summary>
        /// When true, a top-level controller reselects a valid tab on the deferred refresh and on
        /// child-count changes, and a touched tab makes the child reselect.
        /// </summary>
        [HideInInspector]
        public bool autoSwitch = true;
        /// <summary>
        /// When true, the active index is saved on disable and tried first by the next
        /// SwitchTempTab.
        /// </summary>
        public bool disableSaveIndex = true;
        /// <summary>
        /// Checks run in list order; CheckButton returns the index of the first failing one, so the
        /// order decides which style a blocked button shows.
        /// </summary>
        List<StyleData> mStyle;

        [FormerlySerializedAs("defalutLockStyle")]
        public ButtonStyle defaultLockStyle;
        //tab相关
        [Tooltip("默认")]
        public TabGroupController childCtrl;
        [FormerlySerializedAs("parentGroupController")] [HideInInspector]
        public TabGroupController parentCtrl;
        
        List<int> mCacheTabNameList = new List<int>();

        /// <summary>
        /// Index to prefer on the next SwitchTempTab; any explicit switch clears it.
        /// </summary>
        int? mActivateTempTabIndex;
        bool mPanelVisible;

        /// <summary>
        /// Set on enable so LateUpdate runs AutoSwitchTemp once, after that frame's Update calls.
        /// </summary>
        bool? mNeedDelayRefresh;
        
        protected override void OnInit()
        {
            if (bInit) return;
            base.OnInit();
            if (this.childCtrl != null)
            {
                this.childCtrl.parentCtrl = this;
            }

            // base.CanTriggerEvent avoids this class's override, which runs the style checks
            // itself. It binds to the index-based AddStyleEvent overload, so it receives the last
            // index of each path.
            this.AddStyleEvent(defaultLockStyle, base.CanTriggerEvent);
        }
        
        protected override void OnEnable()
        {
            mPanelVisible = true;
            
            mNeedDelayRefresh = true;
            base.OnEnable();
        }
        
        protected override void OnDisable()
        {
            mPanelVisible = false;
            
            this.StopAllCoroutines();
            
            if (disableSaveIndex && ActiveIndex >= 0)
            {
                mActivateTempTabIndex = ActiveIndex;
            }

            base.OnDisable();
        }

        void LateUpdate()
        {
            if (mNeedDelayRefresh.HasValue && mNeedDelayRefresh.Value)
            {
                mNeedDelayRefresh = false;
                this.AutoSwitchTemp();
            }
        }

        public override void OnBecomeVisible()
        {
        }

        public override void OnBecomeInvisible()
        {
        }

        

        /// <summary>
        /// Builds the path top-down by inserting at the front while walking up. Example: parent
        /// active 2 and this active 1 give [2, 1]. If a level has no active tab the walk stops
        /// there, leaving out that level and every level above it.
        /// </summary>
        public void ParentTabIndexGet(ref List<int> cur, bool containSelf = true)
        {
            if (ActiveIndex < 0)
                return;

            if (cur == null)
                cur = new List<int>();
                
            if (containSelf)
            {
                cur.Insert(0, this.ActiveIndex);
            }
                
            if (this.parentCtrl != null)
            {
                this.parentCtrl.ParentTabIndexGet(ref cur);
            }
        }
        
        /// <summary>
        /// Candidate path: the ancestors' active indices, then cur. Example: parent active 2 and
        /// cur 0 give [2, 0]. While this level has no active tab the ancestors are skipped and the
        /// path is just [cur].
        /// </summary>
        void TabIndexGet(int cur, ref List<int> list)
        {
            list.Clear();
            ParentTabIndexGet(ref list, false);
            list.Add(cur);
        }
        
        public TabGroupController CurChildTabGet()
        {
            return childCtrl;
        }
        
        public void SetTempTabIndex(int index)
        {
            mActivateTempTabIndex = index;
        }
        
        public bool SwitchTab(int tabIndex = 0, bool autoSwitch = true)
        {
            if (!this.CanTriggerEvent(tabIndex))
            {
                // A blocked request moves to the first other selectable tab when autoSwitch is
                // set; if there is none, the blocked index goes to TriggerEvent unchanged.
                if (autoSwitch)
                    for (int i = 0; i < this.CurrentDataCount(); i++)
                    {
                        if (this.CanTriggerEvent(i) && tabIndex != i)
                        {
                            tabIndex = i;
                            break;
                        }
                    }
            }

            // Cancels the deferred refresh and the saved index so neither overrides this explicit
            // choice.
            mNeedDelayRefresh = false;
            mActivateTempTabIndex = null;
            return this.TriggerEvent(tabIndex);
        }

        // 转换为 临时
        void SwitchTempTab()
        {
            // Fallback order: saved index, then the current ActiveIndex, then the first selectable
            // tab. If none is selectable, nothing is triggered and the child chain is left alone.
            int tabIndex = -1;
            if (mActivateTempTabIndex is >= 0)
            {
                tabIndex = mActivateTempTabIndex.Value;
            }

            mActivateTempTabIndex = null;

            if (!this.CanTriggerEvent(tabIndex) && ActiveIndex >= 0)
            {
                tabIndex = ActiveIndex;
            }
            
            if (!this.CanTriggerEvent(tabIndex))
            {
                for (int i = 0; i < this.CurrentDataCount(); i++)
                {
                    if (this.CanTriggerEvent(i))
                    {
                        tabIndex = i;
                        break;
                    }
                }
            }

            if (this.CanTriggerEvent(tabIndex))
            {
                this.TriggerEvent(tabIndex, false);
                if (this.childCtrl != null)
                {
                    this.childCtrl.SwitchTempTab();
                }
            }
        }
        
        public bool SwitchTabs(params int[] indexs)
        {
            return SwitchTabs(indexs?.ToList());
        }
        
        public bool SwitchTabs(List<int> tabIndexList)
        {
            if (tabIndexList == null || tabIndexList.Count <= 0)
                return false;
            
            // The whole path is checked before any level switches, so a blocked deeper index
            // leaves every level as it was.
            if (!CanTriggerEvent(tabIndexList, true))
                return false;

            int tabIndex = tabIndexList[0];
            // Removing the head consumes the caller's list: [1, 3] triggers 1 here and passes [3]
            // to the child, which empties it.
            tabIndexList.RemoveAt(0);
            mActivateTempTabIndex = null;
            mNeedDelayRefresh = false;
            this.TriggerEvent(tabIndex,false);
            // Returns true once the chain ends. If the indices run out first, the child's call
            // with an empty list returns false after this level has already switched.
            return childCtrl == null || childCtrl.SwitchTabs(tabIndexList);
        }

        public void AutoSwitchTemp(bool force = false)
        {
            if (mPanelVisible)
            {
                if (this.CurrentDataCount() > 1)
                {
                    this.RefreshButtonVisible();
                    //没激活正常显示讲临时变正常显示
                    if (force || (autoSwitch && parentCtrl == null))
                    {
                        SwitchTempTab();
                    }
                }

                this.ResetSelect();
            }
        }

        public override void RefreshChildCount(int tabCount)
        {
            this.RefreshChildCount(tabCount, autoSwitch);
        }

        public void RefreshChildCount(int tabCount, bool bAutoSwitch)
        {
            base.RefreshChildCount(tabCount);
            this.RefreshButtonVisible();
            if (bAutoSwitch) SwitchTempTab();
        }
        
        protected override void OnTriggerEventComplete(int index, bool bTouch = false)
        {
            if (bTouch && childCtrl != null &&  autoSwitch)
            {
                childCtrl.AutoSwitchTemp(true);
            }
        }

        public void RefreshButtonVisible()
        {
            for (int i = 0; i < CurrentDataCount(); i++)
            {
                var index = this.CheckButton(i, false);
                // Each button gets the style of its first failing check, or None when all pass.
                RefreshButtonStyle(i, index == -1 ? ButtonStyle.None : mStyle[index].Style);
            }

            ResetSelect();
        }

        public void AddStyleEvent(ButtonStyle style, Func<int, bool, bool> func, bool insert = false)
        {
            // Adapts an index check to the path form by passing the path's last element. An empty
            // path, a last element of -1 or a null func counts as passing.
            this.AddStyleEvent(style, (list,tips) =>
            {
                if (list != null && list.Count > 0)
                {
                    int index = list[list.Count - 1];
                    if (index != -1 && func != null)
                        return func(index, tips);
                }

                return true;
            }, insert);
        }
        
        public void AddStyleEvent(ButtonStyle style, Func<List<int>, bool, bool> func, bool insert = false)
        {
            mStyle ??= new List<StyleData>();
            // insert puts the check ahead of earlier ones, so it wins the style choice when
            // several checks fail.
            if (insert)
            {
                mStyle.Insert(0, new StyleData(style, func));
            }
            else
            {
                mStyle.Add(new StyleData(style, func));
            }
        }

        public override bool CanTriggerEvent(int index, bool showTips = false)
        {
            return index >= 0 && index < CurrentDataCount() && CheckButton(index, showTips) == -1;
        }
        
        public bool CanTriggerEvent(List<int> indexs, bool showTips = false)
        {
            int n = indexs.Count;
            TabGroupController tab = this;
            List<int> path = new List<int>();
            // Seeding with the ancestors' active path lets each level's check see indices from the
            // top level down.
            ParentTabIndexGet(ref path, false);
            // Rejects negative entries and runs each level's checks on its own path, for as many
            // levels as the child chain reaches.
            for (int i = 0; i < n && tab != null; tab = tab.childCtrl, i++)
            {
                if (indexs[i] < 0)
                {
                    return false;
                }

                path.Add(indexs[i]);
                if (tab.CheckButton(path, showTips) != -1)
                    return false;
            }

            return true;
        }

        int CheckButton(int index, bool tips)
        {
            TabIndexGet(index, ref mCacheTabNameList);
            return CheckButton(mCacheTabNameList, tips);
        }
        
        int CheckButton(List<int> indexs, bool tips)
        {
            if (mStyle != null && mStyle.Count > 0)
            {
                for (int i = 0; i < mStyle.Count; i++)
                {
                    StyleData item = mStyle[i];
                    if (item.Func != null && !item.Func(indexs, tips))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
        
        public static TabGroupController Get(GameObject obj)
        {
            var tab = obj.GetComponent<TabGroupController>();
            if (tab == null)
                tab = obj.AddComponent<TabGroupController>();
            return tab;
        }
    }

    /// <summary>
    /// Pairs a button style with the check whose failure applies that style.
    /// </summary>
    public struct StyleData
    {
        public readonly ButtonStyle Style;
        public readonly Func<List<int>, bool, bool> Func;

        public StyleData(ButtonStyle sty, Func<List<int>, bool, bool> func)
        {
            Style = sty;
            Func = func;
        }
    }
}
