/*
 * Binary-heap priority queue over T ordered by an IComparer, Comparer<T>.Default when none is
 * given. It is a max-heap unless isMinHeap is set, and equal items come out in no guaranteed
 * order. Push appends an element and sifts it up, doubling the array when it is full. Pop swaps
 * the root with the last element and sifts it down, and Remove finds an element by equality and
 * repairs the heap around that slot. Pop and Peek check emptiness only through D.I?.Assert.
 */
using System;
using System.Collections.Generic;
using GARBEZO;

namespace GameCommon
{
    /// <summary>
    /// 优先队列(小顶堆、大顶堆)(可自动扩展)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class PriorityQueue<T> where T : IComparable<T>
    {
        int mCapability;//堆大小
        T[] mHeap;//堆数据
        /// <summary>
        /// All ordering goes through this comparer rather than directly through T.CompareTo, so a
        /// custom comparer overrides the IComparable&lt;T&gt; constraint.
        /// </summary>
        IComparer<T> mComparer;//比较器
        bool mIsMinHeap;//是否是小顶堆

        /// <summary>
        /// 堆中元素数量
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Capacity must be positive, because doubling 0 with &lt;&lt; 1 stays 0, and Push would
        /// then index an empty array.
        /// </summary>
        public PriorityQueue(int capability, IComparer<T> comparer = null, bool isMinHeap = false)
        {
            D.I?.Assert(capability > 0);
            mCapability = capability;
            mHeap = new T[capability];
            mComparer = comparer ?? Comparer<T>.Default;
            Count = 0;
            mIsMinHeap = isMinHeap;
        }

        /// <summary>
        /// 堆是否为空
        /// </summary>
        /// <returns></returns>
        public bool Empty()
        {
            return Count == 0;
        }

        #region 移除元素

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < Count; i++)
            {
                mHeap[i] = default;
            }
            Count = 0;
        }

        #endregion

        #region 添加元素

        /// <summary>
        /// 重新分配空间
        /// </summary>
        /// <param name="newCapacity"></param>
        public void Resize(int newCapacity)
        {
            // Equal or smaller capacities are ignored, so the array only ever grows.
            if (newCapacity == mCapability)
            {
                return;
            }

            if (newCapacity < mCapability)
            {
                return;
            }
            Array.Resize(ref mHeap, newCapacity);
            mCapability = newCapacity;
        }

        /// <summary>
        /// 将元素添加至堆中
        /// </summary>
        /// <param name="ele"></param>
        public void Push(T ele)
        {
            if (Count >= mCapability)
            {
                // A left shift by one doubles the capacity, for example 4 to 8.
                Resize(mCapability << 1);
            }
            int index = Count++;
            mHeap[index] = ele;
            ShiftUp(index);
        }
        #endregion

        #region 获取元素

        /// <summary>
        /// 弹出堆顶元素
        /// </summary>
        public T Pop()
        {
            D.I?.Assert(Count > 0);
            // Count is decremented before the swap, so the old root ends up at index Count, just
            // outside the live range. If the assertion does not stop execution on an empty queue,
            // index -1 throws IndexOutOfRangeException.
            Swap(0, --Count);
            if (Count != 0)
            {
                ShiftDown(0);
            }
            // The popped element is read from its new slot past the end of the live range; that
            // slot is not cleared.
            return mHeap[Count];
        }

        public T Peek()
        {
            D.I?.Assert(Count > 0);
            return mHeap[0];
        }
        #endregion

        /// <summary>
        /// 移除某个元素
        /// </summary>
        /// <param name="ele"></param>
        public void Remove(T ele)
        {
            // A linear scan, so Remove costs O(n) before the O(log n) repair.
            for (int i = 0; i < Count; i++)
            {
                // Matches by element equality, not priority, and removes only the first match in
                // array order.
                if (EqualityComparer<T>.Default.Equals(mHeap[i], ele))
                {
                    // The last element moved into slot i may belong lower or higher. ShiftDown
                    // handles the first case and ShiftUp the second. When i equals Count, the
                    // removed element was the last one and nothing needs repair.
                    Swap(i, --Count);
                    if (Count != 0)
                    {
                        ShiftDown(i);
                        if (i < Count)
                        {
                            ShiftUp(i);
                        }
                    }
                    return;
                }
            }
        }

        #region 内部实现
        /// <summary>
        /// 判断是否是叶子节点
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private bool IsLeaf(int pos)
        {
            // With Count 5, indices 2, 3 and 4 are leaves, while node 1 still has children 3 and
            // 4.
            return pos >= (Count / 2) && pos < Count;
        }
        /// <summary>
        /// 获取左子树的下标
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private int LeftChild(int pos)
        {
            return (2 * pos) + 1;
        }
        /// <summary>
        /// 获取右子树的下标
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private int RightChild(int pos)
        {
            return (2 * pos) + 2;
        }
        /// <summary>
        /// 获取父树的下标
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private int Parent(int pos)
        {
            return (pos - 1) / 2;
        }
        /// <summary>
        /// 将某个节点上移
        /// </summary>
        /// <param name="pos"></param>
        private void ShiftUp(int pos)
        {
            if (mIsMinHeap)
            {
                // Sifting uses strict comparison, so an element equal to its parent stops there.
                while ((pos != 0) && (mComparer.Compare(mHeap[pos], mHeap[Parent(pos)]) < 0))
                {
                    Swap(pos, Parent(pos));
                    pos = Parent(pos);
                }
            }
            else
            {
                while ((pos != 0) && (mComparer.Compare(mHeap[pos], mHeap[Parent(pos)]) > 0))
                {
                    Swap(pos, Parent(pos));
                    pos = Parent(pos);
                }
            }
        }
        /// <summary>
        /// 将某个节点下移
        /// </summary>
        /// <param name="pos"></param>
        private void ShiftDown(int pos)
        {
            // For each non-leaf, finds the highest-priority slot among the node and its children.
            // In a min-heap maxPos ends up holding the smallest one, despite its name.
            while (!IsLeaf(pos))
            {
                int lPos = LeftChild(pos);
                int maxPos = pos;
                int rPos = RightChild(pos);

                if (mIsMinHeap)
                {
                    if ((lPos < Count) && mComparer.Compare(mHeap[lPos], mHeap[maxPos]) < 0)
                    {
                        maxPos = lPos;
                    }

                    if ((rPos < Count) && mComparer.Compare(mHeap[rPos], mHeap[maxPos]) < 0)
                    {
                        maxPos = rPos;
                    }
                }
                else
                {
                    if ((lPos < Count) && mComparer.Compare(mHeap[lPos], mHeap[maxPos]) > 0)
                    {
                        maxPos = lPos;
                    }

                    if ((rPos < Count) && mComparer.Compare(mHeap[rPos], mHeap[maxPos]) > 0)
                    {
                        maxPos = rPos;
                    }
                }

                if (maxPos == pos)
                {
                    break;
                }

                Swap(pos, maxPos);
                pos = maxPos;
            }
        }
        /// <summary>
        /// 交换两个索引的数据
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        private void Swap(int pos1, int pos2)
        {
            var temp = mHeap[pos1];
            mHeap[pos1] = mHeap[pos2];
            mHeap[pos2] = temp;
        }
        #endregion
    }
}
