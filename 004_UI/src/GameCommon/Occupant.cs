//occupant-占据者

using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// All seven properties are get-only and set only by the constructor, so an instance never
    /// changes once built; a moved or resized occupant needs a new instance.
    /// </summary>
    public class Occupant
    {
        public int ID { get; }
        public int AreaID { get; }
        public long OwnerID { get; }
        public float Radius { get; }
        public Vector3 Position { get; }
        public int UnitType { get; }
        public int TypeID { get; }
        public Occupant(int id, int areaID, long ownerID, float radius, Vector3 position, int unitType, int typeId)
        {
            ID = id;
            AreaID = areaID;
            OwnerID = ownerID;
            Radius = radius;
            Position = position;
            UnitType = unitType;
            TypeID = typeId;
        }
    }
}
