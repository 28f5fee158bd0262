using alteria;

namespace Logic
{
    //活动进度礼包状态
    public enum ActivityProgressPackDayStatus
    {
        /// <summary>
        /// These values are stored status codes; Bought is 2.
        /// </summary>
        Lock = 0,
        UnLock = 1,
        Bought = 2
    }

    //聊天消息的状态
    public enum ChatMessageState
    {
        /// <summary>
        /// Sending is zero, so a new message starts as sending.
        /// </summary>
        Sending = 0,
        SendFailed,
        Receive,
    }

    //钓鱼状态
    public enum FishingStatus
    {
        /// <summary>
        /// None is zero, before fishing starts.
        /// </summary>
        None = 0,
        Idle,
        Fishing,
        Catch,
        Victory,
        Defeat
    }
    
    //GM命令跳转类型
    public enum FunctionJumpType
    {
        /// <summary>
        /// Values are stored in configs, so keep gaps such as 11 and 27 to 32 unused unless a
        /// meaning is assigned.
        /// </summary>
        None = 0,
        CraftItem = 1,
        BuyFurnitureWithType=2,
        BuyFurnitureWithCfgID = 3,
        UpgradeBuilding=4,
        UpgradeHero = 5,
        StartIntelligenceTask = 6,//开启情报的过渡处理
        CreateOrJoinUnion=7,//创建或加入联盟
        UseItem = 8,//使用道具 
        JumpGiftPack = 9,//跳转:ShopDataUI
        JumpShop = 10,//跳转:ShopUI
        GuideFish = 12,//指引跳转钓鱼
        GuideBlackMarket = 13,//指引跳转黑市
        GuideIntelligence = 14,//指引跳转情报
        GuideKillRally = 15,//指引跳转击杀熔岩大将
        GuideGathering = 16,//指引跳转采集
        HeroRecruit = 17,//英雄招募
        UnionTech = 18,//跳转联盟科技
        JumpHome = 19,//跳转家园
        JumpVip = 20,//打开Vip界面的 VipTequanUI
        TechResearch = 21,//跳转科技研究界面
        UnionDonate = 22,//捐赠
        DateEvent = 23,//约会事件
        JumpActivity = 24,//跳转到活动
        JumpBuyableVip = 25, //跳转付费VIP
        JumpShipMaterial = 26,//跳转打造船体材料 MaterialCollectDataUI
        JumpMemoryList = 33,//跳转倾心图鉴界面
        /// <summary>
        /// Parameters are the panel id followed by sub-panel ids.
        /// </summary>
        OpenPanelByIDs = 36,//指定面板[iPanelId, iSubPanelIds][int, ...int]
        /// <summary>
        /// Parameters are the panel id, the tab id, then more ints.
        /// </summary>
        OpenPanelTabs = 37,//指定大类，打开对应的面板[iPanelId, iTabId, ...int]
        UpgradeHeroStar = 38,//英雄升星
        OpenExpdSenceUI = 39,//探险
        OpenActvUI = 40, //打开活动界面 ActvMainUI
        
        /// <summary>
        /// Values from 1001 are map jumps, kept apart from the UI jumps.
        /// </summary>
        ViewTroop = 1001,//查看舰队
        OpenFunctionPanel = 1002,//打开具体的面板
        ViewGatheringUnit =1003,//查看采集单元
        ViewRallyMonster = 1004,//查看熔岩大将
    }
}
