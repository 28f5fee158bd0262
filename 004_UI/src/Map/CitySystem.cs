/*
 * Tracks which city unit belongs to each player, filled from unit enter and exit notifications and
 * resolved through the scene's unit system on lookup. Only units of the City type are recorded,
 * one city per owner.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Const;
using Network;
using GARBEZO;

namespace Map
{
    [Name("CitySystem")]
    [Order((int)SystemOrder.CitySystem)]
    public sealed class CitySystem : SceneSystem, ICitySystem
    {
        private Dictionary<long, long> mPlayerID2CityUnitIDs = new Dictionary<long, long>();

        public override void Initialize()
        {
            base.Initialize();
        }


        public Unit GetCity(long playerID)
        {
            if (!mPlayerID2CityUnitIDs.TryGetValue(playerID, out long unitID))
                return null;

            // Only the ID is kept, so the unit is fetched from the scene's unit system on each
            // call.
            return this.GetSystem<UnitSystem>().GetUnit(unitID);
        }

        public bool HasCity(long playerID)
        {
            return mPlayerID2CityUnitIDs.ContainsKey(playerID);
        }

        public override async Task PreDestroy(bool removeFromDB)
        {
            await base.PreDestroy(removeFromDB);
        }

        public override void OnUnitEnter(Unit unit)
        {
            if (unit.UnitType != (int)alteria.UnitType.City)
                return;

            // A later city entering for the same owner replaces the earlier ID.
            mPlayerID2CityUnitIDs[unit.OwnerID] = unit.ID;
        }

        public override void OnUnitExit(Unit unit)
        {
            if (unit.UnitType != (int)alteria.UnitType.City)
                return;

            // Removes the owner's entry only when it still points at the leaving city.
            if (mPlayerID2CityUnitIDs.TryGetValue(unit.OwnerID, out long cityUnitID) && cityUnitID == unit.ID)
                mPlayerID2CityUnitIDs.Remove(unit.OwnerID);
        }
    }
}
