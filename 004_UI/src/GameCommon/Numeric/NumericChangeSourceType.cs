/*
 * Labels where a numeric change comes from, such as a building, hero, skill or item. GM through
 * TroopSpeedUp carry explicit values 1 to 35, and None is implicitly 0.
 */
namespace GameCommon.Numeric
{
    public enum NumericChangeSourceType
    {
        None,

        GM = 1,
        Building = 2,
        Furniture = 3,
        Item = 4,
        Manufacture = 5,
        Troop = 6,
        SecretShop = 7,
        Hero = 8,
        PlayerLevel = 9,
        Union = 10,
        Wonder = 11,
        Soldier = 12,
        March = 13,
        UnionTech = 14,
        Tech = 15,
        Skill = 16,
        Vip = 17,
        Ship = 18,
        UnionTrap = 19,
        Frame = 20,
        DateMemory = 21,
        SoldierEnhance = 22,
        UnionShip = 23,
        Skin = 24,
        Monster = 25,
        Activity = 26,
        MemorialCard = 27,
        Title = 28,
        Buff = 29,
        KvkSeason = 30,
        OccupyKvkWonder = 31,
        RallyMember = 32,
        HeroSticker = 33,
        SoldierEquip = 34,
        // Speed-up items used on a marching troop or union ship.
        TroopSpeedUp = 35,

        /// <summary>
        /// Max takes 36 implicitly, so adding a source above it moves Max up by one.
        /// </summary>
        Max
    }
}
