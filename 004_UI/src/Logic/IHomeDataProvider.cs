/*
 * Read access to a home's data: furniture by id, all at once or by type, floor skins, skin ids,
 * rooms, the owner's basic info, and the hero shown on a piece of furniture. IsSelf tells whether
 * the home is the player's own, and GetSkinID's id defaults to -1.
 */
using alteria;
using System.Collections.Generic;

namespace Logic
{
    public interface IHomeDataProvider
    {
        public Furniture GetFurniture(long id);
        public IEnumerable<Furniture> GetAllFurniture();
        public IEnumerable<Furniture> GetTypedFurniture(int type);
        public IEnumerable<FloorSkinData> GetFloorSkinDatas();
        public int GetSkinID(int type, long id = -1);
        public Room GetRoom(int id);
        public bool IsSelf();
        public PlayerBasicCacheInfo GetPlayerBasicCacheInfo();
        public int GetDisplayHeroCfgID(long furnitureId);
        public int GetFloorDefaultSkinID();
    }
}
