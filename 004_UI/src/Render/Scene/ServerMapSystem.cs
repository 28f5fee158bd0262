/*
 * Builds the server map scene. When new map data arrives, every ServerMap unit is deleted. A unit
 * is then recreated for each visible server bubble and each KVK room bubble, and all positions are
 * offset by a fixed CenterPos. A refresh first groups bubbles by type and ID, then derives each
 * room's radius from its member servers, places the units, and finally clamps the camera to a box
 * around rooms and free-standing servers. Servers inside a room carry positions relative to that
 * room, so both placement and radius depend on the room grouping. ServerID2UnitIDs is rebuilt on
 * every refresh and backs the public lookups.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using UnityEngine;

namespace Render.Scene
{
    /// <summary>
    /// 服务器地图系统
    /// </summary>
    /// <remarks>
    /// 展示服务器地图，展示服务器、KVK房间的模型。
    /// </remarks>
    public class ServerMapSystem : SceneSystem
    {
        /// <summary>
        /// Maps server ID to the unit shown for it. It holds only visible servers, because hidden
        /// ones return before a unit is created, and it is cleared and refilled on every refresh.
        /// </summary>
        readonly Dictionary<int, long> ServerID2UnitIDs = new Dictionary<int, long>();
        /// <summary>
        /// World offset added to every computed unit position and to both camera bounds, so
        /// coordinates from the map data are relative to this point.
        /// </summary>
        private static readonly Vector3 CenterPos = new Vector3(10000, 0, 0);
        /// <summary>
        /// Stays true until the player's own server unit has been found once, so refreshes whose
        /// data lacks that server leave it armed.
        /// </summary>
        private bool mLookAtMyServer = true;

        #region 生命周期事件

        public override bool OnInit()
        {
            // The handler is registered before the data request below, so a change event raised in
            // answer to that request reaches RefreshUnits.
            GetSystem<EventSystem>().RegisterEvent(GameEvent.TEventType.ServerMapDataChanged, OnServerMapDataChanged, this);

            // 非推送消息，保证场景进来是最新的
            G.Player.GetMeta<SceneMeta>().TryGetServerMapDataReq();

            return base.OnInit();
        }

        public override void OnPostInit()
        {
            base.OnPostInit();
            GetSystem<UnitSystem>().CreateUnitRoot((int)UnitType.ServerMap, CenterPos, Quaternion.identity, Vector3.one);
        }
        
        public override void OnDestroy()
        {
            // Drops every handler registered with this system as owner, which covers the
            // registration made in OnInit.
            GetSystem<EventSystem>().UnregisterEvent(this);
            base.OnDestroy();
        }

        #endregion

        #region 公开方法

        public Unit GetUnitByServerID(int serverID)
        {
            // Returns null for a server with no entry, such as a hidden server or one absent from
            // the latest data.
            return ServerID2UnitIDs.TryGetValue(serverID, out var unitID)
                ? GetSystem<UnitSystem>().GetUnit(unitID)
                : null;
        }

        public IEnumerable<int> GetServerIDs()
        {
            // Dictionary.Keys is a live view, so callers see the set change on the next refresh
            // rather than a snapshot.
            return ServerID2UnitIDs.Keys;
        }

        #endregion

        #region 创建/刷新/销毁 地图元素

        // 事件处理：收到新的地图数据
        private void OnServerMapDataChanged()
        {
            var serverMapData = G.Player.GetMeta<SceneMeta>().ServerMapData;
            // Null data is ignored, and the current units stay as they are.
            if (serverMapData != null) RefreshUnits(serverMapData);
        }

        // 刷新服务器地图
        private void RefreshUnits(ServerMapData serverMapData)
        {
            // Full rebuild: all ServerMap units are removed and the ID map is cleared before any
            // new unit exists, so servers missing from the new data cannot survive a refresh.
            GetSystem<UnitSystem>().DeleteUnitsByType((int)UnitType.ServerMap);
            ServerID2UnitIDs.Clear();

            // Grouping and radii are computed before any unit is made, because a server's
            // placement needs its room's bubble and a room unit needs its radius.
            var category = Classify(serverMapData);
            var kvkRoomRadius = CalcKvkRoomsRadius(category);

            foreach (var (_, bubble) in serverMapData.bubbles)
            {
                CreateUnit(category, kvkRoomRadius, bubble); // 创建地图元素
            }

            var (minPos, maxPos) = CalcMapRange(category, kvkRoomRadius);
            SetCamera(minPos, maxPos); // 设置镜头范围

            // 首次自动将视角移到我的服务器上
            if (mLookAtMyServer && ServerID2UnitIDs.TryGetValue(G.ServerID, out var unitID))
            {
                // Only a found unit clears the flag, so the camera jumps to the player's server
                // once, on the first refresh that contains it.
                var unit = GetSystem<UnitSystem>().GetUnit(unitID);
                if (unit != null)
                {
                    mLookAtMyServer = false;
                    var lookTargetPos = unit.GetComponent<DisplayComp>().Position;
                    // Moves the view onto the server at the camera's current height; with no
                    // camera manager or current camera nothing happens.
                    SceneCameraManager.I?.Current?.MoveToLookTargetCurHeight(lookTargetPos, false);
                }
            }
        }

        // 创建地图元素
        private void CreateUnit(Dictionary<int, Dictionary<long, ServerBubble>> category,
            Dictionary<long, float> kvkRoomRadius, ServerBubble bubble)
        {
            var (position, scale) = GetPositionAndScale(category, bubble);
            using var _ = ListPool<UnitComp>.Get(out var comps);

            if (bubble.type == ServerBubbleType.SERVER)
            {
                // Hidden servers get neither a unit nor an entry in ServerID2UnitIDs.
                if (!bubble.serverInfo.visible) return;

                // 服务器
                comps.Add(new DisplayComp
                {
                    Name = "Server_".Append(bubble.serverInfo.serverID),
                    DisplayKey = "DK_Homeland_Kvk_03",
                    Position = position,
                    LocalScale = scale,
                });
                comps.Add(new ServerBubbleComp { Data = bubble });
            }
            else if (bubble.type == ServerBubbleType.KVK_ROOM)
            {
                // KVK房间
                comps.Add(new DisplayComp
                {
                    Name = "KvkRoom_".Append(bubble.kvkRoomInfo.kvkID),
                    DisplayKey = "DK_ServerMap_Sculpture",
                    Position = position,
                    LocalScale = scale,
                });
                // The room's radius comes from CalcKvkRoomsRadius, and a room missing from that
                // map gets 0.
                comps.Add(new ServerBubbleComp
                {
                    Data = bubble, KvkRoomRadius = kvkRoomRadius.GetValueOrDefault(bubble.kvkRoomInfo.kvkID)
                });
            }
            else
            {
                // An unknown bubble type is logged and produces no unit.
                D.I?.ErrorFormat("unsupported bubble type {0}", bubble.type);
                return;
            }

            var unit = GetSystem<UnitSystem>().CreateUnit((int)UnitType.ServerMap, comps);

            if (bubble.type == ServerBubbleType.SERVER)
            {
                // Only servers are indexed; room units are created but not tracked here.
                ServerID2UnitIDs[bubble.serverInfo.serverID] = unit.ID;
            }
        }

        // 获取模型的位置和缩放
        private static (Vector3, Vector3) GetPositionAndScale(Dictionary<int, Dictionary<long, ServerBubble>> category, ServerBubble bubble)
        {
            // For a server inside a KVK room this is an offset from the room, not a map position.
            var position = bubble.pos.Pos3;

            Vector3 scale;
            if (bubble.type == ServerBubbleType.SERVER)
            {
                // 如果是kvk地图则将服务器加在对应的KvkRoom上
                if (bubble.serverInfo.kvkID != 0)
                {
                    // A server with kvkID 7 at (2,0,1) and room 7 at (100,0,50) ends at (102,0,51)
                    // before CenterPos is added. If the room is absent, the server keeps its raw
                    // position.
                    var kvkRoomMapData = category.GetValueOrDefault((int)ServerBubbleType.KVK_ROOM);
                    var kvkRoomBubble = kvkRoomMapData?.GetValueOrDefault(bubble.serverInfo.kvkID);
                    if (kvkRoomBubble != null) position += kvkRoomBubble.pos.Pos3;
                }

                // 尺寸和等级有关
                var serverSegmentCfg = CServerSegment.I(bubble.serverInfo.level);
                if (serverSegmentCfg != null)
                {
                    // ServerSize is stored scaled by 10000, so 5000 gives a uniform scale of 0.5.
                    var segmentScale = serverSegmentCfg.ServerSize / 10000f;
                    scale = new Vector3(segmentScale, segmentScale, segmentScale);
                }
                else
                {
                    // A level with no config is logged and falls back to a scale of 1.
                    D.I?.ErrorFormat("cannot find server segment cfg : {0}", bubble.serverInfo.level);
                    scale = new Vector3(1f, 1f, 1f);
                }
            }
            else
            {
                scale = Vector3.one;
            }
            return (CenterPos + position, scale);
        }

        // 将地图数据按类型分类
        private static Dictionary<int, Dictionary<long, ServerBubble>> Classify(ServerMapData serverMapData)
        {
            var category = new Dictionary<int, Dictionary<long, ServerBubble>>();
            foreach (var (_, bubble) in serverMapData.bubbles)
            {
                if (!category.TryGetValue((int)bubble.type, out var bubbles))
                {
                    bubbles = new Dictionary<long, ServerBubble>();
                    category.Add((int)bubble.type, bubbles);
                }
                
                if (bubble.type == ServerBubbleType.SERVER)
                {
                    bubbles.Add(bubble.serverInfo.serverID, bubble);
                }
                else if (bubble.type == ServerBubbleType.KVK_ROOM)
                {
                    bubbles.Add(bubble.kvkRoomInfo.kvkID, bubble);
                }
            }
            return category;
        }

        // A server's size scale from its segment config; 1 when the level has no config.
        private static float GetSegmentScale(int level)
        {
            // With no config, the null-conditional makes the division null and ?? yields 1;
            // otherwise ServerSize 15000 gives 1.5.
            return CServerSegment.I(level)?.ServerSize / 10000f ?? 1f;
        }

        // 计算KvkRoom的半径
        private static Dictionary<long, float> CalcKvkRoomsRadius(Dictionary<int, Dictionary<long, ServerBubble>> category)
        {
            var kvkRoomsRadius = new Dictionary<long, float>();
            // If either group is missing, the result is an empty map, so every room later reads a
            // radius of 0.
            if (!category.TryGetValue((int)ServerBubbleType.KVK_ROOM, out var kvkRoomMapData)) return kvkRoomsRadius;
            if (!category.TryGetValue((int)ServerBubbleType.SERVER, out var serverMapData)) return kvkRoomsRadius;

            var serverBaseSize = CConstCfg.Instance.ServerMapServerBaseSize;
            
            foreach (var (kvkID, kvkRoomBubble) in kvkRoomMapData)
            {
                var maxDistanceFromCenterOfKvkRoom = 0f;
                foreach (var serverID in kvkRoomBubble.kvkRoomInfo.serverIDs)
                {
                    // Member IDs that have no bubble in the data, or that are hidden, do not widen
                    // the room.
                    if (!serverMapData.TryGetValue(serverID, out var serverBubble)) continue;
                    if (!serverBubble.serverInfo.visible) continue;
                    
                    var serverPosition = serverBubble.pos.Pos3;
                    var serverSize = GetSegmentScale(serverBubble.serverInfo.level) * serverBaseSize;
                    // Server positions here are room-relative, so magnitude is the distance to the
                    // room centre. For example, a server at (3,0,4) with scale 0.5 and base size 2
                    // reaches 5 + 1 = 6.
                    var distanceFromCenterOfKvkRoom = serverPosition.magnitude + serverSize;
                    maxDistanceFromCenterOfKvkRoom = Mathf.Max(maxDistanceFromCenterOfKvkRoom, distanceFromCenterOfKvkRoom);
                }

                kvkRoomsRadius[kvkID] = maxDistanceFromCenterOfKvkRoom;
            }

            return kvkRoomsRadius;
        }
        
        // 计算地图范围
        private static (Vector3, Vector3) CalcMapRange(Dictionary<int, Dictionary<long, ServerBubble>> category,
            Dictionary<long, float> kvkRoomsRadius)
        {
            // Nullable bounds record whether anything has contributed yet, so the first
            // contributor sets them directly instead of being compared with a default.
            float? minX = null, minZ = null, maxX = null, maxZ = null;
            var serverBaseSize = CConstCfg.Instance.ServerMapServerBaseSize;
            foreach (var (type, bubbles) in category)
            {
                if (type == (int)ServerBubbleType.KVK_ROOM)
                {
                    foreach (var (kvkID, bubble) in bubbles)
                    {
                        var position = bubble.pos.Pos3;
                        // Rooms without an entry in CalcKvkRoomsRadius (no SERVER category) get
                        // a radius of zero.
                        var radius = kvkRoomsRadius.GetValueOrDefault(kvkID);

                        // A room at x 100 with radius 6 widens the x range to at least 94..106.
                        minX = minX == null ? position.x - radius : Mathf.Min(minX.Value, position.x - radius);
                        minZ = minZ == null ? position.z - radius : Mathf.Min(minZ.Value, position.z - radius);
                        maxX = maxX == null ? position.x + radius : Mathf.Max(maxX.Value, position.x + radius);
                        maxZ = maxZ == null ? position.z + radius : Mathf.Max(maxZ.Value, position.z + radius);
                    }
                    continue;
                }

                if (type == (int)ServerBubbleType.SERVER)
                {
                    foreach (var (_, bubble) in bubbles)
                    {
                        // Servers inside a room are left out because their room's radius already
                        // covers them, and their room-relative positions are not map positions.
                        if (!bubble.serverInfo.visible || bubble.serverInfo.kvkID != 0) continue; // kvk里的服务器范围不算

                        var serverPos = bubble.pos.Pos3;
                        var serverSize = GetSegmentScale(bubble.serverInfo.level) * serverBaseSize;
                        minX = minX == null ? serverPos.x - serverSize : Mathf.Min(minX.Value, serverPos.x - serverSize);
                        minZ = minZ == null ? serverPos.z - serverSize : Mathf.Min(minZ.Value, serverPos.z - serverSize);
                        maxX = maxX == null ? serverPos.x + serverSize : Mathf.Max(maxX.Value, serverPos.x + serverSize);
                        maxZ = maxZ == null ? serverPos.z + serverSize : Mathf.Max(maxZ.Value, serverPos.z + serverSize);
                    }
                }
            }

            // If nothing contributed, the range defaults to -10..10 on both axes. Both corners are
            // then shifted by CenterPos to match the unit positions.
            var min = new Vector3(minX ?? -10, 0, minZ ?? -10) + CenterPos;
            var max = new Vector3(maxX ?? 10, 0, maxZ ?? 10) + CenterPos;
            return (min, max);
        }

        // 设置镜头范围
        private static void SetCamera(Vector3 minPos, Vector3 maxPos)
        {
            var xRange = new Vector2(minPos.x, maxPos.x);
            var zRange = new Vector2(minPos.z, maxPos.z);
            // Limits camera movement to the computed rectangle on the ground plane; y plays no
            // part.
            SceneCameraManager.I.Current.SetRange(xRange, zRange);
        }

        #endregion
    }
}
