/*
 * Combat power source kinds. Implicit numbering gives None 0 and Max 15, one past MemorialCard at
 * 14.
 */
namespace GameCommon.Const
{
    public enum PowerCapSourceType
    {
        None,
        Total,
        Building,
        Soldier,
        Hero,
        HeroEquip,
        Ship,
        ShipAssembly,
        Tavern,
        Tech,
        SoldierEnhance,
        DateMemory,
        Frame,
        Skin,
        MemorialCard,
        Max
    }
}
