using alteria;
using GARBEZO;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Tells whether a guide target is a UI element or an object in the scene.
    /// </summary>
    public static class GuideTargetObjectType
    {
        public const int UIObject = 1;
        public const int SceneObject = 2;
    }

    /// <summary>
    /// Values 0 to 10 are contiguous, and 10 joins MakeTime with FinishCloseMfUI.
    /// </summary>
    public static class GuideTargetExtraType
    {
        public const int None = 0;
        public const int BeforeFinishClickInvalid = 1;
        public const int FinishCloseSellUI = 2;
        public const int FinishCloseMfUI = 3;
        public const int MakeTime = 4;
        public const int BuyGoods = 5;
        public const int SkipFurnitureClick = 6; // 跳过引导目标的点击，但还是会激活引导遮罩
        public const int ShowGuideBubble = 7; // 显示引导目标上的气泡，前提是引导目标是某个建筑，且有可点击的气泡
        public const int JumpFurnitureEdit = 8;
        public const int JumpTargetBlueprint = 9;
        public const int MakeTimeAndFinishCloseMfUI = 10;
    }

    /// <summary>
    /// The low values run from 1 to 7; HideUI is set apart at 100 and None at 999.
    /// </summary>
    public enum TriggerGuideEnum
    {
        AtPlayerLevel = 1,
        AtUnlockBlueprint = 2,
        AtGuideTask = 3,
        OpenUI = 4,
        StartGame = 5,
        OpenFunction = 6,
        CompleteGuideTask = 7,
        HideUI = 100,
        None = 999,
    }
    
    /// <summary>
    /// 0 is the weak guide and 1 is the strong guide.
    /// </summary>
    public static class GuideActionGuideType
    {
        public const int WeakGuide = 0;
        public const int StrongGuide = 1;
    }

    /// <summary>
    /// Guide values as UIGuide names them. Step is the target extra that skips the target's click
    /// but keeps the mask (SkipFurnitureClick, where GuideArrow hides its effect too); CLICK is the
    /// strong guide that only the target passes, ANY the weak one that any tap passes; FULL is the
    /// mask value that DialogueGuide shows the mask for. The code gives LOC_POINT no value, so it
    /// follows GuideTargetObjectType's last.
    /// </summary>
    public static class E_GuideExtra
    {
        public const int None = GuideTargetExtraType.None;
        public const int Step = GuideTargetExtraType.SkipFurnitureClick;
    }

    public static class E_ObjectType
    {
        public const int UI = GuideTargetObjectType.UIObject;
        public const int LOC_POINT = 3;
    }

    public static class E_GuideType
    {
        public const int ANY = GuideActionGuideType.WeakGuide;
        public const int CLICK = GuideActionGuideType.StrongGuide;
    }

    public static class E_GuideMask
    {
        public const int FULL = 2;
    }

    /// <summary>
    /// The value 8 is not used.
    /// </summary>
    public static class GuideActionExtraType
    {
        public const int None = 0;
        public const int CheckBuildingLevel = 1;
        public const int CheckStartCollect = 2;
        public const int CheckInTown = 3;
        public const int CheckHeroRecruit = 4;
        public const int CheckStartIntelligence = 5;
        public const int CheckBuyFurniture = 6;
        public const int CheckInWorldMap = 7;
        public const int EnableGuideBubbleClick = 9;
        public const int CheckHeroSkillLevel = 10;
        public const int CheckCollectFog = 11;
        public const int CheckTechResearch = 12;
        public const int CheckBlackMarketIdentify = 13;
        public const int CheckBuildingLevelJump = 14;
        public const int CloseToDoList = 15;
        public const int UpdateRoundID = 16;
        public const int CheckPlotReward = 17;
        public const int ScrollToTarget = 18;
        public const int CheckShipEquip = 19;
        public const int CheckHaveHero = 20;
    }

    /// <summary>
    /// Guide action Extra values as UIGuideMgr names them. BuildingLevelJump, PlotReward, ScrollTo
    /// and HaveHero are GuideActionExtraType's CheckBuildingLevelJump, CheckPlotReward,
    /// ScrollToTarget and CheckHaveHero; the code gives the others no values, so they follow on.
    /// </summary>
    public enum GuideExtraType
    {
        None = GuideActionExtraType.None,
        BuildingLevelJump = GuideActionExtraType.CheckBuildingLevelJump,
        PlotReward = GuideActionExtraType.CheckPlotReward,
        ScrollTo = GuideActionExtraType.ScrollToTarget,
        HaveHero = GuideActionExtraType.CheckHaveHero,
        HaveTroop = 21,
        NotInMainCity = 22,
        IsTaskFinish = 23,
        FurnitureLvGreaterThanZero = 24,
        NotInLoginScene = 25,
        HeroSkillLvGreaterThan = 26,
        UnlockExploreQuest = 27,
        LibraryTechIsResearching = 28,
        HaveNormalIdentifyTask = 29,
        BuildingLevelAndHeroNumCheck = 30,
        MultiGuide = 31,
        MultiGuideFinish = 32,
        HasBattleShip = 33,
        OwnHero = 34,
    }

    /// <summary>
    /// Guide target Extra values that FinderTask names; the code gives no value, so ClearText
    /// follows GuideTargetExtraType's last.
    /// </summary>
    public enum GuideExtraEnum
    {
        ClearText = 11,
    }

    /// <summary>
    /// Guide condition ids that ConditionMgr names; the code gives no values.
    /// </summary>
    public enum GuideConditionEnum
    {
        FinishQuest = 1,
    }
}

namespace UI.Guide
{
    /// <summary>
    /// None is 0 and is the default before a task starts.
    /// </summary>
    public enum TaskStatus
    {
        None,
        Running,
        Success,
        Failure
    }
}

namespace UI
{
    /// <summary>
    /// Transparent still blocks input but draws nothing, unlike None.
    /// </summary>
    public enum GuideMaskType {
        None = 0,
        Transparent = 1,  // 透明，这个透明只是指视觉上不可见。遥感背景上的遮罩直接用None类型
        Black = 2,
    }
}
