namespace GameCommon
{
    namespace Const
    {
        /// <summary>
        /// 功能ID模块表
        /// 这里的功能ID与世界等级表中的解锁项对应
        /// </summary>
        public enum FunctionType
        {
            None = 0,

            //=========================================
            // 玩法功能：1001-3000
            //=========================================
            Refuse = 1001, //拒绝
            Chatter = 1002, //闲聊
            Advice = 1003, //建议
            MarkUps = 1004, //提价
            Discount = 1005, //打折
            Design = 1006, //设计
            Warehouse = 1007, //仓库
            Character = 1008, //角色页面
            Town = 1009, //城镇页面
            MysteryShop = 1010, //神秘商店
            Shop = 1011, //商店页面
            NewbieTask = 1012, //新手任务
            Menu = 1013, //菜单入口
            Adventure = 1014, //冒险页面
            MakeSlot = 1015, //商业插槽
            AdventureSlot = 1016, //冒险插槽
            /// <summary>
            /// 1017 and 1018 are not used.
            /// </summary>
            Expand = 1019, //店面扩建
            MakeSpeedUp = 1020, //锻造加速
            RedPoint = 1021, //红点系统
            Activity = 1022, //活动界面
            WorldMap = 1023, //世界地图
            VisitorVisitFurniture = 1024, //借过此处——垫脚
            VisitorDining = 1025, //顾客吃东西
            VisitorDrinkVisitFurniture = 1026, //顾客街舞（增加逻辑借过动画文件的顾客喝酒糗事）
            VisitorDrunk = 1027, //顾客喝醉
            VisitorQuarrel = 1028, //顾客吵架
            VisitorBrawl = 1029, //顾客打架
            DailyTask = 1030, //日常任务
            ShopCustomerNotShopping = 1031, //顾客不购物
            Chat = 1032, //聊天
            CrossServerChat = 1033, //跨服聊天
            AllianceChat = 1034, //联盟聊天
            PrivateChat = 1035, //私聊
            Union = 1036, //工会
            PlayerHeadImage = 1037, //玩家头像
            PlayerHeadFrame = 1038, //玩家头像框
            PlayerChangeName = 1039, //玩家改名
            Mail = 1040, //邮件
            Intelligence = 1041, //情报
            Recharge = 1042, //充值
            GemsShop = 1043, //钻石商店
            Marquee = 1044, //跑马灯
            ToDoList = 1045, //代办事项
            PlayerHeroDisplay = 1046, //玩家英雄展示
            GloryRank = 1047, //荣耀排行榜
            Rally = 1048, //集结
            Idle = 1049, //闲置
            IdleIncome = 1050, //闲置收益
            GuildGift = 1051, //公会祭坛
            PlayerPower = 1052, //玩家战力
            StarFish = 1053, //海星
            WorldTrend = 1054, //世界动态
            Vip = 1055, //Vip界面
            Like = 1056, //点赞好友
            BlackMarket = 1057, //黑市商店
            Ledger = 1058, //账本
            ActiveSkill = 1059, //主动技能
            Ship = 1060, //船只系统
            TavernUpgrade = 1061,//酒馆升级
            RallyStation = 1062, // 集结据点
            RallyHelp = 1063, // 集结援助
            RechargeGems = 1064, // 钻石购买
            GiftCommon = 1065, // 礼包
            WeeklyCard = 1066, // 周卡
            GrowthFund = 1067, // 成长基金
            MapMark = 1068, //地图标记
            Popularity = 1069, // 人气
            SecondBuildingQueue = 1070, //第二队建筑队列
            SoldierUpgrade = 1071, //士兵升级科技
            DailyPack = 1072, //日常礼包
            TreatPack = 1073, //贵宾礼包
            SoldierPack = 1074, //兵种礼包
            Arena = 1075, //竞技场
            DateEvent = 1076, //团建
            Memory = 1077, //回忆
            VisitorBuyHighQualityGoods = 1078, //顾客购买限定商品行为
            SoldierEnhance = 1079, //士兵强化科技
            TryOutHero = 1080, //英雄试用
            MemorialCard = 1081, //纪念卡
            Route = 1082, //路线
            Stall = 1083, //摆摊配置
            WeekPack = 1084, //周限定礼包
            ShipPartsModification = 1085, //船部位升级
            ShipSkill = 1086, // 船技能
            TavernSkinPreviewBtn = 1087, // 酒馆换皮功能
            MemorialCardPop = 1088, // 纪念卡活动弹窗
            MakeTabUnlock = 1089, // 生产类型图标
            PackGift = 1090,//时效礼包
            ProductToadyNo = 1091,//商品今日不展示
            DailyRankMatch = 1092, // 每日排位赛
            FindUnderpants = 1093, // 猫咪寻内裤
            HeroStickers = 1094,//头贴活动
            PirateInvasionWarning = 1095, //海盗警告（红鲷鱼亭）
            // The to-do list's troop slot opens these panels; the code gives no values, so they follow the last.
            IntelligenceTroop = 1096,
            March = 1097,

            //=========================================
            // 显示框：8000-8999
            //=========================================
            SpecialEventSellCommodity = 8000, // 主动出售某个子商品
            SpecialEventDialogue = 8001, // 借过此处 垫脚的时候冒泡

            //=========================================
            // 引导动画：9000-10000
            //=========================================
            GuideAnimation = 9000,

            //=========================================
            // 下载检查：9999
            //=========================================
            Download = 9999,
        }

        public enum FunctionLimitType
        {
            /// <summary>
            /// 无
            /// </summary>
            None = 0,

            /// <summary>
            /// 玩家等级
            /// </summary>
            PlayerLevel = 1,

            /// <summary>
            /// 解锁章节
            /// </summary>
            ChapterTask = 2,

            /// <summary>
            /// 加入联盟
            /// </summary>
            JoinUnion = 3,

            /// <summary>
            /// 时间限制
            /// </summary>
            TimeLimit = 4,

            /// <summary>
            /// 任务解锁
            /// </summary>
            TaskLimit = 5,

            /// <summary>
            /// Max equals 6, one past the last limit type.
            /// </summary>
            Max,
        }
    }
}
