/*
 * Groups movable colliders that overlap after each collision pass into connected crowds, then
 * decides for each crowd which members are banned from moving and which are released. Init
 * subscribes to a CollisionUpdater's add, remove and after-detect events. OnDetectAfter builds
 * crowds with a union-find over the intersection results. PickBanColliders splits each crowd into
 * moving and static members, StatBlock records mutual blocking by list index, and BanBlocks with
 * CanEscape fills the shared BanColliders and UnbanColliders sets. Ban and unban calls are applied
 * once at the end of the pass, and only where IsBannedMove actually changes.
 */
using GameCommon;
using GameCommon.Pool;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Render.Collision
{
    /// <summary>
    /// 可移动物体碰撞管理器
    /// 负责检测可移动物体之间的碰撞并处理堆积情况
    /// </summary>
    public class MovableCollisionUpdater
    {
        /// <summary>
        /// Source of the events and the intersection queries; it is null before Init and after
        /// DeInit.
        /// </summary>
        private CollisionUpdater mCollisionUpdater;

        /// <summary>
        /// 初始化碰撞更新器，绑定事件
        /// </summary>
        /// <param name="collisionUpdater">碰撞更新器实例</param>
        public void Init(CollisionUpdater collisionUpdater)
        {
            // Subscribing OnDetectAfter makes crowd processing run after each detection pass of
            // this updater; each Init call adds another subscription.
            mCollisionUpdater = collisionUpdater;
            mCollisionUpdater.OnColliderAdd += OnColliderAdd;
            mCollisionUpdater.OnColliderRemove += OnColliderRemove;
            mCollisionUpdater.OnDetectAfter += OnDetectAfter;
        }

        /// <summary>
        /// 反初始化，清理事件绑定和数据
        /// </summary>
        public void DeInit()
        {
            if (mCollisionUpdater != null)
            {
                mCollisionUpdater.OnColliderAdd -= OnColliderAdd;
                mCollisionUpdater.OnColliderRemove -= OnColliderRemove;
                mCollisionUpdater.OnDetectAfter -= OnDetectAfter;
                mCollisionUpdater = null;
            }

            // The pooled collections are emptied as well, so a later Init starts with no
            // registered colliders and no ban state.
            MovableColliders.Clear();
            BanColliders.Clear();
            UnbanColliders.Clear();
            AllInCrowdsTemp.Clear();
            UnionFindParent.Clear();
            RootToCrowd.Clear();
            SortIndexMap.Clear();
            IntListPool.Clear();
            MovableColliderPool.Clear();
        }

        /// <summary>
        /// 碰撞体添加回调
        /// </summary>
        /// <param name="collider">被添加的碰撞体</param>
        private void OnColliderAdd(ICollider collider)
        {
            if (collider is IMovableCollider movableCollider)
            {
                // The order in which colliders are added here becomes the priority order that
                // CompareByIndex sorts by.
                MovableColliders.Add(movableCollider);
            }
        }

        /// <summary>
        /// 碰撞体移除回调
        /// </summary>
        /// <param name="collider">被移除的碰撞体</param>
        private void OnColliderRemove(ICollider collider)
        {
            if (collider is IMovableCollider movableCollider)
            {
                MovableColliders.Remove(movableCollider);

                // 如果该碰撞体被禁止移动，解除禁止状态
                if (BanColliders.Remove(movableCollider))
                {
                    // A removed collider is no longer iterated by OnDetectAfter, so it is released
                    // at once instead of through UnbanColliders.
                    movableCollider.IsBannedMove = false;
                    movableCollider.UnbanMove();
                }
            }
        }

        /// <summary>
        /// Registered movable colliders in add order; a collider's index here is its sort priority
        /// inside a crowd.
        /// </summary>
        private readonly List<IMovableCollider> MovableColliders = new List<IMovableCollider>();

        // 待解除禁止的碰撞体（在本轮禁止处理之后统一执行）
        private readonly HashSet<IMovableCollider> UnbanColliders = new HashSet<IMovableCollider>();

        // 被禁止移动的碰撞体
        private readonly HashSet<IMovableCollider> BanColliders = new HashSet<IMovableCollider>();
        // 临时集合，防止频繁创建对象
        private readonly HashSet<IMovableCollider> AllInCrowdsTemp = new HashSet<IMovableCollider>();
        /// <summary>
        /// Holds the union-find parent of each crowd candidate; a collider that maps to itself is a
        /// root. It is rebuilt on every pass.
        /// </summary>
        private readonly Dictionary<IMovableCollider, IMovableCollider> UnionFindParent = new Dictionary<IMovableCollider, IMovableCollider>();
        /// <summary>
        /// Maps each root to the pooled set of its crowd members; the sets go back to the pool at
        /// the end of OnDetectAfter.
        /// </summary>
        private readonly Dictionary<IMovableCollider, HashSet<IMovableCollider>> RootToCrowd = new Dictionary<IMovableCollider, HashSet<IMovableCollider>>();

        // 按 MovableColliders 注册顺序的序号映射（O(1) 查询）
        private readonly Dictionary<IMovableCollider, int> SortIndexMap = new Dictionary<IMovableCollider, int>();

        // 对象池，减少GC压力
        private readonly ObjectPool<List<int>> IntListPool = new ObjectPool<List<int>>(null, l => { l.Clear(); return true; });
        /// <summary>
        /// Supplies the per-root crowd sets; the delegate passed in clears a set and returns true.
        /// </summary>
        private readonly ObjectPool<HashSet<IMovableCollider>> MovableColliderPool = new ObjectPool<HashSet<IMovableCollider>>(null, h => { h.Clear(); return true; });

        // ==================== Rect 结构常量 ====================

        // IsBlocked 局部常量（屏蔽器朝前方向的矩形拦截区）
        private const float IS_BLOCKED_RECT_WIDTH_MULT = 1.2f;  // 矩形宽度 = r * WIDTH_MULT
        /// <summary>
        /// For radius 1 the rectangle is 1.2 wide and 1.4 long.
        /// </summary>
        private const float IS_BLOCKED_RECT_LENGTH_MULT = 1.4f;  // 矩形长度（沿 forward）= r * LENGTH_MULT

        // 脱困候选点搜索步长倍数（候选点距碰撞体中心的距离系数）
        private const float ESCAPE_STEP_MULT = 1.5f;

        // 矩形顶点临时数据（避免 hot path 每帧 new）
        private static readonly Vector3[] RectCorners = new Vector3[4];
        // 脱困候选方向临时数据（forward / -forward / right / -right）
        private static readonly Vector3[] EscapeDirs = new Vector3[4];

        /// <summary>
        /// 碰撞检测后处理核心逻辑
        /// 1. 收集所有相互碰撞的可移动碰撞体，按连通关系分成若干堆积
        /// 2. 逐个堆积筛选需要禁止移动的碰撞体
        /// 3. 统一设置禁止 / 解除禁止状态
        /// </summary>
        private void OnDetectAfter()
        {
            // These collections persist across passes, so they are emptied before the new crowds
            // are built.
            AllInCrowdsTemp.Clear();   // 所有在堆积中的碰撞体
            UnionFindParent.Clear();   // 并查集父节点
            RootToCrowd.Clear();       // 根节点到堆积的映射

            // 第一步：收集所有参与碰撞的碰撞体 + 取消无碰撞的禁止状态
            foreach (var mc in MovableColliders)
            {
                // The list may contain non-movable colliders; mc still becomes a candidate when it
                // touches only those, which gives a one-member crowd.
                var intersectColliders = mCollisionUpdater.GetIntersectColliders(mc);
                if (intersectColliders != null && intersectColliders.Count > 0)
                {
                    // 碰撞体自身 + 所有碰撞的可移动物体 都加入堆积候选
                    AllInCrowdsTemp.Add(mc);
                    foreach (var col in intersectColliders)
                    {
                        if (col is IMovableCollider mCol) AllInCrowdsTemp.Add(mCol);
                    }
                }
                else
                {
                    // 没有碰撞的物体，稍后统一取消禁止（不直接调用）
                    if (BanColliders.Remove(mc))
                    {
                        // Taking it out of BanColliders keeps the apply loop below from banning it
                        // again; its UnbanMove runs only after the bans.
                        UnbanColliders.Add(mc);
                    }
                }
            }

            // 初始化并查集
            foreach (var c in AllInCrowdsTemp)
            {
                // Every candidate starts as its own one-member set.
                UnionFindParent[c] = c;
            }

            // 合并相互碰撞的物体到同一个连通集合
            foreach (var mc in MovableColliders)
            {
                // Queried a second time; both ends of each pair were entered into UnionFindParent
                // from the first loop's results.
                var intersect = mCollisionUpdater.GetIntersectColliders(mc);
                if (intersect == null || intersect.Count <= 0)
                    continue;

                foreach (var col in intersect)
                {
                    if (col is IMovableCollider otherMc)
                    {
                        Union(mc, otherMc);
                    }
                }
            }

            // 按连通集合分组
            foreach (var c in AllInCrowdsTemp)
            {
                // Colliders with the same root share one pooled set; for example, A touching B and
                // B touching C puts A, B and C together even though A and C don't touch.
                var root = Find(c);
                if (!RootToCrowd.TryGetValue(root, out var crowd))
                {
                    crowd = MovableColliderPool.Get();
                    RootToCrowd[root] = crowd;
                }

                crowd.Add(c);
            }

            // 逐个连通集合筛选需要禁止移动的碰撞体
            foreach (var crowd in RootToCrowd.Values)
            {
                // Each call rewrites BanColliders and UnbanColliders for that crowd's members.
                PickBanColliders(crowd);
            }

            // A unit still banned that is not released this tick stays in the ban set.
            foreach (var c in AllInCrowdsTemp)
            {
                // BanBlocks removes every collider it examines from BanColliders, so this puts
                // back any member that is still flagged as banned and was not chosen for release.
                if (c.IsBannedMove && !UnbanColliders.Contains(c))
                {
                    BanColliders.Add(c);
                }
            }

            // 批量设置禁止 / 解除禁止状态（仅在状态变化时调用，避免无谓刷新）
            foreach (var bc in BanColliders)
            {
                // Colliders that are already banned are skipped, so BanMove runs only on a change.
                if (!bc.IsBannedMove)
                {
                    bc.IsBannedMove = true;
                    bc.BanMove();
                }
            }

            // 执行本轮收集的解除禁止
            foreach (var uc in UnbanColliders)
            {
                // Unbans are applied after bans, so a collider placed in both sets during one pass
                // ends up unbanned.
                if (uc.IsBannedMove)
                {
                    uc.IsBannedMove = false;
                    uc.UnbanMove();
                }
            }
            // Emptied here because entries are collected only during a pass.
            UnbanColliders.Clear();

            // 归还临时集合到对象池
            foreach (var crowd in RootToCrowd.Values)
            {
                // The sets go back to the pool; RootToCrowd keeps stale references until the next
                // pass clears it.
                MovableColliderPool.Release(crowd);
            }
        }

        // 并查集 查找根节点（路径压缩）
        private IMovableCollider Find(IMovableCollider c)
        {
            // Follows parent links until it reaches a collider that is its own parent.
            var root = c;
            while (UnionFindParent[root] != root)
            {
                root = UnionFindParent[root];
            }

            // 路径压缩：将c到root路径上的所有节点直接挂到root下，后续查找更快
            var walk = c;
            // The second walk points each node on the path straight at root; for example, the
            // chain C→B→A becomes C→A and B→A.
            while (UnionFindParent[walk] != root)
            {
                var next = UnionFindParent[walk];
                UnionFindParent[walk] = root;
                walk = next;
            }

            return root;
        }

        // 并查集 合并两个连通集合
        private void Union(IMovableCollider a, IMovableCollider b)
        {
            // Both ends are resolved to their roots first, so only root entries are relinked.
            var rootA = Find(a);
            var rootB = Find(b);
            // rootA is hung under rootB with no rank or size check.
            if (rootA != rootB)
            {
                // 直接挂到另一个根节点，简单高效
                UnionFindParent[rootA] = rootB;
            }
        }

        /// <summary>
        /// 筛选需要禁止移动的碰撞体核心逻辑
        /// 规则：
        /// 1. 堆积中有移动中的碰撞体时，只在移动中的碰撞体间筛选，静止碰撞体全部禁止
        /// 2. 否则在静止碰撞体间筛选
        /// 3. 参与筛选的碰撞体按 MovableColliders 注册顺序排序
        /// </summary>
        private void PickBanColliders(HashSet<IMovableCollider> colliders)
        {
            // Both lists come from a pool and are returned when the method exits, through the
            // using declarations.
            using var pooledObject1 = ListPool<IMovableCollider>.Get(out var movingColliders);
            using var pooledObject2 = ListPool<IMovableCollider>.Get(out var staticColliders);

            foreach (var mc in colliders)
            {
                // 优先移动物体，静止物体优先解禁
                if (mc.IsMoving)
                {
                    // The moving/static split decides which group is filtered and which is banned
                    // outright.
                    movingColliders.Add(mc);
                }
                else
                {
                    staticColliders.Add(mc);
                }
            }
            
            // 按 MovableColliders 注册顺序排序
            // 使用预计算的序号映射，O(N) 建表 + O(N log N) 排序，
            // 避免冒泡 + IndexOf（O(N²log N)）
            SortIndexMap.Clear();
            // Rebuilt on every call, that is once per crowd; CompareByIndex reads it during the
            // sorts below.
            for (int i = 0; i < MovableColliders.Count; i++)
            {
                SortIndexMap[MovableColliders[i]] = i;
            }

            // Keys and stored values are indices into whichever sorted list is passed to
            // StatBlock, not collider references.
            using var pooledDictionary = DictionaryPool<int, List<int>>.Get(out var counts);

            var moveColliderBlockCounts = counts;
            // Example: a crowd with two moving and three static colliders filters only the two
            // moving ones, and all three static ones are banned afterwards.
            if (movingColliders.Count == 0)
            {
                staticColliders.Sort(CompareByIndex);
                StatBlock(staticColliders, moveColliderBlockCounts);
                BanBlocks(staticColliders, moveColliderBlockCounts, colliders);
            }
            else
            {
                movingColliders.Sort(CompareByIndex);
                StatBlock(movingColliders, moveColliderBlockCounts);
                BanBlocks(movingColliders, moveColliderBlockCounts, colliders);
                // Added after BanBlocks, so static members stay banned whatever happens to the
                // moving members.
                BanColliders.UnionWith(staticColliders);
            }
            
            // 归还临时List到池
            foreach (var kvp in moveColliderBlockCounts)
            {
                // Every list in the dictionary came from IntListPool in StatBlock.
                IntListPool.Release(kvp.Value);
            }
        }

        // 按 MovableColliders 注册顺序比较两个碰撞体
        // 直接访问预计算的 SortIndexMap（若哪个不在其中则视为最大序号，靠后排序）
        private int CompareByIndex(IMovableCollider mc1, IMovableCollider mc2)
        {
            // Colliders missing from the map, such as a movable collider never passed to
            // OnColliderAdd, get int.MaxValue and sort last.
            var v1 = SortIndexMap.GetValueOrDefault(mc1, int.MaxValue);
            var v2 = SortIndexMap.GetValueOrDefault(mc2, int.MaxValue);
            return v1.CompareTo(v2);
        }

        // 统计屏蔽映射：记录每个碰撞体被哪些碰撞体双向屏蔽
        private void StatBlock(List<IMovableCollider> colliders, Dictionary<int, List<int>> counts)
        {
            var count = colliders.Count;
            // Each unordered pair is compared once; with fewer than two colliders no pair is
            // tested and counts stays empty.
            for (int i = 0, size = count - 1; i < size; i++)
            {
                var c1 = colliders[i];
                for (int j = i + 1; j < count; j++)
                {
                    // Example: if 0 and 1 block each other and 1 and 2 block each other, counts
                    // becomes {0:[1], 1:[0,2], 2:[1]}.
                    var c2 = colliders[j];
                    // 双向屏蔽检查：两个碰撞体互相挡住去路，才是真正的堆积
                    if (IsBlocked(c1, c2) && IsBlocked(c2, c1))
                    {
                        // 记录 i 被 j 屏蔽
                        if (!counts.TryGetValue(i, out var list1))
                        {
                            // Lists are created only for indices with at least one mutual block,
                            // so a missing key means the collider is unblocked.
                            list1 = IntListPool.Get();
                            counts[i] = list1;
                        }

                        list1.Add(j);

                        // 记录 j 被 i 屏蔽
                        if (!counts.TryGetValue(j, out var list2))
                        {
                            list2 = IntListPool.Get();
                            counts[j] = list2;
                        }

                        list2.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// 判断mc1是否屏蔽了mc2（即mc2会被mc1挡住去路）
        /// 矩形区域检测：以mc1为起点，沿其朝向的矩形区域，包含mc2半径检测
        /// </summary>
        /// <param name="mc1">判断屏蔽方</param>
        /// <param name="mc2">判断被屏蔽方</param>
        private static bool IsBlocked(IMovableCollider mc1, IMovableCollider mc2)
        {
            // The rectangle scales with the blocker's radius; mc2's radius enters only through the
            // circle test.
            float width = mc1.Radius * IS_BLOCKED_RECT_WIDTH_MULT;
            float length = mc1.Radius * IS_BLOCKED_RECT_LENGTH_MULT;
            float halfWidth = width * 0.5f;

            var right = mc1.Right;
            var forward = mc1.Forward;
            var pos = mc1.Position;

            // 顺序：右后 -> 右前 -> 左前 -> 左后
            RectCorners[0] = pos + right * halfWidth;
            // The back edge passes through mc1's centre and the box reaches only forward; radius 1
            // at the origin facing +z, with right +x, gives (0.6,0,0), (0.6,0,1.4), (-0.6,0,1.4),
            // (-0.6,0,0).
            RectCorners[1] = RectCorners[0] + forward * length;
            RectCorners[2] = RectCorners[1] - right * width;
            RectCorners[3] = RectCorners[0] - right * width;

            // RectCorners is a shared static buffer that every call overwrites.
            return PolygonUtility.IsCircleOverlapPolygon(mc2.Position, mc2.Radius, RectCorners, out _);
        }

        /// <summary>
        /// 选取禁止移动对象
        /// 未被屏蔽的碰撞体：可疏散则解除禁止
        /// 仅被 1 个碰撞体屏蔽的：禁止该挡路者，自身可疏散则解除禁止
        /// 兜底（没有任何碰撞体被解除禁止）：从被屏蔽者中挑出可疏散且距终点最近的一个解除禁止
        /// </summary>
        private void BanBlocks(List<IMovableCollider> colliders, Dictionary<int, List<int>> blocks, HashSet<IMovableCollider> crowd)
        {
            // Counts the colliders queued for release in this crowd; zero triggers the fallback
            // below.
            int ucCount = 0;

            using var internalKey = ListPool<int>.Get(out var keys);
          
            
            // i is the same index that StatBlock used as the key in blocks.
            for (int i = 0; i < colliders.Count; i++)
            {
                var col = colliders[i];
                if (blocks.ContainsKey(i))
                {
                    keys.Add(i);
                    // Removing the collider in both branches lets its ban be decided afresh;
                    // OnDetectAfter restores the ban if it is still flagged and not released.
                    BanColliders.Remove(col);
                }
                else
                {
                    BanColliders.Remove(col);
                    // A unit that nobody blocks is released only if a free step exists; otherwise
                    // it keeps its current ban state.
                    if (CanEscape(col, crowd))
                    {
                        UnbanColliders.Add(col);
                        ucCount++;
                    }
                }
            }

            // With no mutual blocking in this list, only the release of unblocked colliders above
            // applies.
            if (keys.Count == 0)
            {
                return;
            }

            // ci ends up as the first key with the fewest blockers, since ties don't replace it;
            // it is non-negative whenever keys is not empty.
            int ci = -1;
            int cm = int.MaxValue;
        
            // 遍历寻找「被屏蔽数最少」的碰撞体
            foreach (var key in keys)
            {
                var col = colliders[key];
                var list = blocks[key];

                // 仅被一个碰撞体屏蔽时，禁止该挡路者移动
                if (list.Count == 1 && !BanColliders.Contains(col))
                {
                    // Colliders already banned earlier in this loop as someone's blocker are
                    // skipped. With blocks {0:[1],1:[0,2],2:[1]}, keys 0 and 2 both ban collider
                    // 1, and each is released if it can escape; key 1 has two blockers and gets no
                    // action here.
                    var valueIndex = list[0];
                    var value = colliders[valueIndex];

                    BanColliders.Add(value);

                    // The blocked collider is released only when it has a free step.
                    if (CanEscape(col, crowd))
                    {
                        UnbanColliders.Add(col);
                        ucCount++;
                    }
                }

                if (list.Count < cm)
                {
                    cm = list.Count;
                    ci = key;
                }
            }

            // 兜底：如果没有 Unban 的碰撞体（全部被禁止）
            if (ucCount == 0 && ci >= 0)
            {
                // 从被屏蔽者中挑出可疏散且距终点最近的一个解除禁止
                var gci = ChooseUnbanCandidate(colliders, keys, crowd);
                // The fallback looks only at blocked colliders; -1 means none of them can escape,
                // so the crowd gets no release this pass.
                if (gci >= 0)
                {
                    // Removed from BanColliders in case an earlier single-blocker step banned it.
                    var gCol = colliders[gci];
                    BanColliders.Remove(gCol);
                    UnbanColliders.Add(gCol);
                }
            }
        }

        /// <summary>
        /// 从 blockIndexes 中选出最适合解除禁止的碰撞体：可疏散，且距终点最近者胜出。
        /// 没有可疏散的候选时返回 -1。
        /// </summary>
        private int ChooseUnbanCandidate(List<IMovableCollider> colliders, List<int> blockIndexes, HashSet<IMovableCollider> crowd)
        {
            // 第一步：收集可疏散的候选
            using var pooledObject = ListPool<int>.Get(out var candidates);
            // CanEscape tests against the whole crowd, static members included.
            foreach (var idx in blockIndexes)
            {
                if (CanEscape(colliders[idx], crowd))
                {
                    candidates.Add(idx);
                }
            }

            if (candidates.Count == 0)
            {
                return -1;
            }

            // 第二步：按距终点距离排序，选头部
            candidates.Sort((a, b) =>
            {
                var col1 = colliders[a];
                var col2 = colliders[b];

                // 「到终点」排序 key：没有终点则视为无穷大继续排序。
                var d1 = float.MaxValue;
                var d2 = float.MaxValue;
                // The distance is horizontal because the position's y is replaced by the
                // destination's; position (0,5,0) and destination (3,0,4) give 25.
                if (col1.TryGetDestination(out var t1))
                {
                    var p = col1.Position;
                    p.y = t1.y;
                    d1 = (t1 - p).sqrMagnitude;
                }
                if (col2.TryGetDestination(out var t2))
                {
                    var p = col2.Position;
                    p.y = t2.y;
                    d2 = (t2 - p).sqrMagnitude;
                }

                // Colliders without a destination compare equal at float.MaxValue and sort after
                // those that have one.
                return d1.CompareTo(d2);
            });

            // The first entry after the sort wins; List.Sort is unstable, so which of several
            // equal distances comes first is not fixed.
            return candidates[0];
        }

        /// <summary>
        /// 判断碰撞体是否有自由空间脱离
        /// 沿前、后、右、左四个方向各偏移一步，只要有一个落点不与堆积内其它碰撞体重叠即可脱离
        /// </summary>
        private static bool CanEscape(IMovableCollider candidate, HashSet<IMovableCollider> crowd)
        {
            var pos = candidate.Position;
            var radius = candidate.Radius;
            // For radius 1 the test points lie 1.5 from the centre.
            var dis = radius * ESCAPE_STEP_MULT;

            // 水平面上的 forward/right，填在临时数组中避免每帧分配
            var forward = candidate.Forward;
            // Flattened to the ground plane; a forward that is almost vertical falls back to world
            // forward.
            forward.y = 0f;
            if (forward.sqrMagnitude < 0.001f) forward = Vector3.forward;
            else forward.Normalize();

            // Right is flattened the same way and falls back to world right.
            var right = candidate.Right;
            right.y = 0f;
            if (right.sqrMagnitude > 0.001f) right.Normalize();
            else right = Vector3.right;

            EscapeDirs[0] = forward;
            EscapeDirs[1] = -forward;
            EscapeDirs[2] = right;
            EscapeDirs[3] = -right;

            // 四个疏散方向轮流判断：找到第一个无人的方向立即返回
            foreach (var dir in EscapeDirs)
            {
                var bumped = pos + dir * dis;
                bumped.y = pos.y;

                var found = false;
                foreach (var c in crowd)
                {
                    // Only members of this crowd are tested, not non-movable colliders or
                    // colliders in other crowds.
                    if (c == candidate) continue;
                    var d = bumped - c.Position;
                    d.y = 0f;
                    // A point counts as occupied when it is closer to another member,
                    // horizontally, than the sum of the radii. Example: a radius-1 candidate with
                    // a radius-1 neighbour 1.5 ahead puts the forward point on the neighbour's
                    // centre, and 0 < 2 means occupied.
                    var minD = radius + c.Radius;
                    if (d.sqrMagnitude < minD * minD)
                    {
                        found = true;
                        break;
                    }
                }

                // The first free direction ends the search.
                if (!found) return true;
            }

            // All four directions are occupied.
            return false;
        }
    }
}
