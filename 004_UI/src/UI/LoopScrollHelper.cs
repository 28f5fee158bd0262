/*
 * Connects a LoopScrollRect to typed UIWidget pools. LoopScrollHelper installs one
 * LoopScrollHelperSource as both the rect's prefab source and data source, and each Add registers
 * a template and data callback for one widget type. When the rect needs a cell, the source picks a
 * type for the index, either from a caller-supplied function or the first registered type, and
 * takes an object from that type's provider. Data and returned objects are later routed by the
 * type recorded on the cell's LoopScrollItem, and destroying the rect's root destroys every
 * provider.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;


namespace UI
{
    // 作用在loopScrollRect上抛出销毁
    public class LoopScrollHelperEvent : MonoBehaviour
    {
        /// <summary>
        /// Invoked once from OnDestroy; a null value means no listener.
        /// </summary>
        public Action destroyEvent;

        void OnDestroy()
        {
            destroyEvent?.Invoke();
        }
    }

    public class DefaultTransformLoopUnit : UIWidget
    {
        public DefaultTransformLoopUnit(){}
        // 使用某个对象生成，比如destroyGameobject, root这类父对象作为本次元素生成，可以统一管理
        public DefaultTransformLoopUnit(GameObject go)
        {
            // Adopts an existing GameObject as this widget's object; OnLoad does nothing.
            this.GameObject = go;
        }

        protected override void OnLoad()
        {
        }
    }

    public class LoopScrollHelper : IUIWidgetCollection
    {
        readonly LoopScrollHelperSource Source;

        public readonly LoopScrollRect loopRect;
        public LoopScrollHelper(LoopScrollRect loopScrollRect)
        {
            loopRect = loopScrollRect;
            Source = new LoopScrollHelperSource(loopScrollRect.transform);
            loopScrollRect.prefabSource = Source;
            loopScrollRect.dataSource = Source;
        }

        public void SetFindChildTypeFunc(Func<int,Type> findChildTypeFunc)
        {
            Source.findChildTypeFunc = findChildTypeFunc;
        }
        
        /// <summary>
        /// Add e==>当前类型第一个元素重新数据下发才会保留
        /// </summary>
        public ListElementProvider<T> Add<T>(GameObject template, Action<T,int> provideDataEvent , Func<int,int> indexFunc = null) where T : UIWidget, new()
        {
            //如果模板直接位于 Content 下，则将其 SetParent 至 viewport
            if (template.transform.parent == loopRect.content)
            {
                // SetParent keeps the world transform by default, which can alter the local scale,
                // so the scale is saved and restored to keep the template as authored.
                var templateScale = template.transform.localScale;
                template.transform.SetParent(loopRect.viewport);
                template.transform.localScale = templateScale;
            }
            
            // Hidden so the template itself does not show in the view.
            template.SetActive(false);
            var prov = Source.Add<T>(template, provideDataEvent , indexFunc);
            // Multi-data mode is on only once two or more distinct widget types are registered; a
            // repeated Add of the same type does not raise the count.
            loopRect.bMultiData = Source.SourceCount >= 2;
            return prov;
        }

        LoopDragUpdateHelper mDragUpdateHelper;
        
        /// <summary>
        /// 添加拖动到顶部更新，底部回弹事件
        /// danger!!! 需要定时器，非相机计算的事件慎重使用
        /// 注意拖动结束仅调用ReleaseState
        /// </summary>
        /// <param name="topEvent">回弹到顶部事件</param>
        /// <param name="bottomEvent">回弹到底部事件</param>
        public void AddDragUpdateEvent(Action topEvent, Action bottomEvent)
        {
            mDragUpdateHelper = new LoopDragUpdateHelper(loopRect, topEvent, bottomEvent);
        }


        public void ReleaseDragState()
        {
            mDragUpdateHelper?.ReleaseState();
        }
        
        /// <summary>
        /// Refresh，比如继续打开类似邮件界面点击某个已读后需要刷新
        /// </summary>
        public void Refresh(int index)
        {
            // Only indices inside the built range [ItemTypeStart, ItemTypeEnd) have a cell, and
            // others are ignored; the child is found by its offset, so index 12 with ItemTypeStart
            // 10 refreshes child 2.
            if (loopRect == null || index < loopRect.ItemTypeStart || index >= loopRect.ItemTypeEnd)
                return;

            var child = loopRect.FindChild(index-loopRect.ItemTypeStart);
            Source.ProvideData(child, index);
        }

        public void Hide()
        {
            loopRect.ClearCells();
        }
        
        public void Destroy()
        {
            // Clears cells exactly like Hide; provider teardown happens through ReleaseAll when
            // the root is destroyed.
            loopRect.ClearCells();
        }
        
        public class LoopScrollHelperSource : LoopScrollPrefabSource, LoopScrollDataSource
        {
            public int SourceCount => Sources.Count;
            
            readonly Dictionary<Type, IPrefabUnitSource> Sources = new Dictionary<Type, IPrefabUnitSource>();

            readonly Transform Root;
            
            public Func<int, Type> findChildTypeFunc;

            public LoopScrollHelperSource(Transform root)
            {
                Root = root;
                // Ties provider teardown to the destruction of the root object.
                Root.gameObject.CheckAddComponent<BehaviorEventNotifier>().DestroyCallback = ReleaseAll;
            }

            Type mDefaultInstanceType;
            
            public ListElementProvider<T> Add<T>(GameObject goModel, Action<T,int> provideDataEvent, Func<int, int> indexFunc = null) where T : UIWidget, new()
            {
                var typ = typeof(T);

                // The first type added becomes the fallback whenever no findChildTypeFunc is set.
                if (mDefaultInstanceType == null)
                {
                    mDefaultInstanceType = typ;
                }

                // One provider per widget type: adding the same type again reuses it and attaches
                // another data event and index function.
                if (!Sources.TryGetValue(typ, out var source))
                {
                    source = new ListElementProvider<T>(goModel, Root);
                    Sources[typ] = source;
                }

                var provider = (ListElementProvider<T>)source;
                provider.AddEvent(provideDataEvent);
                provider.AddIndexEvent(indexFunc);
                
                return provider;
            }

            Type GetType(int index)
            {
                if (findChildTypeFunc == null)
                {
                    return mDefaultInstanceType;
                }
                return findChildTypeFunc(index);
            }
            
            public GameObject GetObject(int index)
            {
                var typ = GetType(index);
                if (!Sources.TryGetValue(typ, out var source))
                {
                    // Returns null when the chosen type was never added.
                    return null;
                }
                return source.GetObject();
            }
            

            public void ReturnObject(Transform trans)
            {
                var item = LoopScrollItem.Get(trans.gameObject);
                // The type recorded on the cell decides which pool takes it back; an unknown type
                // leaves the object unpooled, and the index is reset to -1 either way.
                var typ = item.typ;
                
                if (Sources.TryGetValue(typ, out var source))
                {
                    source.ReturnObject(trans);
                }

                item.index = -1;
            }

            void ReleaseAll()
            {
                foreach (var kv in Sources)
                {
                    kv.Value.Destroy();
                }
            }

            public void ProvideData(Transform trans, int idx)
            {
                if (trans == null)
                    return;
                
                // A type already recorded on the cell wins over the index lookup, so reused cells
                // keep their own provider.
                var typ = LoopScrollItem.Get(trans.gameObject).typ ?? GetType(idx);
                
                if (Sources.TryGetValue(typ, out var source))
                {
                    source.ProvideData(trans, idx);
                }
            }
        }
    }
}
