/*
 * Binary-heap priority queue that breaks ties by arrival order: each pushed item is wrapped in a
 * Node carrying a running sequence number. The predicate chosen in the constructor ranks nodes
 * first by CompareTo, in min or max direction, and then by the lower sequence number. Push appends
 * a node and sifts it up, doubling the array when it is full. Pop moves the last node to the root
 * and sifts it down.
 */
using System;
using System.Runtime.CompilerServices;
using GARBEZO;

namespace GameCommon
{
    /// <summary>
    /// 带 FIFO 稳定性的泛型堆二叉优先队列。
    /// 小顶堆 / 大顶堆，通过构造函数参数切换。
    /// 优先级规则：
    ///   1. 先按 item.CompareTo (T 已实现的 IComparable<T>)
    ///   2. 优先级相同时先入队者优先。
    /// </summary>
    /// <typeparam name="T">队列元素类型，必须实现 IComparable<T></typeparam>
    public class OrderedPriorityQueue<T> where T : IComparable<T>
    {
        #region 私有字段

        /// <summary>
        /// Takes two heap indices and returns true when the node at the first index belongs above
        /// the node at the second. It is fixed once in the constructor.
        /// </summary>
        private readonly Func<int, int, bool> PriorityPredicate;//是否左边的优先级比右边高
        /// <summary>
        /// Mirrors mHeap.Length, because Resize updates both together and only ever grows.
        /// </summary>
        private int mCapacity;          // 当前堆数组容量
        /// <summary>
        /// Incremented on every push and reset only by Clear. In unchecked arithmetic it wraps to
        /// int.MinValue after int.MaxValue pushes, and from then on newer equal items would rank
        /// ahead of older ones.
        /// </summary>
        private int mOrderCounter;      // 入队序号计数器
        private Node[] mHeap;           // 堆数组

        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化优先队列
        /// </summary>
        public OrderedPriorityQueue(bool isMinHeap, int capacity = 4)
        {
            // A capacity of zero could never grow, because Push doubles it (0 * 2 = 0) and would
            // then write into an empty array.
            if (capacity <= 0)
                throw new ArgumentOutOfRangeException(nameof(capacity), "Capacity must be greater than zero.");

            PriorityPredicate = isMinHeap ? IsHigherPriority_Min : IsHigherPriority_Max;
            mCapacity = capacity;
            mHeap = new Node[capacity];
            Count = 0;
        }

        #endregion

        #region 公共属性

        /// <summary>
        /// 当前元素数量
        /// </summary>
        public int Count { get; private set; }

        #endregion

        #region 公共方法

        /// <summary>
        /// 队列是否为空
        /// </summary>
        /// <returns>空返回 true，否则 false</returns>
        public bool Empty() => Count == 0;

        /// <summary>
        /// 清空队列
        /// </summary>
        public void Clear()
        {
            // Only the first Count slots can be non-default, since Pop clears each slot it
            // vacates. Resetting the counter restarts the arrival numbering at 0.
            Array.Clear(mHeap, 0, Count);   // 顺便释放引用类型占用的内存
            Count = 0;
            mOrderCounter = 0;
        }

        /// <summary>
        /// 入队一个元素
        /// </summary>
        /// <param name="item">要入队的元素</param>
        public void Push(T item)
        {
            // Capacity doubles when full; with the default 4, the fifth Push grows the array to 8.
            if (Count >= mCapacity)
                Resize(mCapacity * 2);

            // Post-increment stamps the first item with order 0, the next with 1, and so on.
            var node = new Node(item, mOrderCounter++);
            int pos = Count++;
            mHeap[pos] = node;

            ShiftUp(pos);
        }

        /// <summary>
        /// 弹出并返回优先级最高的元素。若队列为空则抛出异常。
        /// </summary>
        /// <returns>优先级最高的元素</returns>
        public T Pop()
        {
            if (Count == 0)
                throw new InvalidOperationException("The priority queue is empty.");

            // The root is saved before the last node overwrites slot 0. With a single item, slot 0
            // is copied onto itself, cleared, and no sift runs.
            Node root = mHeap[0];
            Count--;
            mHeap[0] = mHeap[Count];
            // Clearing the vacated slot stops the array from holding a reference to an item that
            // has left the queue.
            mHeap[Count] = default;   // 清理已移走的位置（可选）

            if (Count > 0)
                ShiftDown(0);

            return root.Item;
        }

        /// <summary>
        /// 尝试弹出优先级最高的元素
        /// </summary>
        /// <param name="item">弹出的元素（若失败则为默认值）</param>
        /// <returns>成功弹出返回 true，队列为空返回 false</returns>
        public bool TryPop(out T item)
        {
            if (Count == 0)
            {
                item = default;
                return false;
            }

            // Runs only after the empty check, so Pop cannot throw here.
            item = Pop();
            return true;
        }

        /// <summary>
        /// 查看优先级最高的元素（不移除）。若为空则抛出异常。
        /// </summary>
        /// <returns>优先级最高的元素</returns>
        public T Peek()
        {
            if (Count == 0)
                throw new InvalidOperationException("The priority queue is empty.");

            return mHeap[0].Item;
        }

        /// <summary>
        /// 尝试查看优先级最高的元素（不移除）
        /// </summary>
        /// <param name="item">查看到的元素（若失败则为默认值）</param>
        /// <returns>成功查看返回 true，队列为空返回 false</returns>
        public bool TryPeek(out T item)
        {
            if (Count == 0)
            {
                item = default;
                return false;
            }

            item = mHeap[0].Item;
            return true;
        }

        #endregion

        #region 内部实现

        /// <summary>
        /// 扩容
        /// </summary>
        /// <param name="capacity"></param>
        private void Resize(int capacity)
        {
            // Requests that do not grow the array are ignored.
            if (capacity <= mCapacity)
                return;

            Array.Resize(ref mHeap, capacity);
            mCapacity = capacity;
        }

        /// <summary>
        /// 向上调整
        /// </summary>
        /// <param name="pos">需要调整的节点索引</param>
        private void ShiftUp(int pos)
        {
            while (pos > 0)
            {
                int parent = Parent(pos);
                // An equal item pushed later does not outrank its parent, so it stops below the
                // earlier item and arrival order holds.
                if (!PriorityPredicate(pos, parent))
                {
                    break;
                }
                Swap(pos, parent);
                pos = parent;
            }
        }

        /// <summary>
        /// 向下调整
        /// </summary>
        /// <param name="pos">需要调整的节点索引</param>
        private void ShiftDown(int pos)
        {
            while (true)
            {
                int left = LeftChild(pos);
                if (left >= Count)
                    break;

                int right = RightChild(pos);
                int maxPriorityPos = left;
                // Of the two children, the one with higher priority is chosen; a tie between them
                // goes to the earlier arrival.
                if (right < Count && PriorityPredicate(right, left))
                {
                    maxPriorityPos = right;
                }

                if (!PriorityPredicate(maxPriorityPos, pos))
                {
                    break; // 已经满足堆性质
                }

                Swap(pos, maxPriorityPos);
                pos = maxPriorityPos;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int LeftChild(int pos) => 2 * pos + 1;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int RightChild(int pos) => 2 * pos + 2;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int Parent(int pos) => (pos - 1) / 2;

        bool IsHigherPriority_Min(int posA, int posB)
        {
            ref Node nodeA = ref mHeap[posA];
            ref Node nodeB = ref mHeap[posB];
            int cmp = nodeA.Item.CompareTo(nodeB.Item);
            // Min example: two items equal to 5 with orders 0 and 1 give cmp 0, and 0 < 1, so the
            // one pushed first wins.
            return cmp < 0 || (cmp == 0 && nodeA.Order < nodeB.Order);
        }
        bool IsHigherPriority_Max(int posA, int posB)
        {
            ref Node nodeA = ref mHeap[posA];
            ref Node nodeB = ref mHeap[posB];
            int cmp = nodeA.Item.CompareTo(nodeB.Item);
            // The tie rule is the same as in the min case, so equal items leave in arrival order
            // in both heap directions.
            return cmp > 0 || (cmp == 0 && nodeA.Order < nodeB.Order);
        }
        /// <summary>
        /// 交换数据
        /// </summary>
        /// <param name="posA"></param>
        /// <param name="posB"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void Swap(int posA, int posB)
        {
            // Both nodes are copied before either slot is written, so the ref aliases never read a
            // value that has already been overwritten.
            ref Node preNode = ref mHeap[posA];
            ref Node nextNode = ref mHeap[posB];
            Node temp = mHeap[posB];
            Node preTmp = mHeap[posA];
            preNode = temp;
            nextNode = preTmp;
        }

        /// <summary>
        /// Readonly struct stored inline in the array, pairing each item with its arrival number.
        /// </summary>
        private readonly struct Node
        {
            public readonly T Item;
            public readonly int Order;

            public Node(T item, int order)
            {
                Item = item;
                Order = order;
            }
        }

        #endregion
    }
}
