/*
 * Keeps an ordered list of widgets of type T that are loaded asynchronously from one asset path
 * under one parent transform. Each entry is a load holder that is appended to Holders before its
 * load finishes. Indexes, Count and ordering therefore cover widgets still loading, whose Widget
 * is null until then. Removal destroys a holder, while Hide keeps it. ForEach runs loaded widgets
 * at once and defers the rest, and WaitAllAsync polls once per frame until no holder has a null
 * Widget.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class UIWidgetAsyncList<T> : IUIWidgetList<T>
        where T : UIWidget, new()
    {
        public int ID { get; }
        public string AssetPath { get; set; }
        public Transform Parent { get; set; }
        /// <summary>
        /// Priority handed to each holder's Create call; changing it affects only widgets added
        /// afterwards.
        /// </summary>
        public int CreatePriority { get; set; }
        
        /// <summary>
        /// One holder per entry, in list order; index i here is index i of the indexer and the
        /// enumerator.
        /// </summary>
        private readonly List<UIWidgetAsyncLoadHolder<T>> Holders;

        public UIWidgetAsyncList(int id, string assetPath, Transform parent, int capacity = 0)
        {
            ID = id;
            AssetPath = assetPath;
            Parent = parent;
            // capacity only presizes the list, and 0 leaves the default.
            Holders = new List<UIWidgetAsyncLoadHolder<T>>(capacity);
        }

        public async UniTask<T> AddAsync()
        {
            // The holder is added before the load is awaited, so Count grows at once. Each widget
            // keeps the index it was added at even if an earlier one finishes loading later.
            var holder = new UIWidgetAsyncLoadHolder<T>(AssetPath, Parent);
            Holders.Add(holder);
            return await holder.Create(CreatePriority);
        }

        /// <summary>
        /// Cancellation is checked before the load starts and after it ends. An
        /// OperationCanceledException reaches the caller, while any other exception, including one
        /// thrown by action, is logged and swallowed.
        /// </summary>
        public async UniTask AddForAsync(Action<T> action, CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                var widget = await AddAsync();
                
                // Cancelling during the load skips action, but the holder already added by
                // AddAsync stays in the list.
                cancellationToken.ThrowIfCancellationRequested();

                action(widget);
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                D.I?.Error("Error in AddForAsync", e, true);
            }
        }

        /// <summary>
        /// Works like the one-argument overload, with param passed as action's second argument.
        /// </summary>
        public async UniTask AddForAsync<TParam>(
            Action<T, TParam> action,
            TParam param,
            CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                var widget = await AddAsync();
                
                cancellationToken.ThrowIfCancellationRequested();

                action(widget, param);
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                D.I?.Error("Error in AddForAsync", e, true);
            }
        }

        public bool Remove(UIWidget widget)
        {
            // IndexOf finds the first holder whose Widget equals the argument by ==; on -1 nothing
            // changes and false is returned.
            var index = IndexOf(widget);

            if (index >= 0)
            {
                var holder = Holders[index];
                Holders.RemoveAt(index);
                holder.Destroy();
                return true;
            }

            return false;
        }

        public void RemoveAt(int index)
        {
            // An out-of-range index is ignored rather than throwing.
            if (index >= 0 && index < Holders.Count)
            {
                var holder = Holders[index];
                Holders.RemoveAt(index);
                holder.Destroy();
            }
        }

        public void RemoveAll(Predicate<T> predicate)
        {
            // Walks backward so RemoveAt only shifts entries already visited. For [A,B,C] with B
            // and C matching, i=2 removes C, i=1 removes B, and i=0 keeps A.
            for (int i = Holders.Count - 1; i >= 0; --i)
            {
                var holder = Holders[i];

                // The predicate receives holder.Widget as it is, which is null for a holder still
                // loading.
                if (predicate(holder.Widget))
                {
                    Holders.RemoveAt(i);
                    holder.Destroy();
                }
            }
        }

        public int IndexOf(UIWidget widget)
        {
            for (int i = 0; i < Holders.Count; ++i)
            {
                if (Holders[i].Widget == widget)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Loaded widgets get action synchronously in list order. Each holder still loading gets a
        /// fire-and-forget ForAsync, so those calls happen later in load-completion order. A token
        /// that is already cancelled skips everything.
        /// </summary>
        public void ForEach<TParam>(Action<T, TParam> action, TParam param, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            
            foreach (var holder in Holders)
            {
                if (holder.Widget != null)
                {
                    action(holder.Widget, param);
                }
                else
                {
                    ForAsync(holder, action, param, cancellationToken).Forget();
                }
            }
        }

        /// <summary>
        /// Awaits one holder's load, then calls action only if the holder is still in Holders,
        /// which skips holders removed or cleared while waiting. Nothing is returned to anyone, so
        /// failures other than cancellation are only logged.
        /// </summary>
        private async UniTaskVoid ForAsync<TParam>(
            UIWidgetAsyncLoadHolder<T> holder,
            Action<T, TParam> action,
            TParam param,
            CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                var widget = await holder.WaitAsync();

                cancellationToken.ThrowIfCancellationRequested();

                if (Holders.Contains(holder))
                {
                    action(widget, param);
                }
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                D.I?.Error("Error in ForAsync", e, true);
            }
        }


        /// <summary>
        /// Every holder is rechecked each frame, so holders added while waiting are waited for too,
        /// and an empty list returns at once. Cancellation surfaces as an
        /// OperationCanceledException.
        /// </summary>
        public async UniTask WaitAllAsync(CancellationToken cancellationToken)
        {
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var isAllLoaded = true;

                foreach (var holder in Holders)
                {
                    if (holder.Widget == null)
                    {
                        isAllLoaded = false;
                        break;
                    }
                }

                if (isAllLoaded)
                {
                    break;
                }

                await UniTask.NextFrame(cancellationToken, false);
            }
        }


        /// <summary>
        /// The index is not range-checked here, so List throws ArgumentOutOfRangeException; the
        /// result is null while that holder is still loading.
        /// </summary>
        public T this[int index] => Holders[index].Widget;
        public int Count => Holders.Count;

        /// <summary>
        /// Exists, Find and TrueForAll pass every Widget, including null ones for loading holders,
        /// to the predicate.
        /// </summary>
        public bool Exists(Predicate<T> predicate)
        {
            foreach (var holder in Holders)
            {
                if (predicate(holder.Widget))
                {
                    return true;
                }
            }

            return false;
        }

        public T Find(Predicate<T> predicate)
        {
            foreach (var holder in Holders)
            {
                if (predicate(holder.Widget))
                {
                    return holder.Widget;
                }
            }

            // Returns null when nothing matches, since T is a class.
            return default;
        }

        public void Reverse()
        {
            Holders.Reverse();
        }

        public bool TrueForAll(Predicate<T> predicate)
        {
            foreach (var holder in Holders)
            {
                if (!predicate(holder.Widget))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Invalid indexes make this a no-op.
        /// </summary>
        public void Swap(int index1, int index2)
        {
            if (index1 >= 0 && index1 < Holders.Count && index2 >= 0 && index2 < Holders.Count)
            {
                (Holders[index1], Holders[index2]) = (Holders[index2], Holders[index1]);
            }
        }

        /// <summary>
        /// Moves one entry and shifts the ones in between: [A,B,C,D] from 1 to 3 gives [A,C,D,B],
        /// and from 3 to 1 gives [A,D,B,C]. Equal or out-of-range indexes do nothing.
        /// </summary>
        public void MoveTo(int fromIndex, int toIndex)
        {
            if (fromIndex == toIndex || fromIndex < 0 || fromIndex >= Holders.Count || toIndex < 0 ||
                toIndex >= Holders.Count)
            {
                return;
            }

            var holder = Holders[fromIndex];

            if (fromIndex < toIndex)
            {
                for (int i = fromIndex; i < toIndex; ++i)
                {
                    Holders[i] = Holders[i + 1];
                }

                Holders[toIndex] = holder;
            }
            else
            {
                for (int i = fromIndex; i > toIndex; --i)
                {
                    Holders[i] = Holders[i - 1];
                }

                Holders[toIndex] = holder;
            }
        }

        /// <summary>
        /// Yields each holder's Widget, null for ones still loading. Changing Holders during
        /// enumeration makes List throw.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (var holder in Holders)
            {
                yield return holder.Widget;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Hides without removing, so Count and indexes stay the same.
        /// </summary>
        public void Hide()
        {
            foreach (var holder in Holders)
            {
                holder.Hide();
            }
        }

        /// <summary>
        /// Every holder is destroyed before the list is emptied; Destroy performs the same
        /// operation.
        /// </summary>
        public void Clear()
        {
            foreach (var holder in Holders)
            {
                holder.Destroy();
            }

            Holders.Clear();
        }

        public void Destroy()
        {
            Clear();
        }
    }
}
