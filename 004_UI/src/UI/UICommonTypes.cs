/*
 * Collects small UI enums and one data struct. Every enum member has an explicit value, so
 * reordering lines keeps stored numbers. CreateTroopData bundles the inputs for creating a troop:
 * the ship, the target, soldier counts, hero ids, rally data, a recommendation scene, an effect
 * type and a distance.
 */
using System.Collections.Generic;

namespace UI
{
    public enum ActivityCalendarType
    {
        Title = 0,
        Activity = 1,
    }

    public enum ActivityOpenType
    {
        Normal = 0,
        Group = 1,
    }

    public enum BattlePassRwdItemFromType
    {
        Normal = 0,
        GrowthFund = 1,
        BattlePassScore = 2,
    }

    public enum BattlePassRwdItemType
    {
        Free = 0,
        Pack = 1,
    }

    public enum ButtonStyle
    {
        None = 0,
        Hide = 1,
        Gray = 2,
        Lock = 3,
    }

    /// <summary>
    /// 创建部队所需数据
    /// </summary>
    public struct CreateTroopData
    {
        public int shipID;
        public alteria.TargetInfoData targetInfo;
        /// <summary>
        /// Struct copies share this Dictionary and the heroIDs List, since both are references, and
        /// default(CreateTroopData) leaves both null.
        /// </summary>
        public Dictionary<int, int> soldiers;
        public List<long> heroIDs;
        public alteria.TroopRallyInfo rallyInfo;
        public alteria.TargetInfoData joinRallyTarget;
        public GameCommon.Const.HeroRecommendSceneType recommendSceneType;
        public GameCommon.Numeric.NumericEffectType effectType;
        public float distance;
    }

    public static class CustomDateTimeFormatType
    {
        /// <summary>
        /// Being const, these strings are compiled into callers, so changing one means rebuilding
        /// those callers.
        /// </summary>
        public const string CUSTOM_FORMAT = "CustomFormat";
        public const string CUSTOM_FORMAT_LONG_DATE_SHORT_TIME = "CustomFormatLongDateShortTime";
    }

    public interface IDamageHelperGet
    {
        UIBattleDamageHelper Helper { get; }
    }

    /// <summary>
    /// Internal, so only this assembly sees these loading tip states; None at 0 is the default.
    /// </summary>
    internal enum LoadingTipStatus
    {
        None = 0,
        WaitRelease = 1,
        WaitLoad = 2,
    }

    public enum ManufactureCollectFrom
    {
        None = 0,
        FinishItem = 1,
        UpgradeItemQuality = 2,
    }

    /// <summary>
    /// Numbered like Unity's ScrollRect.MovementType (Unrestricted 0, Elastic 1, Clamped 2), so a
    /// cast between the two keeps the same names.
    /// </summary>
    public enum MovementType
    {
        Unrestricted = 0,
        Elastic = 1,
        Clamped = 2,
    }

    public enum OrderType
    {
        OrderTypeCfgOrder = 0,
        OrderTypeQuality = 1,
        OrderTypeValue = 2,
        OrderTypeNum = 3,
    }

    public enum RelationshipState
    {
        Self = 0,
        Ally = 1,
        Enemy = 2,
    }

    public enum RoleSwitchItemType
    {
        CreateRole = 0,
        RoleItem = 1,
    }

    /// <summary>
    /// Seven show types are numbered 0 to 6 without gaps.
    /// </summary>
    public enum TroopInfoShowType
    {
        Normal = 0,
        Rally = 1,
        ArenaRobot = 2,
        ArenaPlayer = 3,
        Verify = 4,
        Transport = 5,
        TransportRobot = 6,
    }

    /// <summary>
    /// None at 0 is the default, so an unset state reads as None rather than Running.
    /// </summary>
    public enum UIActivityState
    {
        None = 0,
        Running = 1,
        NotStart = 2,
        Ended = 3,
    }

    public enum UIActvBattlePassPopFromType
    {
        BattlePass = 0,
        BattlePassScore = 1,
    }

    public enum UIActvExerciseRewardType
    {
        Damage = 0,
        Rank = 1,
    }

    public enum UIHeroLotteryDrawBarState
    {
        Unstart = 0,
        Playing = 1,
        End = 2,
    }

    public enum UIMainStatus
    {
        None = 0,
        Shop = 1,
        FurnitureEdit = 2,
        WordMap = 3,
        ExpdMap = 4,
    }

    public enum UISoldierBarrackType
    {
        Personal = 0,
        Union = 1,
    }

    public enum VisitThumbsUpType
    {
        Normal = 0,
        Gift = 1,
    }
}
