/*
 * Integer load orders for scene systems and the string names of scene systems. Orders are spread
 * across -1000 to 1000, and the gaps between them leave room for new systems.
 */
namespace MapCommon
{
	/// <summary>
	/// Scene 组件加载顺序， 小号的先加载
	/// </summary>
	public static class SceneSystemOrder
	{
		/// <summary>
		/// Lower bound of the range; every named order lies between this and MAX_SYSTEM_ORDER.
		/// </summary>
		public const int MIN_SYSTEM_ORDER = -1000;
		/// <summary>
		/// Messaging, timers and time cycle come first, ten apart, ahead of the Unity scene, effect
		/// and camera systems.
		/// </summary>
		public const int MSG_SYSTEM = -990;
		public const int TIMER_SYSTEM = -980;
		public const int TIME_CYCLE_SYSTEM = -970;
		public const int UNITY_SCENE_SYSTEM = -960;
		public const int EFFECT_SYSTEM = -950;
		public const int WORLD_CAMERA_SYSTEM = -940;
		/// <summary>
		/// Navigation at -890 precedes location at -880, which AOI at -870 must follow.
		/// </summary>
		public const int NAV_SYSTEM = -890;
		public const int LOCATION_SYSTEM = -880;
		/// <summary>
		/// 这个一定要在LocationSystem之后，因为要扣除障碍物占用的范围都要在LocationSystem系统初始化完成后执行
		/// </summary>
		public const int AOI_SYSTEM = -870;
		/// <summary>
		/// Unit system at -500 comes after all map infrastructure; the expedition systems use
		/// consecutive values from -495 to -492, so a new system cannot fit between them.
		/// </summary>
		public const int UNIT_SYSTEM = -500;
		public const int EXPD_SYSTEM = -495;
		public const int EXPD_LOG_SYSTEM = -494;
		public const int EXPD_TILE_SYSTEM = -493;
		public const int EXPD_MONSTER_SYSTEM = -492;
		public const int CITY_SYSTEM = -490;
		public const int STATIC_UNIT_CREATE_SYSTEM = -480;
		public const int WONDER_SYSTEM = -470;
		/// <summary>
		/// Rally monster at -450 is the last named order, far below MAX_SYSTEM_ORDER.
		/// </summary>
		public const int RALLY_MONSTER_SYSTEM = -450;
		public const int MAX_SYSTEM_ORDER = 1000;
	}
	
	/// <summary>
	/// String keys for scene systems; every entry except CROSS_SYSTEM and VIEW_SYSTEM also has an
	/// order constant in SceneSystemOrder.
	/// </summary>
	public static class SceneSystemName
	{
		public const string CITY_SYSTEM = "CitySystem";
		public const string AOI_SYSTEM = "AOISystem";
		public const string WONDER_SYSTEM = "WonderSystem";
		public const string RALLY_MONSTER_SYSTEM = "RallyMonsterSystem";
		public const string STATIC_UNIT_CREATE_SYSTEM = "StaticUnitCreateSystem";
		public const string NAV_SYSTEM = "NavSystem";
		public const string LOCATION_SYSTEM = "LocationSystem";
		public const string CROSS_SYSTEM = "CrossSystem";
		public const string EXPD_SYSTEM = "ExpdSystem";
		public const string VIEW_SYSTEM = "ViewSystem";
	}
}
