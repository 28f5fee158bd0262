using GameCommon.Const;

namespace GameCommon
{
    /// <summary>
    /// Activity types as CActvOnline.ActvType holds them, the numbering of ActivityConst's
    /// TRIGGER_TYPE_ values, which give each member's value. Only the members the code names are
    /// here. Expedition has no TRIGGER_TYPE_ value in the code; it follows the last one.
    /// </summary>
    public enum ActvType
    {
        ActivityLuckyWheel = ActivityConst.TRIGGER_TYPE_LUCKY_WHEEL,
        ActVSmithingExchange = ActivityConst.TRIGGER_TYPE_CRAFTING,
        ActvTypeShipEquipSell = ActivityConst.TRIGGER_TYPE_SHIP_EQUIP_EXERCISE,
        ActvTypeRevive = ActivityConst.TRIGGER_TYPE_REVIVE,
        ActvTypeTavernAdventure = ActivityConst.TRIGGER_TYPE_TAVERN_ADVENTURE,
        ActvTypeHeroSecret = ActivityConst.TRIGGER_TYPE_HERO_SECRET,
        ActvTypeScoreGuildInternal = ActivityConst.TRIGGER_TYPE_SCORE_GUILD_INTERNAL,
        ActvTypeHeroChampionRoad = ActivityConst.TRIGGER_TYPE_HERO_CHAMPION_ROAD,
        Expedition = ActivityConst.TRIGGER_TYPE_WONDER_SCORE + 1,
    }
}
