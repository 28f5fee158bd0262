/*
 * Keeps a player's furniture, rooms, capacity counters and skin choices in maps keyed by ID.
 * Create takes a fresh ID from Singleton<IdGenerater> and picks a starting skin from
 * furnitureIndexDecorateId, and lookups by config ID scan every piece. Skins resolve in two levels
 * per furniture type: a per-piece override in FurnitureSkin.skins, else the type-wide mostSkinID,
 * else 0. Floor skins live in a list whose generated IDs continue from the last entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class FurnitureData
    {
        public Dictionary<long, Furniture> furnitures = new Dictionary<long, Furniture>();
        public Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        public int capacity;
        public int occupyCapacity;
        public int additionalCount;
        public List<int> unLockSkinIDs = new List<int>();
        public Dictionary<int, FurnitureSkin> skinIDs = new Dictionary<int, FurnitureSkin>();
        public List<FloorSkinData> floorSkinIDs = new List<FloorSkinData>();
        public HashSet<int> unlockDecorateIDs = new HashSet<int>();
        /// <summary>
        /// Keyed by furniture cfgID: Create reads it for the starting skin of a shown piece, with 0
        /// when absent.
        /// </summary>
        public Dictionary<int, int> furnitureIndexDecorateId = new Dictionary<int, int>();
        public Dictionary<long, int> furnitureIndexToHeroCfgId = new Dictionary<long, int>();
        
        #region 更新

        public void UpdateInfo(Furniture newInfo)
        {
            furnitures[newInfo.ID] = newInfo;
        }

        public bool IsExits(long id)
        {
            return furnitures.ContainsKey(id);
        }

        public bool IsDisplay(long id)
        {
            // False for a missing ID, a null entry or a piece whose show flag is off.
            return furnitures.TryGetValue(id, out var f) && f!=null && f.show;
        }

        public IEnumerable<long> GetFurnitureIdsByCfgId(int cfgID)
        {
            // Deferred query: it scans furnitures only when enumerated, and changing the
            // dictionary while enumerating throws.
            return furnitures.Values.Where(furniture => furniture.cfgID == cfgID).Select(furniture => furniture.ID);
        }

        public int GetCount(int cfgID)
        {
            return furnitures.Values.Count(furniture =>furniture.cfgID == cfgID);
        }
        
        public bool HasFurniture(int cfgID)
        {
            return furnitures.Values.Any(furniture =>furniture.cfgID == cfgID);
        }

        #region 家具增删改查

        public Furniture GetFurniture(long id)
        {
            // Returns null for an unknown ID; the update methods below rely on this to do nothing
            // in that case.
            furnitures.TryGetValue(id, out var furniture);
            return furniture;
        }

        public void UpdatePositionRotation(long id, Vec3Int pos, Rotation rotation)
        {
            var furniture = GetFurniture(id);
            if (furniture != null)
            {
                furniture.position = pos;
                furniture.rotation = rotation;
            }
        }

        public void SetInRoom(long id, bool inRoom)
        {
            var furniture = GetFurniture(id);
            if (furniture != null)
            {
                furniture.show = inRoom;
            }
        }

        /// <summary>
        /// Hidden pieces (show false) always start with skin 0. The new piece is added with
        /// Dictionary.Add, which throws if the generated ID is already present.
        /// </summary>
        public Furniture Create(int cfgID, Vec3Int pos, Rotation euler, bool show)
        {
            // 1 生成一个id
            var id = Singleton<IdGenerater>.Instance.GenerateId();

            // 2 创建对象
            var furniture = new Furniture()
            {
                ID = id,
                cfgID = cfgID,
                position = pos,
                rotation = euler,
                show = show,
                skinID = show ? furnitureIndexDecorateId.GetValueOrDefault(cfgID, 0) : 0,
            };

            // 3 放到map中
            this.furnitures.Add(id, furniture);
            return furniture;
        }

        public void SetCapacity(int capacity)
        {
            this.capacity = capacity;
        }

        public void SetOccupyCapacity(int capacity)
        {
            occupyCapacity = capacity;
        }

        public Room CreateRoom(int roomID)
        {
            var room = new Room()
            {
                ID = roomID,
            };
            // Indexer assignment, so a room with the same ID is replaced by the new empty one.
            rooms[roomID] = room;
            return room;
        }

        public Room GetRoom(int roomID)
        {
            rooms.TryGetValue(roomID, out var room);
            return room;
        }

        /// <summary>
        /// 获取当前正在扩建房间数量
        /// </summary>
        public int GetInExpansionCount()
        {
            // A room counts as expanding while its startExpansionTime is positive.
            return rooms.Count(room => room.Value.startExpansionTime > 0);
        }

        public void SetAdditionalCount(int additionalCount)
        {
            this.additionalCount = additionalCount;
        }

        public void AddUnLockSkin(int skinID)
        {
            // Linear check on the list keeps each skin ID at most once.
            if (!unLockSkinIDs.Contains(skinID))
            {
                unLockSkinIDs.Add(skinID);
            }
        }
        public bool IsSkinUnLock(int skinID)
        {
            return unLockSkinIDs.Contains(skinID);
        }

        /// <summary>
        /// 获取家具皮肤ID
        /// </summary>
        /// <param name="typ"></param>
        /// <returns></returns>
        public int GetSkinID(int typ)
        {
            // A type with no entry has skin 0; otherwise mostSkinID is the type-wide skin.
            if (!skinIDs.TryGetValue(typ, out  var fs))
                return 0;

            return fs.mostSkinID;
        }

        public int GetSkinID(int typ, long id)
        {
            if (skinIDs.TryGetValue(typ, out  var fs))
            {
                // A per-piece override wins; a piece without one falls back to the type's
                // mostSkinID.
                if (!fs.skins.TryGetValue(id, out var skinID))
                    return fs.mostSkinID;

                return skinID;
            }

            return 0;
        }
        public void SetAllSkinID(int typ, int skinID)
        {
            if (skinIDs.TryGetValue(typ, out  var fs))
            {
                // Dropping the per-piece overrides makes every piece of this type resolve to the
                // new mostSkinID.
                fs.skins.Clear();
                fs.mostSkinID = skinID;
                return;
            }
            
            skinIDs.Add(typ,new FurnitureSkin
            {
                mostSkinID = skinID,
            });
        }

        public void SetSkinID(int typ, int skinID, List<long> ids)
        {
            // Null or empty ids return before any FurnitureSkin entry is created for the type.
            if (ids == null || ids.Count == 0)
                return;

            if (!skinIDs.TryGetValue(typ, out var fs))
            {
                fs = new FurnitureSkin();
                skinIDs.Add(typ,fs);
            }
            
            foreach (var id in ids)
            {
                fs.skins[id] = skinID;
            }

        }
        
        public FloorSkinData AddFloorSkinData(FloorSkinData skinData, bool generateID = true)
        {
            // With generateID false the caller's ID is kept, and later generated IDs continue from
            // it, e.g. appending ID 9 makes the next one 10.
            if (generateID)
            {
                var lastID = 0;
                if (floorSkinIDs.Count > 0)
                {
                    // The next ID is the last element's ID plus 1, not the maximum: IDs [0, 1, 4]
                    // give 5, and an empty list gives 0.
                    var lastData = floorSkinIDs[^1];
                    lastID = lastData.ID + 1;
                }
                skinData.ID = lastID;
            }
            
            floorSkinIDs.Add(skinData);
            return skinData;
        }

        public void RemoveFloorSkinData(List<int> ids)
        {
            if (ids != null && ids.Count > 0)
            {
                foreach (var id in ids)
                {
                    // Removes every entry with this ID, so duplicates go too; null or empty ids do
                    // nothing.
                    floorSkinIDs.RemoveAll(b => b.ID == id);
                }
            }
        }

        #endregion
        #endregion
    }
}
