/*
 * Keeps the HUD map widgets, indexed both by layer and id and in one flat list that every bulk
 * operation walks. AddWidget builds a widget of a HudType's widget type on first use and reloads
 * it on later calls. New widgets inherit the manager's active flag and any focus alpha recorded
 * for their type. Update moves only the widgets of the current layer each frame. About once a
 * second it also reorders the sibling indices of every visible widget across all layers. Showing
 * and hiding layers goes through EnableMarkRoot on the shared pool manager, which also owns the
 * widgets' UI roots.
 */
using System;
using System.Collections.Generic;
using GameCommon.Const;
using GameCommon.Pool;
using GameEvent;
using Map;
using Render.Scene;
using GARBEZO;

namespace UI
{
    public class HUDMapManager
    {
        public bool EnableSort { get; set; } = true;
        
        /// <summary>
        /// Layer id maps to a dictionary of widget id to widget. A null layer is stored under 0.
        /// </summary>
        private readonly Dictionary<int, Dictionary<long, MapWidgetBase>> Widgets = new();
        /// <summary>
        /// Every live widget regardless of layer, in insertion order. This is the list used for
        /// activation, alpha, sorting and release.
        /// </summary>
        private List<MapWidgetBase> mTempSortList = new();
        
        public HUDUIElementPoolManager RefPoolManagers { get; init; }

        /// <summary>
        /// Alpha per widget type. Only types passed to SetFocusWithType get entries; any other type
        /// uses DEFAULT_ALPHA.
        /// </summary>
        private readonly Dictionary<Type, float> FocusAlpha = new();

        /// <summary>
        /// Pre-increment, so the first id handed out is 1. Ids are unique per manager.
        /// </summary>
        public int GetWidgetID()
        {
            mIDGenerate++;
            return mIDGenerate;
        }

        public bool Active
        {
            get { return mActive; }
            set
            {
                if (value != mActive)
                {
                    mActive = value;
                    // Only runs on an actual change, and pushes the new state to every widget in
                    // the flat list.
                    EnableWidget(mActive);
                }
            }
        }

        public void OnDestroyed()
        {
            // Setting Active to false first hides every widget. Destroyed then drops widget state
            // without returning elements to the pool, since the pool is cleared right after.
            Active = false;
            foreach (var widget in mTempSortList)
            {
                widget.Destroyed();
            }
            RefPoolManagers.Clear();
            Widgets.Clear();
        }

        /// <summary>
        /// Returns null when the layer has no dictionary and bCreateNew is false.
        /// </summary>
        private Dictionary<long, MapWidgetBase> GetLayerDic(int? layer, bool bCreateNew = false)
        {
            var layerID = layer ?? 0;
            if (!Widgets.TryGetValue(layerID, out var dict) && bCreateNew)
            {
                dict = new Dictionary<long, MapWidgetBase>();
                Widgets[layerID] = dict;
            }
            return dict;
        }

        public void AddWidget<TData>(long id, HudType<TData> type, TData data, int? layer)
        {
            var dict = GetLayerDic(layer, true);
            bool bHadWidget = dict.TryGetValue(id, out var widget);
            if (!bHadWidget)
            {
                // Widget types are constructed with this manager as their only constructor
                // argument.
                widget = type != null ? Activator.CreateInstance(type.WidgetType, this) as MapWidgetBase : null;
                D.I?.Assert(widget != null, $"Failed to create widget of type {type?.WidgetType}");
                if (widget == null)
                    return;
                dict[id] = widget;
                mTempSortList.Add(widget);
            }

            // bHadWidget tells LoadUnit to unload the previous data before loading the new data.
            widget.LoadUnit(data, bHadWidget);
            widget.Active = mActive;
            // Reading FocusAlpha here makes a widget added during a focus pick up the same alpha
            // as its type's existing widgets.
            widget.SetAlpha(FocusAlpha.GetValueOrDefault(type.WidgetType, DEFAULT_ALPHA));
            if (layer.HasValue)
                widget.SetLayer(layer.Value);
            // While no layer is current, the first widget added makes its own layer, or 0,
            // current.
            if (mCurLayer < 0)
                EnableMarkRoot(layer ?? 0);
        }

        /// <summary>
        /// Reloads every widget that holds data with that same data, passed as object.
        /// </summary>
        public void RefreshAll()
        {
            foreach (var widget in mTempSortList)
            {
                if (widget is IDataHolder holder)
                    widget.LoadUnit<object>(holder.GetData(), true);
            }
        }
        
        public T GetWidget<T>(long id, int? layer = null) where T : MapWidgetBase
        {
            // With a layer given, only that layer is searched. An id found there with the wrong
            // type gives null.
            if (layer.HasValue)
            {
                if (Widgets.TryGetValue(layer.Value, out var dict) && dict.TryGetValue(id, out var windget))
                {
                    if (windget is T selectWidget) return selectWidget;
                }

                return default;
            }
            // Without a layer, returns the first widget of type T found in dictionary enumeration
            // order. A type mismatch in one layer moves on to the next layer.
            foreach (var pair in Widgets)
            {
                if (pair.Value.TryGetValue(id, out var windget))
                {
                    if (windget is T selectWidget) return selectWidget;
                }
            }

            return default;
        }

        public void EnableMarkRoot(int mark)
        {
            mCurLayer = mark;
            RefPoolManagers.EnableMarkRoot(mark);
        }

        public void RemoveWidget(long id, int? layer = null)
        {
            var layerID = layer ?? 0;
            // Without a layer, only the first layer containing the id loses it, and the loop stops
            // there.
            if (!layer.HasValue)
            {
                foreach (var pair in Widgets)
                {
                    if (pair.Value.Remove(id, out var widget))
                    {
                        mTempSortList.Remove(widget);
                        // OnRelease returns the widget's elements and root to the pool.
                        widget.OnRelease();
                        
                        
                        break;
                    }
                }
                return;
            }
            if (Widgets.TryGetValue(layerID, out var dict) && dict.Remove(id, out var target))
            {
                mTempSortList.Remove(target);
                target.OnRelease();
            }
        }

        /// <summary>
        /// Unlike OnDestroyed, this gives every widget's elements back to the pool, and the manager
        /// stays usable afterwards.
        /// </summary>
        public void RemoveAll()
        {
            foreach (var widget in mTempSortList)
            {
                widget.OnRelease();
            }
            Widgets.Clear();
            mTempSortList.Clear();
        }
        
        private void EnableWidget(bool enable)
        {
            foreach (var widget in mTempSortList)
            {
                widget.Active = enable;
            }
        }

        /// <summary>
        /// The match is on the exact runtime type, so a widget whose type is a subclass of a
        /// filter's widget type is still switched.
        /// </summary>
        public void EnableWidget(bool enable, params HudType[] filterTypes)
        {
            foreach (var widget in mTempSortList)
            {
                var wt = widget.GetType();
                if (Array.FindIndex(filterTypes, ft => ft.WidgetType == wt) < 0) 
                    widget.Active = enable;
            }
        }

        public void HideLayer(int layer)
        {
            // Hiding a layer that is not current does nothing. Hiding the current one leaves no
            // layer current, so Update moves no widgets.
            if (mCurLayer == layer)
            {
                mCurLayer = -1;
                EnableMarkRoot(mCurLayer);
            }
        }

        public void ShowLayer(int layer)
        {
            mCurLayer = layer;
            EnableMarkRoot(mCurLayer);
        }

        /// <summary>
        /// Example: with A and B already recorded, focusing C at 0.5 with filter B gives A 0, B 1
        /// and C 0.5. A type never recorded, D, stays at 1.
        /// </summary>
        public void SetFocusWithType(float alphaFactor, HudType type, params HudType[] filterTypes)
        {
            // Zeroes every recorded type first, so types that were focused earlier fade out unless
            // they are focused again or filtered.
            ResetAlphaRecord(0f);
            FocusAlpha[type.WidgetType] = alphaFactor;
            foreach (var filterType in filterTypes)
            {
                FocusAlpha[filterType.WidgetType] = DEFAULT_ALPHA;
            }
            foreach (var widget in mTempSortList)
            {
                var alpha = FocusAlpha.GetValueOrDefault(widget.GetType(), DEFAULT_ALPHA);
                widget.SetAlpha(alpha);
            }
        }

        public void CancelFocus()
        {
            ResetAlphaRecord();
            foreach (var widget in mTempSortList)
            {
                widget.SetAlpha(DEFAULT_ALPHA);
            }
        }

        /// <summary>
        /// Unlike RemoveWidget, this does not stop at the first match. Every layer holding the id
        /// gets the offset.
        /// </summary>
        public void SetOrderOffset(long id, int offset)
        {
            foreach (var pair in Widgets)
            {
                if (pair.Value.TryGetValue(id, out var widget))
                {
                    widget.OrderOffset = offset;
                }
            }
        }
        
        public void Update(float deltaTime)
        {
            if (!Active) return;
            // Only the current layer's widgets track their positions and run per-second updates.
            // Widgets on other layers keep their last state.
            if (Widgets.TryGetValue(mCurLayer, out var curLayerWidgets))
            {
                foreach (var pair in curLayerWidgets)
                {
                    pair.Value.Update(deltaTime);
                }
            }

            if (EnableSort)
            {
                // The timer grows by deltaTime until it exceeds 1. The frame that sorts resets it
                // and adds nothing, so sorts are a little over a second apart.
                if (mLastSortTime > 1f)
                {
                    mLastSortTime = 0f;
                    SortTheElements();
                }
                else
                    mLastSortTime += deltaTime;
            }
        }

        /// <summary>
        /// Widgets that are inactive or off screen are left out and keep their old sibling index.
        /// The rest get indices 0..n-1 in comparer order.
        /// </summary>
        private void SortTheElements()
        {
            // The pooled list goes back to ListPool when the using scope ends.
            using var _ = ListPool<MapWidgetBase>.Get(out var list);
            foreach (var widget in mTempSortList)
            {
                if (widget.Active && widget.ViewUpdateActive)
                    list.Add(widget);
            }
            list.Sort(MapWidgetBaseCompare.Default);
            var index = 0;
            foreach (var widget in list)
            {
                widget.SetSiblingIndex(index++);
            }
        }

        private void ResetAlphaRecord(float alpha = DEFAULT_ALPHA)
        {
            // The keys are copied first so the dictionary is not written while its own key
            // collection is being enumerated.
            using var _ = ListPool<Type>.Get(out var list);
            list.AddRange(FocusAlpha.Keys);
            foreach (var key in list)
            {
                FocusAlpha[key] = alpha;
            }
        }

        private bool mActive;
        private int mIDGenerate;
        private float mLastSortTime;
        /// <summary>
        /// -1 means no layer is current. It is set by HideLayer and checked by AddWidget.
        /// </summary>
        private int mCurLayer = -1;
        private const float DEFAULT_ALPHA = 1.0f;
    }
}
