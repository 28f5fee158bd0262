/*
 * Builds a fixed set of descriptor objects, each tying a map widget class to the kind of data it
 * displays, and exposes them as static properties of HudTypes. Descriptors can only be made
 * through the Create factories. There the generic constraint pins TWidget to a widget base class,
 * and in the generic form to MapWidgetBase<TData>, so a mismatched widget and data pairing fails
 * to compile. Each factory reads typeof(TWidget), runs a runtime check and wraps the type in a new
 * descriptor. HudTypes builds one descriptor per property and hands back that same object on every
 * later read.
 */
using System;
using GameCommon.Pool;
using Map;
using Render.Scene;
using GARBEZO;

namespace UI
{
    using Unit = Map.Unit;

    /// <summary>
    /// Pairs a concrete widget class with its key; the manager builds instances of it with
    /// Activator, passing itself.
    /// </summary>
    public class HudType
    {
        /// <summary>
        /// Protected, so outside code cannot pair an arbitrary Type with a descriptor and must go
        /// through Create, where both the constraint and the runtime check apply.
        /// </summary>
        protected HudType(Type widgetType)
        {
            WidgetType = widgetType;
        }
        
        /// <summary>
        /// Read-only and set once in the constructor, so a descriptor's widget class never changes
        /// after creation.
        /// </summary>
        public Type WidgetType { get; }

        /// <summary>
        /// Refuses abstract and generic widget types, since Activator cannot build them.
        /// </summary>
        public static HudType Create<TWidget>() 
            where TWidget : MapWidgetBase
        {
            var widgetType = typeof(TWidget);
            // The constraint only requires derivation from MapWidgetBase, so an abstract subclass
            // would still compile. IsGenericType is true for closed types such as SomeWidget<int>
            // as well, so every generic widget class is refused, not only open ones. Because of
            // the ?. operator, nothing is checked when D.I is null.
            D.I?.Assert((!widgetType.IsAbstract && !widgetType.IsGenericType), $"{widgetType} is abstract or generic type");
            return new HudType(widgetType);
        }
    }

    /// <summary>
    /// Adds the data type, so the compiler checks that AddWidget gets data the widget accepts.
    /// </summary>
    public class HudType<TData> : HudType
    {
        /// <summary>
        /// Computed per instance from the type argument rather than passed in, so it always agrees
        /// with the compile-time TData; for example, HudType&lt;long&gt; yields System.Int64.
        /// </summary>
        public Type DataType { get; } = typeof(TData);

        /// <summary>
        /// The base constructor stores the widget type; this class adds only DataType.
        /// </summary>
        protected HudType(Type widgetType) : base(widgetType) { }

        /// <summary>
        /// This hides the base Create. Only widgets that take TData are allowed.
        /// </summary>
        public new static HudType<TData> Create<TWidget>()
            where TWidget : MapWidgetBase<TData>
        {
            // Repeats the base check instead of calling the base Create, because that would build
            // a plain HudType rather than a HudType<TData>. HudType.Create stays callable directly
            // and yields a descriptor without DataType.
            var widgetType = typeof(TWidget);
            D.I?.Assert((!widgetType.IsAbstract && !widgetType.IsGenericType), $"{widgetType} is abstract or generic type");
            return new HudType<TData>(widgetType);
        }
    }

    /// <summary>
    /// One shared descriptor per widget kind. FocusAlpha and the filters match by WidgetType, so
    /// each widget class should appear only once here.
    /// </summary>
    public static class HudTypes
    {
        /// <summary>
        /// Getter-only auto-properties with initializers run once, in textual order, when HudTypes
        /// is first initialized, and every later read returns the same object.
        /// </summary>
        public static HudType<GatheringPointDisplay> LevelInfo { get; } = HudType<GatheringPointDisplay>.Create<MapWidgetLevelInfo>();
        public static HudType<IntelligenceSystem.TaskView> LocalIntelligenceTask { get; } = HudType<IntelligenceSystem.TaskView>.Create<MapWidgetLocalIntelligenceTask>();
        /// <summary>
        /// Unit here means Map.Unit, through the alias declared at the top of the namespace.
        /// </summary>
        public static HudType<Unit> ActivityTop { get; } = HudType<Unit>.Create<MapWidgetActivityTop>();
        public static HudType<Unit> ExpdUnionBase { get; } = HudType<Unit>.Create<MapWidgetExpdUnionBase>();
        public static HudType<Unit> HeroTalentTrail { get; } = HudType<Unit>.Create<MapWidgetHeroTalentTrail>();
        public static HudType<Unit> IntelligenceTask { get; } = HudType<Unit>.Create<MapWidgetIntelligenceTask>();
        public static HudType<Unit> KVKEchoMonster { get; } = HudType<Unit>.Create<MapWidgetKVKEchoMonster>();
        public static HudType<Unit> KvkTemplate { get; } = HudType<Unit>.Create<MapWidgetKvkTemplate>();
        public static HudType<Unit> KVKTower { get; } = HudType<Unit>.Create<MapWidgetKVKTower>();
        public static HudType<Unit> MapMark { get; } = HudType<Unit>.Create<MapWidgetMapMark>();
        public static HudType<Unit> Monster { get; } = HudType<Unit>.Create<MapWidgetMonster>();
        public static HudType<Unit> Monument { get; } = HudType<Unit>.Create<MapWidgetMonument>();
        public static HudType<Unit> MyCity { get; } = HudType<Unit>.Create<MapWidgetMyCity>();
        public static HudType<Unit> Replay { get; } = HudType<Unit>.Create<MapWidgetReplay>();
        public static HudType<Unit> Throne { get; } = HudType<Unit>.Create<MapWidgetThrone>();
        public static HudType<Unit> Troop { get; } = HudType<Unit>.Create<MapWidgetTroop>();
        public static HudType<Unit> UnionPirate { get; } = HudType<Unit>.Create<MapWidgetUnionPirate>();
        public static HudType<Unit> UnionShip { get; } = HudType<Unit>.Create<MapWidgetUnionShip>();
        public static HudType<Unit> UnionTrap { get; } = HudType<Unit>.Create<MapWidgetUnionTrap>();
        public static HudType<Unit> Wonder { get; } = HudType<Unit>.Create<MapWidgetWonder>();
        /// <summary>
        /// TroopSelect and UnionShipSelect are descriptors separate from Troop and UnionShip, with
        /// UnitBindData as their data type, so the compiler keeps their data apart.
        /// </summary>
        public static HudType<UnitBindData> TroopSelect { get; } = HudType<UnitBindData>.Create<MapWidgetTroopSelect>();
        public static HudType<UnitBindData> UnionShipSelect { get; } = HudType<UnitBindData>.Create<MapWidgetUnionShipSelect>();
        public static HudType<FurnitureComp> Counter { get; } = HudType<FurnitureComp>.Create<MapWidgetCounter>();
        public static HudType<FurnitureComp> FurnitureReward { get; } = HudType<FurnitureComp>.Create<MapWidgetFurnitureReward>();
        public static HudType<FurnitureComp> PlayerFunctionFurniture { get; } = HudType<FurnitureComp>.Create<MapWidgetPlayerFunctionFurniture>();
        public static HudType<LocalUnitHandle> ActvBuilding { get; } = HudType<LocalUnitHandle>.Create<MapWidgetActvBuilding>();
        public static HudType<LocalUnitHandle> BuildingInfo { get; } = HudType<LocalUnitHandle>.Create<MapWidgetBuildingInfo>();
        public static HudType<LocalUnitHandle> ReciprocalTreaty { get; } = HudType<LocalUnitHandle>.Create<MapWidgetReciprocalTreaty>();
        public static HudType<LocalUnitHandle> ServerBubble { get; } = HudType<LocalUnitHandle>.Create<MapWidgetServerBubble>();
        public static HudType<LocalUnitHandle> ServerMapKvkSculpture { get; } = HudType<LocalUnitHandle>.Create<MapWidgetServerMapKvkSculpture>();
        public static HudType<LocalUnitHandle> UpHeroBubble { get; } = HudType<LocalUnitHandle>.Create<MapWidgetUpHeroBubble>();
        public static HudType<LocalUnitHandle> Visitor { get; } = HudType<LocalUnitHandle>.Create<MapWidgetVisitor>();
        public static HudType<StallComp> Stall { get; } = HudType<StallComp>.Create<MapWidgetStall>();
        /// <summary>
        /// Fully qualified because the bare name Unit is aliased to Map.Unit; this descriptor takes
        /// Render.Scene.Unit instead.
        /// </summary>
        public static HudType<Render.Scene.Unit> Starfish { get; } = HudType<Render.Scene.Unit>.Create<MapWidgetStarfish>();
        public static HudType<VisitThumbsUpComp> VisitThumbsUp { get; } = HudType<VisitThumbsUpComp>.Create<MapWidgetVisitThumbsUp>();
        public static HudType<GuideBubbleData> GuideBubble { get; } = HudType<GuideBubbleData>.Create<MapWidgetGuideBubble>();
        public static HudType<HUDFightResultData> FightResult { get; } = HudType<HUDFightResultData>.Create<MapWidgetFightResult>();
        public static HudType<MapWidgetCityData> FakeCity { get; } = HudType<MapWidgetCityData>.Create<MapWidgetFakeCity>();
        /// <summary>
        /// The data is a bare long value, so DataType here is System.Int64.
        /// </summary>
        public static HudType<long> ShopSell { get; } = HudType<long>.Create<MapWidgetShopSell>();
    }
}
