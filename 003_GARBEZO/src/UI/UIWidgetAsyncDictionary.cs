/*
 * Keeps widgets that are created asynchronously from a prefab path, one per key, behind a
 * read-only dictionary interface. Each key maps to a UIWidgetAsyncLoadHolder that is stored before
 * its creation finishes, so a key can be present while its Widget is still null. Reads such as the
 * indexer, TryGetValue, Values and the enumerator therefore see null for loading entries, or miss
 * them. AddAsync starts a creation, GetOrAddAsync reuses or awaits an existing one, and the
 * TryAddForAsync overloads wrap GetOrAddAsync with cancellation checks and error logging. ForEach
 * and ForAsync poll once per frame for unfinished widgets, and Remove, Clear and Destroy destroy
 * holders whatever their load state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// UI组件异步加载字典，用于管理动态创建的UI组件
    /// </summary>
    /// <typeparam name="TKey">键类型</typeparam>
    /// <typeparam name="TWidget">UI组件类型</typeparam>
    public class UIWidgetAsyncDictionary<TKey, TWidget> : IUIWidgetDictionary<TKey, TWidget>
        where TWidget : UIWidget, new()
    {
        /// <summary>
        /// One holder per key, added when creation starts and removed only by Remove or Clear.
        /// </summary>
        private readonly Dictionary<TKey, UIWidgetAsyncLoadHolder<TWidget>> Holders;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">集合ID</param>
        /// <param name="assetPath">预制体资源路径</param>
        /// <param name="parent">父节点</param>
        /// <param name="capacity">容量</param>
        /// <param name="comparer">键比较器</param>
        public UIWidgetAsyncDictionary(int id, string assetPath, Transform parent, int capacity, IEqualityComparer<TKey> comparer)
        {
            ID = id;
            AssetPath = assetPath;
            Parent = parent;
            // A null comparer gives the default equality for TKey, per Dictionary's constructor;
            // capacity only presizes the table.
            Holders = new Dictionary<TKey, UIWidgetAsyncLoadHolder<TWidget>>(capacity, comparer);
        }

        #region IUIWidgetCollection

        /// <summary>
        /// 获取集合ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 获取或设置预制体资源路径
        /// </summary>
        public string AssetPath { get; set; }

        /// <summary>
        /// 获取或设置父节点
        /// </summary>
        public Transform Parent { get; set; }

        /// <summary>
        /// 获取或设置创建优先级
        /// </summary>
        public int CreatePriority { get; set; }

        #endregion

        #region IUIWidgetDictionary

        /// <summary>
        /// 添加新的UI组件
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>创建的UI组件</returns>
        public async UniTask<TWidget> AddAsync(TKey key)
        {
            // A key that is already present, even one still loading, makes this throw
            // ArgumentException; GetOrAddAsync is the path that does not throw.
            if (ContainsKey(key))
            {
                throw new ArgumentException($"Key {key} already exists in the dictionary.");
            }

            // The holder is registered before the await, so a GetOrAddAsync for the same key that
            // arrives during creation waits on this holder instead of starting a second widget.
            var holder = new UIWidgetAsyncLoadHolder<TWidget>(AssetPath, Parent);
            Holders.Add(key, holder);

            // 异步创建UI组件
            return await holder.Create(CreatePriority);
        }

        /// <summary>
        /// 异步获取或创建UI组件
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>UI组件</returns>
        public async UniTask<TWidget> GetOrAddAsync(TKey key)
        {
            if (Holders.TryGetValue(key, out var currentHolder))
            {
                // A finished widget is returned without awaiting; otherwise the caller joins the
                // creation already in progress.
                if (currentHolder.Widget != null)
                {
                    return currentHolder.Widget;
                }

                return await currentHolder.WaitAsync();
            }

            // 异步创建UI组件
            return await AddAsync(key);
        }

        /// <summary>
        /// 尝试异步操作UI组件
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="action">操作</param>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>异步任务</returns>
        public async UniTask TryAddForAsync(TKey key, Action<TKey, TWidget> action, CancellationToken cancellationToken)
        {
            try
            {
                // Cancellation is checked before and after the await, so the action never runs on
                // a cancelled token; the widget still finishes loading and stays in the
                // dictionary.
                cancellationToken.ThrowIfCancellationRequested();

                var item = await GetOrAddAsync(key);

                cancellationToken.ThrowIfCancellationRequested();

                action.Invoke(key, item);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                // OperationCanceledException passes through the filter to the caller. Any other
                // failure, whether from creation or from the action, is only logged, and the
                // returned task completes normally.
                D.I?.Error("Error in GetOrAddAsync", ex);
            }
        }

        /// <summary>
        /// 尝试异步操作UI组件（带参数）
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="action">操作</param>
        /// <param name="param">参数</param>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>异步任务</returns>
        public async UniTask TryAddForAsync<TParam>(TKey key, Action<TWidget, TParam> action, TParam param, CancellationToken cancellationToken)
        {
            try
            {
                // Same flow as the overload above, but param is passed to the action instead of
                // the key.
                cancellationToken.ThrowIfCancellationRequested();

                var item = await GetOrAddAsync(key);

                cancellationToken.ThrowIfCancellationRequested();

                action.Invoke(item, param);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                D.I?.Error("Error in GetOrAddAsync", ex);
            }
        }

        /// <summary>
        /// 尝试异步操作UI组件（带键和参数）
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="action">操作</param>
        /// <param name="param">参数</param>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>异步任务</returns>
        public async UniTask TryAddForAsync<TParam>(TKey key, Action<TKey, TWidget, TParam> action, TParam param, CancellationToken cancellationToken)
        {
            try
            {
                // Same flow again, with both the key and param passed to the action.
                cancellationToken.ThrowIfCancellationRequested();

                var item = await GetOrAddAsync(key);

                cancellationToken.ThrowIfCancellationRequested();

                action.Invoke(key, item, param);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                D.I?.Error("Error in GetOrAddAsync", ex);
            }
        }

        /// <summary>
        /// 移除UI组件
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>是否成功移除</returns>
        public bool Remove(TKey key)
        {
            // The holder is destroyed whether or not its widget has finished loading.
            if (Holders.Remove(key, out var holder))
            {
                holder.Destroy();
                return true;
            }
            return false;
        }

        #endregion

        #region IReadOnlyDictionary

        /// <summary>
        /// 索引器，获取指定键的UI组件
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>UI组件</returns>
        public TWidget this[TKey key] => Holders[key].Widget;

        /// <summary>
        /// 判断是否包含指定键
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>是否包含</returns>
        public bool ContainsKey(TKey key)
        {
            return Holders.ContainsKey(key);
        }
        /// <summary>
        /// 尝试获取指定键的UI组件
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">UI组件</param>
        /// <returns>是否成功获取</returns>
        public bool TryGetValue(TKey key, out TWidget value)
        {
            // Returns false both for an unknown key and for a key whose widget is still loading.
            value = Holders.GetValueOrDefault(key)?.Widget;
            return value != null;
        }

        /// <summary>
        /// 枚举所有UI组件
        /// </summary>
        /// <param name="action">操作</param>
        /// <param name="cancellationToken">取消令牌</param>
        public void ForEach(Action<TKey, TWidget> action, CancellationToken cancellationToken)
        {
            // A token that is already cancelled skips every entry; later cancellation only affects
            // the deferred ForAsync calls.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            foreach (var (key, holder) in Holders)
            {
                // Loaded widgets get the action right away, inside the loop. Loading ones get it
                // later from ForAsync, which is not awaited, so the action may run after ForEach
                // returns and in a different order from the dictionary's.
                if (holder.Widget != null)
                {
                    action.Invoke(key, holder.Widget);
                }
                else
                {
                    ForAsync(key, action, cancellationToken).Forget();
                }
            }
        }

        /// <summary>
        /// 异步操作指定键的UI组件
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="action">操作</param>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>异步任务</returns>
        public async UniTask ForAsync(TKey key, Action<TKey, TWidget> action, CancellationToken cancellationToken)
        {
            // Polls once per frame until one of three things happens. The widget exists and gets
            // the action; the key is removed and the action is skipped silently; or the token is
            // cancelled, which throws out of the loop. A widget that never loads keeps this
            // running until cancellation.
            while (true)
            {
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    if (!Holders.TryGetValue(key, out var holder))
                    {
                        break;
                    }
                    
                    if (holder.Widget != null)
                    {
                        action.Invoke(key, holder.Widget);
                        break;
                    }

                    await UniTask.NextFrame(cancellationToken);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    // Errors, including ones thrown by the action, are logged and end the wait;
                    // cancellation is rethrown.
                    D.I?.Error("Error in WaitAsync", ex);
                    break;
                }
            }
        }

        /// <summary>
        /// 等待所有UI组件创建完成
        /// </summary>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>异步任务</returns>
        public async UniTask WaitAllAsync(CancellationToken cancellationToken)
        {
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Every frame all holders are rechecked, so keys added while waiting are waited on
                // too; an empty dictionary completes at once.
                var uiLoaded = true;

                foreach (var kvp in Holders)
                {
                    if (kvp.Value.Widget == null)
                    {
                        uiLoaded = false;
                        break;
                    }
                }

                if (uiLoaded)
                {
                    break;
                }

                await UniTask.NextFrame(cancellationToken);
            }
        }

        #endregion

        #region IReadOnlyCollection

        /// <summary>
        /// 获取元素数量
        /// </summary>
        public int Count => Holders.Count;

        /// <summary>
        /// 获取所有键
        /// </summary>
        public IEnumerable<TKey> Keys => Holders.Keys;

        /// <summary>
        /// 获取所有UI组件
        /// </summary>
        public IEnumerable<TWidget> Values => Holders.Values.Select(holder => holder.Widget);

        /// <summary>
        /// 获取枚举器
        /// </summary>
        /// <returns>枚举器</returns>
        public IEnumerator<KeyValuePair<TKey, TWidget>> GetEnumerator() => Holders.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Widget).GetEnumerator();

        /// <summary>
        /// 非泛型枚举器
        /// </summary>
        /// <returns>枚举器</returns>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

        #region IUIWidgetCollection Base

        /// <summary>
        /// 隐藏所有UI组件
        /// </summary>
        public void Hide()
        {
            foreach (var kvp in Holders)
            {
                // Hiding is passed to each holder, loaded or not, and the entries stay in the
                // dictionary.
                kvp.Value.Hide();
            }
        }

        /// <summary>
        /// 销毁所有UI组件
        /// </summary>
        public void Destroy()
        {
            // Destroying the collection is the same as Clear, so it is left empty and still
            // usable.
            Clear();
        }

        #endregion

        #region UI操作方法

        /// <summary>
        /// 清空集合
        /// </summary>
        public void Clear()
        {
            // Each holder is destroyed, loaded or not, before the table is emptied.
            foreach (var kvp in Holders)
            {
                kvp.Value.Destroy();
            }

            Holders.Clear();
        }

        #endregion

        #region 静态方法

        /// <summary>
        /// 创建UI组件异步字典
        /// </summary>
        public static UIWidgetAsyncDictionary<TKey, TWidget> Create(int id = 0, string assetPath = null, Transform parent = null, int capacity = 0, IEqualityComparer<TKey> comparer = null)
        {
            // Without an explicit path, the prefab path comes from the UINodeDescribeAttribute on
            // TWidget, and a type lacking that attribute throws ArgumentException. For example,
            // Create() for a widget type marked with the attribute uses its Path.
            // Create(assetPath: p) uses p and never reads the attribute.
            if (string.IsNullOrEmpty(assetPath))
            {
                var attribute = typeof(TWidget).GetCustomAttribute<UINodeDescribeAttribute>();
                if (attribute == null)
                {
                    throw new ArgumentException($"{typeof(TWidget)} not found {nameof(UINodeDescribeAttribute)}");
                }
                assetPath = attribute.Path;
            }

            return new UIWidgetAsyncDictionary<TKey, TWidget>(id, assetPath, parent, capacity, comparer);
        }
        #endregion
    }
}
