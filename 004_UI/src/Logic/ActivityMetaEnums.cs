namespace Logic
{
    // Names the activity and sticker metas use that nothing declares. Where another enum holds the
    // same name its value is taken; otherwise the code gives no values and they are distinct, in
    // order.

    /// <summary>
    /// Activity types (compared with CActvOnline's ActvType, which holds ActivityConst's
    /// TRIGGER_TYPE_ numbering, so the values are taken from there; Expedition is the KvK season
    /// activity, the one that carries the expedition season, as UIMainLeftDownListPart reads it).
    /// Ints, as the activity lookups take them with or without a cast.
    /// </summary>
    public static class ActvType
    {
        public const int ActVSmithingExchange = GameCommon.Const.ActivityConst.TRIGGER_TYPE_CRAFTING;
        public const int ActivityLuckyWheel = GameCommon.Const.ActivityConst.TRIGGER_TYPE_LUCKY_WHEEL;
        public const int ActvTypeHeroChampionRoad = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_CHAMPION_ROAD;
        public const int ActvTypeHeroSecret = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_SECRET;
        public const int ActvTypeRevive = GameCommon.Const.ActivityConst.TRIGGER_TYPE_REVIVE;
        public const int ActvTypeScoreGuildInternal = GameCommon.Const.ActivityConst.TRIGGER_TYPE_SCORE_GUILD_INTERNAL;
        public const int ActvTypeShipEquipSell = GameCommon.Const.ActivityConst.TRIGGER_TYPE_SHIP_EQUIP_EXERCISE;
        public const int ActvTypeTavernAdventure = GameCommon.Const.ActivityConst.TRIGGER_TYPE_TAVERN_ADVENTURE;
        public const int Expedition = GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK_SEASON;
    }

    /// <summary>Kinds of an activity's extra reward counts (ActivityExtraRewardData's receivedCounts keys); the code gives no values.</summary>
    public enum ExtraRewardOpType
    {
        KillMonster = 1,
    }

    /// <summary>Activity types passed as ints to the activity lookups (ActivityConst's numbering, as ActvType).</summary>
    public static class ActivityKind
    {
        public const int Transport = GameCommon.Const.ActivityConst.Transport;
    }

    /// <summary>Activity types passed as ints to the activity lookups (ActivityConst's numbering, as ActvType).</summary>
    public static class ActivityTypeID
    {
        public const int ActivityTypeKVKBattlePass = GameCommon.Const.ActivityConst.KvkBattlePass;
        public const int ActivityTypeKVKMonument = GameCommon.Const.ActivityConst.KvkHighLandMonument;
        public const int ActivityTypeKVKSeason = GameCommon.Const.ActivityConst.SeasonActivity;
    }

    /// <summary>Activity types compared with CActvOnline's ActvType (ActivityConst's numbering).</summary>
    public enum ActiveType
    {
        DWARF_SAVE = GameCommon.Const.ActivityConst.TRIGGER_TYPE_DWARF,
    }

    /// <summary>Kinds of a hero sticker's show condition (CShowConditionGroup's ConditionType).</summary>
    public enum ShowConditionType
    {
        NONE = 0,
        TIME_CYCLE,
        PLAYER_LEVEL,
        HERO_STAR,
        PRE_UNLOCK,
        PRE_STICKER_HERO,
        PRE_STICKER_SPECIFY_HERO,
        ACT_CONTAIN,
    }

    /// <summary>Kinds of a hero sticker's light condition (CLightConditionGroup's ConditionType).</summary>
    public enum LightCondition
    {
        LIGHT_CONDITION_SKIN = 1,
        LIGHT_CONDITION_HERO_OPEN,
        LIGHT_CONDITION_HERO_STAR,
    }
}
