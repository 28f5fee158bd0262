/*
 * Supplies home data for a visited player's home from a PlayerCacheInfoNew snapshot, and IsSelf
 * always reports false. Furniture, floor skins and shown heroes are read straight from VisitInfo.
 * Rooms are built in the constructor as Room objects that carry only their ID. Skin lookups fall
 * back to the defaults in FurnitureConst.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using UnityEngine.Scripting;

namespace Logic
{
    [Preserve]
    public class VisitHomeDataProvider : IHomeDataProvider
    {
        private readonly alteria.PlayerCacheInfoNew PlayerCacheInfoNew;
        private readonly Dictionary<int, alteria.Room> Rooms;

        public VisitHomeDataProvider(alteria.PlayerCacheInfoNew playerCacheInfoNew)
        {
            PlayerCacheInfoNew = playerCacheInfoNew;
            // The dictionary is sized to the room count from the snapshot.
            Rooms = new Dictionary<int, alteria.Room>(PlayerCacheInfoNew.VisitInfo.rooms.Count);
            foreach (var roomId in PlayerCacheInfoNew.VisitInfo.rooms)
            {
                // TryAdd keeps the first of any duplicate room ids instead of throwing.
                Rooms.TryAdd(roomId, new alteria.Room
                {
                    ID = roomId,
                });
            }
        }

        public alteria.Furniture GetFurniture(long id)
        {
            // An unknown id returns null.
            PlayerCacheInfoNew.VisitInfo.furnitures.TryGetValue(id, out var furniture);
            return furniture;
        }

        public IEnumerable<alteria.Furniture> GetAllFurniture()
        {
            return PlayerCacheInfoNew.VisitInfo.furnitures.Values;
        }

        public IEnumerable<alteria.Furniture> GetTypedFurniture(int type)
        {
            // The query is lazy, so it filters the furniture table as it stands, and repeats the
            // config lookups, each time it is enumerated.
            return PlayerCacheInfoNew.VisitInfo.furnitures.Values.Select(furniture
                => new
                {
                    furniture,
                    cfg = CFurnitureDecorate.I(furniture.cfgID)
                })
                .Where(a => a.cfg.Type == type)
                .Select(a => a.furniture);
        }

        public int GetSkinID(int type, long id = -1)
        {
            var skinID = 0;
            if (PlayerCacheInfoNew.VisitInfo.furnitureSkins.TryGetValue(type, out var furnitureSkin))
            {   
                // Example: a type with skins {10:3} and mostSkinID 7 gives 3 for id 10, and 7 for
                // id 99 or the default -1.
                skinID = furnitureSkin.skins.TryGetValue(id, out var skin) ? skin : furnitureSkin.mostSkinID;
            }

            // An unknown type, or a stored skin of 0, falls back to the default table. If the type
            // has no entry there either, the result is 0.
            if (skinID == 0)
            {
                FurnitureConst.NewPlayerDefaultUnLockSkinId.TryGetValue(type, out skinID);
            }

            return skinID;
        }

        public alteria.Room GetRoom(int id)
        {
            Rooms.TryGetValue(id, out var room);
            return room;
        }

        public bool IsSelf()
        {
            return false;
        }

        public alteria.PlayerBasicCacheInfo GetPlayerBasicCacheInfo()
        {
            return PlayerCacheInfoNew.BasicInfo;
        }

        public IEnumerable<alteria.FloorSkinData> GetFloorSkinDatas()
        {
            return PlayerCacheInfoNew.VisitInfo.floorSkins;
        }

        public int GetDisplayHeroCfgID(long furnitureID)
        {
            // A furniture id with no shown hero gives 0.
            return PlayerCacheInfoNew.VisitInfo.showHeroIds.GetValueOrDefault(furnitureID);
        }

        public int GetFloorDefaultSkinID()
        {
            // Returns the default skin stored under key 1, or 0 if there is none.
            return FurnitureConst.NewPlayerDefaultUnLockSkinId.GetValueOrDefault(1);
        }
    }
}
