using Render.LOD;
namespace Render.Scene
{
    /// <summary>
    /// 城市场景所需物体的单位类型
    /// </summary>
    public static class UnitTypes
    {
        /// <summary>
        /// Values run from 1 with no gaps; a new kind should take the next free number.
        /// </summary>
        public const int CUSTOMER = 1;
        public const int GUIDE_NPC = 2;
        public const int STARFISH_NPC = 3;
        public const int FURNITURE = 4;    //-- 家具
        public const int ROOM = 5;         //-- 主家具
        public const int TOWN_BUILDING = 6;//-- 城镇建筑物
        public const int STALL = 7;        //-- 摊位
        public const int SERVER_BUBBLE = 8;// -- 客服气泡
        public const int THIEF = 9;        //-- 小偷NPC
        public const int UPHERO = 10;       // 招募名士
        public const int RECIPROCAL_TREATY = 11;   // 互惠条约
        public const int ACTIVITY_BUILDING = 12;   // 活动建筑物
    }
    
    /// <summary>
    /// 碰撞类型
    /// </summary>
    public static class ColliderTypes
    {
        /// <summary>
        /// This is the only collider kind defined so far.
        /// </summary>
        public const int UNIT_MOVE = 1;
    }

    /// <summary>
    /// No member has an explicit value, so inserting one in the middle shifts the values of
    /// everything after it.
    /// </summary>
    public enum GameCameraType
    {
        Guide,              // 引导镜头
        Normal,             // 默认镜头
        Edit,               // 编辑镜头
        EditWall,           // 编辑墙体
        Expansion,          // 扩建
        EditWallSkin,       // 编辑墙体皮肤
        WorldMap,           // 世界地图
        GuideAnimation,     // 引导动画
        City,               // 主城
        CityVerticalView,   // 主城竖屏视角
        ServerMap,          // 服务器地图
        EditWallPaper,      // 编辑壁纸
        ExpdMap,            // 探险地图
        RoomArea,           // named by BuildStateChangeManager; no other code gives its place
    }

    /// <summary>
    /// 处理 Map 的活动状态切换
    /// </summary>
    public interface IHandleActive
    {
        /// <summary>
        /// Called with true when the map becomes active and false when it goes inactive.
        /// </summary>
        void HandleActive(bool active);
    }

    /// <summary>
    /// 场景构建器（挂载在系统场景的功能脚本上）
    /// </summary>
    public interface ISceneBuilder
    {
        /// <summary>
        /// 构建场景
        /// </summary>
        /// <param name="scene"></param>
        void Build(Scene scene);
    }

    /// <summary>
    /// 场景加载器（挂载在加载场景的功能脚本上）
    /// </summary>
    public interface ISceneLoader
    {
        /// <summary>
        /// 该场景的资源加载完成后，是否自动进入该场景（true ，自动启用该场景， false ，等待外部进行明确指令）
        /// </summary>
        bool AllowSceneActivation { set; }

        /// <summary>
        /// 切换进入其他场景时，是否保留该场景（true ，不卸载， false ，卸载）
        /// </summary>
        bool RetainsSceneWhenDestroy { set; }
    }
    
    /// <summary>
    /// Customer selection can be stepped forward and back; callers should check CanSwitchCustomer
    /// before stepping.
    /// </summary>
    public interface IShopCounter
    {
        event System.Action OnCustomerCountChanged;
        event System.Action OnSelectCustomer;
        long SelectedCustomerID { get; }
        UI.MapWidgetShopSell CustomerHUD { get; }
        bool CanSwitchCustomer();
        void SelectPrevCustomer();
        void SelectNextCustomer();
    }

    public interface IUnitSelectResponder
    {
        /// <summary>
        /// Receives the unit that was selected.
        /// </summary>
        void OnRespond(Unit unit);
    }
}
