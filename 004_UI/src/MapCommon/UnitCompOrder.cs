/*
 * Integer load orders for unit components, most derived from MIN or MAX so their gaps stay fixed,
 * plus string names of unit components. The resolved values are TIME -499, CITY -490, NUMERIC
 * -489, DISPLAY -488, WONDER 100, WONDER_SCORE 101, AOI 498 and VIEW 499.
 */
namespace MapCommon
{
	public static class UnitCompOrder
	{
		// 组件加载顺序， 小号的先加载,防止组件中心不能找到引用的unit组件导致不同步错误
		public const int MIN_COMP_ORDER = -500;
		// time组件一定要在其他组件前面，其他组件可能会需要获取到当前时间
		public const int TIME_COMP_ORDER = MIN_COMP_ORDER + 1;
		/// <summary>
		/// CITY sits ten above the minimum at -490; NUMERIC and DISPLAY are defined from it, so
		/// moving CITY moves both while keeping numeric before display.
		/// </summary>
		public const int CITY_COMP_ORDER = MIN_COMP_ORDER + 10;
		// numeric组件一定要在display组件前面， 展示组件需要获取到对应的数值， 需要把数值组件放在展示组件前面
		public const int NUMERIC_COMP_ORDER = CITY_COMP_ORDER + 1;
		public const int DISPLAY_COMP_ORDER = CITY_COMP_ORDER + 2;
		/// <summary>
		/// Wonder orders are absolute values, 100 and 101, not derived from the bounds.
		/// </summary>
		public const int WONDER_COMP_ORDER = 100;
		public const int WONDER_SCORE_COMP_ORDER = WONDER_COMP_ORDER + 1;
		/// <summary>
		/// AOI resolves to 498 and VIEW to 499, the last two slots below MAX_COMP_ORDER; C#
		/// constants may refer to MAX_COMP_ORDER even though it is declared after them.
		/// </summary>
		public const int AOI_COMP_ORDER = MAX_COMP_ORDER - 2;
		public const int VIEW_COMP_ORDER = MAX_COMP_ORDER - 1;
		public const int MAX_COMP_ORDER = 500;
	}
	
	/// <summary>
	/// String keys for unit components; of these only AOI, CITY, NUMERIC, VIEW and WONDER also have
	/// an order constant in UnitCompOrder.
	/// </summary>
	public static class UnitCompName
	{
		public const string AOI_COMP = "AOIComp";
		public const string CITY_COMP = "CityComp";
		public const string EXPLORE_COMP = "ExploreComp";
		public const string MONSTER_COMP = "MonsterComp";
		public const string NUMERIC_COMP = "NumericComp";
		public const string OBSTACLE_COMP = "ObstacleComp";
		public const string SURROUND_POINT_COMP = "SurroundPointComp";
		public const string TROOP_COMP = "TroopComp";
		public const string TROOP_TARGETS_COMP = "TroopTargetsComp";
		public const string UNION_TRAP_COMP = "UnionTrapComp";
		public const string VIEW_COMP = "ViewComp";
		public const string WONDER_COMP = "WonderComp";
		public const string REPLAY_COMP = "ReplayComp";
		public const string FORMULA_ADAPTER_COMP = "FormulaAdapterComp";
		public const string UNION_SHIP_COMP = "UnionShipComp";
		public const string UNION_PIRATE_COMP = "UnionPirateComp";
		public const string EXPD_UNION_BASE = "ExpdUnionBaseComp";
		public const string EXPD_TP_COMP = "ExpdTpComp";
		
		public const string BUILDING_BATTLE_TROOP_COMP = "BuildingBattleTroopComp";
	}
}
