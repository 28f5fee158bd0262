// 本文件为自动生成，请不要手动修改
namespace Game.Config
{
    /// <summary>
    /// Holds nothing but public const string keys, with no methods, fields or state. Each literal
    /// is spelled exactly like its own field name, DK_ prefix included, so nameof on a field and
    /// the field's value give the same text. Because these are const, the C# compiler copies each
    /// literal into every caller. A changed value reaches another assembly only when that assembly
    /// is rebuilt. The class is not static, so it can be instantiated, but an instance carries no
    /// data.
    /// </summary>
    public class DisplayKeyConfig
    {
        /// <summary>
        /// Like every key below, this value repeats its field name. Text read at run time, such as
        /// DK_img_Activity_bg_invasion, can therefore be matched back to this field by comparing
        /// against the field name.
        /// </summary>
        public const string DK_img_Activity_bg_invasion = "DK_img_Activity_bg_invasion"; //invasion_boss背景图首页用
        /// <summary>
        /// DK_icon_build and DK_icon_building_rallycap share the stem DK_icon_buil. A prefix test
        /// on DK_icon_build matches this key and also DK_icon_building_slot and
        /// DK_icon_building_rallycap, so exact equality is needed to pick this one.
        /// </summary>
        public const string DK_icon_build = "DK_icon_build"; //building_icon
        public const string DK_Expd_Throne_mini = "DK_Expd_Throne_mini"; //王座SDBin池行旅城市缩小图
        public const string DK_icon_global_health = "DK_icon_global_health"; //global_icon_hp图标
        /// <summary>
        /// These four keys differ only in the last word: blue, green, orange or purple. Appending a
        /// colour word to DK_Fx_UIGoods_quality_ gives a key from this class only for those four
        /// words. For example, red gives text that matches no constant here.
        /// </summary>
        public const string DK_Fx_UIGoods_quality_blue = "DK_Fx_UIGoods_quality_blue";
        public const string DK_Fx_UIGoods_quality_green = "DK_Fx_UIGoods_quality_green";
        public const string DK_Fx_UIGoods_quality_orange = "DK_Fx_UIGoods_quality_orange";
        public const string DK_Fx_UIGoods_quality_purple = "DK_Fx_UIGoods_quality_purple";
        /// <summary>
        /// Since each key is a compile-time constant, it can serve as a case label in a switch over
        /// a key string. A static readonly field could not be used that way.
        /// </summary>
        public const string DK_FX_Fire_01 = "DK_FX_Fire_01"; //FX_Fire_01
        public const string DK_Shield_01 = "DK_Shield_01"; //FireShield_01 消除失火Buff时转移过去
        /// <summary>
        /// DK_Teleport_01 and DK_Teleport_02 differ only in the two-digit suffix. A number turned
        /// into text must be zero-padded: 2 formatted with "D2" gives "02", which matches the
        /// second key, while plain ToString gives "2", which matches neither.
        /// </summary>
        public const string DK_Teleport_01 = "DK_Teleport_01"; //sdbin的传送门特效3d
        public const string DK_Teleport_02 = "DK_Teleport_02"; //移民的传送门特效2d
        public const string DK_TeleportCityBkg = "DK_TeleportCityBkg"; //传送组件的背景图
        public const string DK_map_success_3d = "DK_map_success_3d"; //全局探索完成
        public const string DK_FX_CityRepair = "DK_FX_CityRepair"; //城市修复中的粒子特效预制体
        public const string DK_Boat_Speed_Up = "DK_Boat_Speed_Up"; //如果中途上升了速度类buff需要播放这个特效
        public const string DK_FX_Tavern_levelup = "DK_FX_Tavern_levelup"; //toxcillary_lvup酒馆升级特益
        public const string DK_FX_Building_Construction = "DK_FX_Building_Construction"; //FX_Building_Construction通用升级打锤特效
        public const string DK_FX_Building_Success = "DK_FX_Building_Success"; //FX_Building_Success，军队主基地的升级用的特效
        public const string DK_FlagShipRange = "DK_FlagShipRange"; //FlagshipRange 球形的船巡逻范围示意物
        public const string DK_Boat_Wake_Particles_UnionShip = "DK_Boat_Wake_Particles_UnionShip"; //盟军大船航行路径
        public const string DK_Win_FX_1_BlackMarket = "DK_Win_FX_1_BlackMarket"; //烟雾提示特效
        public const string DK_Teleport_Safe_Area = "DK_Teleport_Safe_Area"; //TeleportSafe_Area
        public const string DK_FX_idle_sculpture_Tornado = "DK_FX_idle_sculpture_Tornado"; //FX_idle_sculpture_Tornado
        public const string DK_Fx_Common_Ship_Move = "DK_Fx_Common_Ship_Move";
        /// <summary>
        /// The eight DK_Fx_baoxiang_open keys pair each of four colours with a plain form and a
        /// _short form. For blue, the pair is DK_Fx_baoxiang_open_blue and
        /// DK_Fx_baoxiang_open_blue_short, and green, orange and purple follow the same pattern.
        /// Appending _short to a plain key always gives its partner.
        /// </summary>
        public const string DK_Fx_baoxiang_open_blue = "DK_Fx_baoxiang_open_blue";
        public const string DK_Fx_baoxiang_open_blue_short = "DK_Fx_baoxiang_open_blue_short";
        public const string DK_Fx_baoxiang_open_green = "DK_Fx_baoxiang_open_green";
        public const string DK_Fx_baoxiang_open_green_short = "DK_Fx_baoxiang_open_green_short";
        public const string DK_Fx_baoxiang_open_orange = "DK_Fx_baoxiang_open_orange";
        public const string DK_Fx_baoxiang_open_orange_short = "DK_Fx_baoxiang_open_orange_short";
        public const string DK_Fx_baoxiang_open_purple = "DK_Fx_baoxiang_open_purple";
        public const string DK_Fx_baoxiang_open_purple_short = "DK_Fx_baoxiang_open_purple_short";
        public const string DK_Fx_Glow_Flash = "DK_Fx_Glow_Flash";
        public const string DK_Fx_KVK_teleportation = "DK_Fx_KVK_teleportation"; //跨服传送active动画表现
        public const string DK_Select_1 = "DK_Select_1";
        public const string DK_ui_jinducao_up = "DK_ui_jinducao_up"; //UI_jinducao_UP
        /// <summary>
        /// Only the background numbers 01, 02, 04, 05, 06, 07, 09 and 10 have a constant here,
        /// eight in all. A key built from any other number, such as 03 or 08, matches none of them.
        /// </summary>
        public const string DK_Icon_AllianceSymbol_Bg01 = "DK_Icon_AllianceSymbol_Bg01";
        public const string DK_Icon_AllianceSymbol_Bg02 = "DK_Icon_AllianceSymbol_Bg02";
        public const string DK_Icon_AllianceSymbol_Bg04 = "DK_Icon_AllianceSymbol_Bg04";
        public const string DK_Icon_AllianceSymbol_Bg05 = "DK_Icon_AllianceSymbol_Bg05";
        public const string DK_Icon_AllianceSymbol_Bg06 = "DK_Icon_AllianceSymbol_Bg06";
        public const string DK_Icon_AllianceSymbol_Bg07 = "DK_Icon_AllianceSymbol_Bg07";
        public const string DK_Icon_AllianceSymbol_Bg09 = "DK_Icon_AllianceSymbol_Bg09";
        public const string DK_Icon_AllianceSymbol_Bg10 = "DK_Icon_AllianceSymbol_Bg10";
        /// <summary>
        /// The symbol keys run without a break from 01 to 13, thirteen in all, each padded to two
        /// digits. Number 3 formatted with "D2" gives DK_Icon_AllianceSymbol_Symbol03, while 14 or
        /// an unpadded 3 matches nothing here.
        /// </summary>
        public const string DK_Icon_AllianceSymbol_Symbol01 = "DK_Icon_AllianceSymbol_Symbol01";
        public const string DK_Icon_AllianceSymbol_Symbol02 = "DK_Icon_AllianceSymbol_Symbol02";
        public const string DK_Icon_AllianceSymbol_Symbol03 = "DK_Icon_AllianceSymbol_Symbol03";
        public const string DK_Icon_AllianceSymbol_Symbol04 = "DK_Icon_AllianceSymbol_Symbol04";
        public const string DK_Icon_AllianceSymbol_Symbol05 = "DK_Icon_AllianceSymbol_Symbol05";
        public const string DK_Icon_AllianceSymbol_Symbol06 = "DK_Icon_AllianceSymbol_Symbol06";
        public const string DK_Icon_AllianceSymbol_Symbol07 = "DK_Icon_AllianceSymbol_Symbol07";
        public const string DK_Icon_AllianceSymbol_Symbol08 = "DK_Icon_AllianceSymbol_Symbol08";
        public const string DK_Icon_AllianceSymbol_Symbol09 = "DK_Icon_AllianceSymbol_Symbol09";
        public const string DK_Icon_AllianceSymbol_Symbol10 = "DK_Icon_AllianceSymbol_Symbol10";
        public const string DK_Icon_AllianceSymbol_Symbol11 = "DK_Icon_AllianceSymbol_Symbol11";
        public const string DK_Icon_AllianceSymbol_Symbol12 = "DK_Icon_AllianceSymbol_Symbol12";
        public const string DK_Icon_AllianceSymbol_Symbol13 = "DK_Icon_AllianceSymbol_Symbol13";
        public const string DK_Stall = "DK_Stall"; //展览配置
        public const string DK_icon_item_drawcard = "DK_icon_item_drawcard";
        /// <summary>
        /// Only the suffixes 2, 3 and 4 exist for the DK_Icon_Yingxiaong_Suipianbai stem in this
        /// class. A number outside that range, such as 1 or 5, appended to the stem matches no
        /// constant.
        /// </summary>
        public const string DK_Icon_Yingxiaong_Suipianbai2 = "DK_Icon_Yingxiaong_Suipianbai2"; //道具icon，碎片白2，道具id：15100722
        public const string DK_Icon_Yingxiaong_Suipianbai3 = "DK_Icon_Yingxiaong_Suipianbai3"; //道具icon，碎片白3，道具id：15100723
        public const string DK_Icon_Yingxiaong_Suipianbai4 = "DK_Icon_Yingxiaong_Suipianbai4"; //道具icon，碎片白4，道具id：15100724
        public const string DK_Icon_speedup_normal = "DK_Icon_speedup_normal"; //常规加速
        public const string DK_Icon_speedup_jz = "DK_Icon_speedup_jz"; //炼金加速
        public const string DK_Icon_speedup_xl = "DK_Icon_speedup_xl"; //训练加速
        public const string DK_Icon_speedup_kj = "DK_Icon_speedup_kj"; //科研加速
        public const string DK_Icon_speedup_zl = "DK_Icon_speedup_zl"; //治疗加速
        /// <summary>
        /// The value holds only the key text. The several item ids in the trailing note are not
        /// encoded in it, so code that starts from an item id needs its own mapping to reach this
        /// key.
        /// </summary>
        public const string DK_icon_guild_trap_item = "DK_icon_guild_trap_item"; //道具icon_陷阱 35800101,35800301,35800102
        public const string DK_icon_island_transfer_3 = "DK_icon_island_transfer_3"; //岛屿转移 适用于35900002
        /// <summary>
        /// DK_UI_img_battle_headBG is a prefix of DK_UI_img_battle_headBG1 on the next line. A
        /// StartsWith test on the shorter key matches both, so only exact equality tells them
        /// apart.
        /// </summary>
        public const string DK_UI_img_battle_headBG = "DK_UI_img_battle_headBG"; //UI_img_battle_headBG
        public const string DK_UI_img_battle_headBG1 = "DK_UI_img_battle_headBG1"; //战斗结束界面/战斗录像战报中动态的底板
        /// <summary>
        /// Only the suffixes 1 and 3 are declared for DK_UI_img_battle_loading. Building the key
        /// from the number 2 gives text that has no constant in this class.
        /// </summary>
        public const string DK_UI_img_battle_loading1 = "DK_UI_img_battle_loading1"; //战斗统计界面战船卡片关卡的图标，以及敌方将领的图标都在这个atlas中的这个图集里
        public const string DK_UI_img_battle_loading3 = "DK_UI_img_battle_loading3"; //战斗界面飞机技能的图标，目前在战斗统计界面中用到了
        public const string DK_img_cm_Att_icon_fangyu = "DK_img_cm_Att_icon_fangyu";
        public const string DK_img_cm_Att_icon_gongji = "DK_img_cm_Att_icon_gongji";
        /// <summary>
        /// These five keys end in Blue, Green, Organe, Pupple and White exactly as written. A key
        /// assembled from a colour word matches one of them only when the word is spelled the same
        /// way, since comparison is ordinal.
        /// </summary>
        public const string DK_Outline2DBlue = "DK_Outline2DBlue";
        public const string DK_Outline2DGreen = "DK_Outline2DGreen";
        public const string DK_Outline2DOrgane = "DK_Outline2DOrgane";
        public const string DK_Outline2DPupple = "DK_Outline2DPupple";
        public const string DK_Outline2DWhite = "DK_Outline2DWhite";
        /// <summary>
        /// DK_ExpdTerritory is a prefix of DK_ExpdTerritoryOutLine and of the three
        /// DK_ExpdTerritoryFade keys further down. Prefix matching on it would select four keys
        /// besides itself.
        /// </summary>
        public const string DK_ExpdLand = "DK_ExpdLand";
        public const string DK_ExpdTileLine = "DK_ExpdTileLine";
        public const string DK_ExpdTerritory = "DK_ExpdTerritory";
        public const string DK_ExpdTerritoryOutLine = "DK_ExpdTerritoryOutLine";
        public const string DK_GhostShip01 = "DK_GhostShip01";
        public const string DK_TroopCloneShadow = "DK_TroopCloneShadow";
        public const string DK_RenderTexture_Premul = "DK_RenderTexture_Premul";
        public const string DK_img_remember_icon_bg_2 = "DK_img_remember_icon_bg_2";
        public const string DK_img_remember_bg_white = "DK_img_remember_bg_white";
        /// <summary>
        /// The DK_icon_global_ keys for craft, furniture, guild, inventory, quest, rest, timer and
        /// trade are declared in alphabetical order. Their order carries no meaning beyond that.
        /// </summary>
        public const string DK_icon_global_craft = "DK_icon_global_craft"; //global_icon_craft图标
        public const string DK_icon_global_furniture = "DK_icon_global_furniture"; //global_icon_furniture图标
        public const string DK_icon_global_guild = "DK_icon_global_guild"; //global_icon_guild图标
        public const string DK_icon_global_inventory = "DK_icon_global_inventory"; //global_icon_inventory图标
        public const string DK_icon_global_quest = "DK_icon_global_quest"; //global_icon_quest图标
        public const string DK_icon_global_rest = "DK_icon_global_rest"; //global_icon_rest图标
        public const string DK_icon_global_timer = "DK_icon_global_timer"; //global_icon_timer图标
        public const string DK_icon_global_trade = "DK_icon_global_trade"; //global_icon_trade图标
        /// <summary>
        /// The three DK_icon_shop_price_ keys end in discount, remain and surcharge. A caller
        /// choosing one from a price state must map each state to one of these three suffixes. Any
        /// other suffix yields text with no constant here.
        /// </summary>
        public const string DK_icon_shop_price_discount = "DK_icon_shop_price_discount"; //折扣中价格显示图标
        public const string DK_icon_shop_price_remain = "DK_icon_shop_price_remain"; //折扣后价格显示图标
        public const string DK_icon_shop_price_surcharge = "DK_icon_shop_price_surcharge"; //加价中价格显示图标
        public const string DK_img_global_shopexpansion = "DK_img_global_shopexpansion"; //商铺扩建图标
        public const string DK_icon_global_gold = "DK_icon_global_gold"; //金币图标
        public const string DK_Icon_pier_attribute = "DK_Icon_pier_attribute"; //现有码头后，该图片消失
        public const string DK_Icon_hospital_attribute = "DK_Icon_hospital_attribute"; //现有医院后，该图片消失
        public const string DK_icon_research = "DK_icon_research"; //研究icon
        public const string DK_icon_building_rallycap = "DK_icon_building_rallycap"; //编队上限图标
        /// <summary>
        /// The six DK_icon_wt_function_rally_ keys are numbered from 1 to 6, with no 0. An index
        /// counted from zero must have one added: index 0 becomes rally_1, and index 5 becomes
        /// rally_6.
        /// </summary>
        public const string DK_icon_wt_function_rally_1 = "DK_icon_wt_function_rally_1"; //通往编队建筑
        public const string DK_icon_wt_function_rally_2 = "DK_icon_wt_function_rally_2"; //通往编队科技
        public const string DK_icon_wt_function_rally_3 = "DK_icon_wt_function_rally_3"; //通往编队战报
        public const string DK_icon_wt_function_rally_4 = "DK_icon_wt_function_rally_4"; //通往编队战船
        public const string DK_icon_wt_function_rally_5 = "DK_icon_wt_function_rally_5"; //通往编队将领
        public const string DK_icon_wt_function_rally_6 = "DK_icon_wt_function_rally_6"; //通往编队研究
        /// <summary>
        /// The wpnder group runs from 1 to 3 and the sea group below runs from 1 to 2, both
        /// starting at 1. The stems are spelled exactly as written, and a key built with a
        /// different stem matches nothing.
        /// </summary>
        public const string DK_icon_wt_function_wpnder_1 = "DK_icon_wt_function_wpnder_1"; //通往使用法阵造钱
        public const string DK_icon_wt_function_wpnder_2 = "DK_icon_wt_function_wpnder_2"; //通往使用法阵恢复
        public const string DK_icon_wt_function_wpnder_3 = "DK_icon_wt_function_wpnder_3"; //通往建造破冰船
        public const string DK_icon_wt_function_sea_1 = "DK_icon_wt_function_sea_1"; //通往建造枪炮舰长
        public const string DK_icon_wt_function_sea_2 = "DK_icon_wt_function_sea_2"; //通往快速救援
        public const string DK_icon_global_dragoninvasion_airshippower = "DK_icon_global_dragoninvasion_airshippower";
        public const string DK_icon_building_slot = "DK_icon_building_slot"; //建筑个数图标
        public const string DK_icon_actv_calendar = "DK_icon_actv_calendar"; //活动日历图标
        /// <summary>
        /// For DK_img_Main_activity_icon_, only the numbers 4 and 1 are declared, and in that
        /// order. The other numbers in between have no key here.
        /// </summary>
        public const string DK_img_Main_activity_icon_4 = "DK_img_Main_activity_icon_4"; //设置界面--帮助
        public const string DK_img_Main_activity_icon_1 = "DK_img_Main_activity_icon_1"; //设置界面--反馈
        public const string DK_img_cm_icon_gangkoukeji = "DK_img_cm_icon_gangkoukeji"; //蓝图 码头科技
        public const string DK_Icon_expd_grid_head = "DK_Icon_expd_grid_head";
        public const string DK_img_icon_property_58 = "DK_img_icon_property_58";
        public const string DK_img_architecture_icon_StarRating01 = "DK_img_architecture_icon_StarRating01";
        /// <summary>
        /// Of the eight character keys in this run, seven share the DK_Role_ prefix, but
        /// DK_Salesperson does not. A filter on the text DK_Role_ leaves it out, and so does the
        /// later DK_Role_Thief filter only if that filter tests something else.
        /// </summary>
        public const string DK_Role_Pirate = "DK_Role_Pirate";
        public const string DK_Role_Waiter = "DK_Role_Waiter";
        public const string DK_Role_Barbecue = "DK_Role_Barbecue";
        public const string DK_Role_Seagull = "DK_Role_Seagull";
        public const string DK_Salesperson = "DK_Salesperson";
        public const string DK_Role_Dancer = "DK_Role_Dancer";
        public const string DK_Role_Bunny = "DK_Role_Bunny";
        public const string DK_Role_Bartender = "DK_Role_Bartender";
        public const string DK_PirateShip_01 = "DK_PirateShip_01";
        public const string DK_KVK_Fight_wonder_Floor = "DK_KVK_Fight_wonder_Floor"; //跨服宝藏奇迹二次展示时的纹理底座
        public const string DK_ServerMap_Sculpture = "DK_ServerMap_Sculpture"; //服务器主界面上方环绕的雕像
        public const string DK_Homeland_Kvk_03 = "DK_Homeland_Kvk_03";
        public const string DK_Role_Thief = "DK_Role_Thief";
        /// <summary>
        /// DK_Role_Bunny_Skill begins with the full text of DK_Role_Bunny. A StartsWith test on
        /// DK_Role_Bunny returns true for both keys, so code must use equality to tell the
        /// character key from the skill key.
        /// </summary>
        public const string DK_Role_Bunny_Skill = "DK_Role_Bunny_Skill";
        public const string DK_HomeCameraCtroller = "DK_HomeCameraCtroller"; //<h2>homeCameraController组件的配置同步数据资产</h2>
        /// <summary>
        /// DK_MarchLine, declared last in this group, is a prefix of DK_MarchLineConvoy and
        /// DK_MarchLineTroop. In a chain of StartsWith checks, it must be tested after the longer
        /// two, or it would catch their text first.
        /// </summary>
        public const string DK_DragLineTroop = "DK_DragLineTroop";
        public const string DK_MarchLineConvoy = "DK_MarchLineConvoy";
        public const string DK_MarchLineTroop = "DK_MarchLineTroop";
        public const string DK_MarchLine = "DK_MarchLine";
        public const string DK_ReplayPlayerController = "DK_ReplayPlayerController";
        public const string DK_FurnitureSelect = "DK_FurnitureSelect"; //家具选中框渲染特效
        /// <summary>
        /// The five DK_Expd keys from here share the stem DK_Expd with the earlier DK_ExpdLand,
        /// DK_ExpdTileLine and DK_Expd_Throne_mini. A prefix test on DK_Expd therefore matches all
        /// of them at once.
        /// </summary>
        public const string DK_ExpdTilePicked = "DK_ExpdTilePicked";
        public const string DK_ExpdMist = "DK_ExpdMist";
        public const string DK_ExpdTerritoryFadeEdge = "DK_ExpdTerritoryFadeEdge";
        public const string DK_ExpdTerritoryFadeInnerCorner = "DK_ExpdTerritoryFadeInnerCorner";
        public const string DK_ExpdTerritoryFadeOuterCorner = "DK_ExpdTerritoryFadeOuterCorner";
        /// <summary>
        /// DK_Fish_Day_Environment and DK_Fish_Night_Environment differ only in Day versus Night.
        /// Choosing between them from a boolean means substituting that one word.
        /// </summary>
        public const string DK_Fish_Day_Environment = "DK_Fish_Day_Environment";
        public const string DK_Fish_Night_Environment = "DK_Fish_Night_Environment";
        public const string DK_Img_Player_Avatar_01 = "DK_Img_Player_Avatar_01"; //玩家头像
        /// <summary>
        /// The five quality keys are declared alphabetically: common, epic, flawless, legendary,
        /// uncommon. Their source order does not rank them, so any ranking has to come from code
        /// outside this class.
        /// </summary>
        public const string DK_icon_global_quality_common = "DK_icon_global_quality_common"; //普通
        public const string DK_icon_global_quality_epic = "DK_icon_global_quality_epic"; //传说
        public const string DK_icon_global_quality_flawless = "DK_icon_global_quality_flawless"; //完美
        public const string DK_icon_global_quality_legendary = "DK_icon_global_quality_legendary"; //史诗
        public const string DK_icon_global_quality_uncommon = "DK_icon_global_quality_uncommon"; //非凡
        public const string DK_img_global_selector_card_mastered = "DK_img_global_selector_card_mastered"; //奇迹背景金色
        public const string DK_img_global_selector_card_titantower = "DK_img_global_selector_card_titantower"; //活动界面选中底子
        public const string DK_img_global_selector_card_blue = "DK_img_global_selector_card_blue"; //活动界面选中底子蓝色
        public const string DK_img_global_selector_card_green = "DK_img_global_selector_card_green"; //活动界面选中底子绿色
        public const string DK_img_cm_jianbian_chengse = "DK_img_cm_jianbian_chengse"; //渐变-橙色
        public const string DK_img_cm_jianbian_lanse = "DK_img_cm_jianbian_lanse"; //渐变-蓝色
        public const string DK_img_cm_jianbian_lvse = "DK_img_cm_jianbian_lvse"; //渐变-绿色
        public const string DK_img_cm_jianbian_zise = "DK_img_cm_jianbian_zise"; //渐变-紫色
        /// <summary>
        /// The four DK_Bg_DrawCard_ keys end in yellow, purple, blue and green. For the same
        /// colours, other groups here use gold or orange instead of yellow, so a colour word shared
        /// across groups will not match every group.
        /// </summary>
        public const string DK_Bg_DrawCard_yellow = "DK_Bg_DrawCard_yellow"; //抽卡界面-底板-等长-金色
        public const string DK_Bg_DrawCard_purple = "DK_Bg_DrawCard_purple"; //抽卡界面-底板-等长-粉色
        public const string DK_Bg_DrawCard_blue = "DK_Bg_DrawCard_blue"; //抽卡界面-底板-等长-蓝色
        public const string DK_Bg_DrawCard_green = "DK_Bg_DrawCard_green"; //抽卡界面-底板-等长-绿色
        /// <summary>
        /// The four DK_img_idle_icon_ keys end in putong, xiyou, shishi and chuanshuo. These are
        /// used exactly as spelled, and any other suffix yields no key.
        /// </summary>
        public const string DK_img_idle_icon_putong = "DK_img_idle_icon_putong"; //普通-底框
        public const string DK_img_idle_icon_xiyou = "DK_img_idle_icon_xiyou"; //稀有-底框
        public const string DK_img_idle_icon_shishi = "DK_img_idle_icon_shishi"; //史诗-底框
        public const string DK_img_idle_icon_chuanshuo = "DK_img_idle_icon_chuanshuo"; //传说-底框
        /// <summary>
        /// The DK_img_heros_ keys fall into several families, each keyed by colour: _bg2, _bg1,
        /// card_, card_ with _bg3, and card_ with _effects. Green appears later in the list for
        /// several families. The _effects family exists only for purple and gold.
        /// </summary>
        public const string DK_img_heros_blue_bg2 = "DK_img_heros_blue_bg2"; //详情=》他们指代的是立绘吗  蓝色背景默认
        public const string DK_img_heros_purple_bg2 = "DK_img_heros_purple_bg2"; //详情=》他们指代的是立绘吗  紫色背景默认
        public const string DK_img_heros_gold_bg2 = "DK_img_heros_gold_bg2"; //详情=》他们指代的是立绘吗  金色背景默认
        public const string DK_img_heros_blue_bg1 = "DK_img_heros_blue_bg1"; //分解显示图=》不知道是不是立绘 蓝色分解背景纯色图
        public const string DK_img_heros_purple_bg1 = "DK_img_heros_purple_bg1"; //分解显示图=》不知道是不是立绘 紫色分解背景纯色图
        public const string DK_img_heros_gold_bg1 = "DK_img_heros_gold_bg1"; //分解显示图=》不知道是不是立绘 金色分解背景纯色图
        public const string DK_img_heros_card_blue = "DK_img_heros_card_blue"; //分解展示图蓝色
        /// <summary>
        /// This card key ends in pruple, while DK_img_heros_card_purple_effects and
        /// DK_img_heros_card_purple_bg3 use purple. Appending _effects to this key therefore gives
        /// text that matches no constant.
        /// </summary>
        public const string DK_img_heros_card_pruple = "DK_img_heros_card_pruple"; //分解展示图紫色
        public const string DK_img_heros_card_gold = "DK_img_heros_card_gold"; //分解展示图金色
        public const string DK_img_heros_card_purple_effects = "DK_img_heros_card_purple_effects"; //特效-分解展示图紫色
        public const string DK_img_heros_card_gold_effects = "DK_img_heros_card_gold_effects"; //特效-分解展示图金色
        public const string DK_img_heros_card_blue_bg3 = "DK_img_heros_card_blue_bg3"; //详情展示图背景蓝色
        public const string DK_img_heros_card_purple_bg3 = "DK_img_heros_card_purple_bg3"; //详情展示图背景紫色
        public const string DK_img_heros_card_gold_bg3 = "DK_img_heros_card_gold_bg3"; //详情展示图金色
        /// <summary>
        /// DK_img_heros_card_green has no colour-free counterpart ordering. Unlike blue, purple and
        /// gold, its plain card key is declared after the _bg3 keys of the other colours.
        /// Declaration position is not a reliable way to group these keys.
        /// </summary>
        public const string DK_img_heros_card_green = "DK_img_heros_card_green"; //详情展示图背景绿色
        public const string DK_img_heros_card_green_bg3 = "DK_img_heros_card_green_bg3"; //详情展示图绿色
        public const string DK_img_heros_green_bg2 = "DK_img_heros_green_bg2"; //详情=》他们指代的是立绘吗  绿色背景默认
        public const string DK_img_heros_green_bg1 = "DK_img_heros_green_bg1"; //分解显示图=》不知道是不是立绘 绿色分解背景纯色图
        /// <summary>
        /// Six AI-related keys are declared together here, and two more, DK_ThiefAI and
        /// DK_UpHeroAI, come later in the class. A list of AI keys cannot be taken from this block
        /// alone.
        /// </summary>
        public const string DK_ShopBuyerAI = "DK_ShopBuyerAI"; //商店客人AI
        public const string DK_StrollerAI = "DK_StrollerAI"; //漫步AI
        public const string DK_ShopBrowserAI = "DK_ShopBrowserAI"; //商店-鼓励购物AI
        public const string DK_ShopSellerAI = "DK_ShopSellerAI"; //商店员工AI
        public const string DK_DiningConfig = "DK_DiningConfig"; //宾客的组配置信息，用于确定同组宾客的位置
        public const string DK_DialogueChoiceAI = "DK_DialogueChoiceAI"; //商店对话框AI
        public const string DK_Img_C_H_0 = "DK_Img_C_H_0"; //龙遗迹楼梯
        /// <summary>
        /// The soldier type keys cover the numbers 1, 2 and 3. Appending a type number, as with 2
        /// giving DK_icon_soldier_type2, works only for that range. 0 or 4 gives text with no
        /// constant here.
        /// </summary>
        public const string DK_icon_soldier_type1 = "DK_icon_soldier_type1"; //士兵类型图片，类型1
        public const string DK_icon_soldier_type2 = "DK_icon_soldier_type2"; //士兵类型图片，类型2
        public const string DK_icon_soldier_type3 = "DK_icon_soldier_type3"; //士兵类型图片，类型3
        public const string DK_ThiefAI = "DK_ThiefAI"; //用于管理小偷的AI配置
        public const string DK_UpHeroAI = "DK_UpHeroAI"; //宾客角色AI
        public const string DK_EdgeGlowing = "DK_EdgeGlowing"; //网格发光边缘
        /// <summary>
        /// DK_UIImageGrayShader and DK_UIImageNormalShader form a pair that differs only in Gray
        /// versus Normal. Switching a UI image between the two states means swapping one key for
        /// the other.
        /// </summary>
        public const string DK_UIImageGrayShader = "DK_UIImageGrayShader"; //只改变深度测试模式为放行，其他不变
        public const string DK_UIImageNormalShader = "DK_UIImageNormalShader"; //正常情况下面，强制渲染在UI之上
        /// <summary>
        /// The six DK_icon_shop_furniture_type_ keys end in walldeco, outdeco, intdeco_small,
        /// floordeco, counter_small and bins. Two of them carry a _small suffix, so a type name
        /// without it, such as counter, matches nothing.
        /// </summary>
        public const string DK_icon_shop_furniture_type_walldeco = "DK_icon_shop_furniture_type_walldeco"; //商铺家具类型：墙壁装饰
        public const string DK_icon_shop_furniture_type_outdeco = "DK_icon_shop_furniture_type_outdeco"; //商铺家具类型：门口装饰
        public const string DK_icon_shop_furniture_type_intdeco_small = "DK_icon_shop_furniture_type_intdeco_small"; //商铺家具类型：室内装饰-小型
        public const string DK_icon_shop_furniture_type_floordeco = "DK_icon_shop_furniture_type_floordeco"; //商铺家具类型：放置物
        public const string DK_icon_shop_furniture_type_counter_small = "DK_icon_shop_furniture_type_counter_small"; //商铺家具类型：展示
        public const string DK_icon_shop_furniture_type_bins = "DK_icon_shop_furniture_type_bins"; //商铺家具类型：垃圾
        /// <summary>
        /// The five DK_Bg_CM_Item keys cover the numbers 0 through 4, with 0 declared last. A
        /// zero-based index maps directly: index 4 gives DK_Bg_CM_Item4, and index 5 gives text
        /// with no constant.
        /// </summary>
        public const string DK_Bg_CM_Item1 = "DK_Bg_CM_Item1";
        public const string DK_Bg_CM_Item2 = "DK_Bg_CM_Item2";
        public const string DK_Bg_CM_Item3 = "DK_Bg_CM_Item3";
        public const string DK_Bg_CM_Item4 = "DK_Bg_CM_Item4";
        public const string DK_Bg_CM_Item0 = "DK_Bg_CM_Item0";
        /// <summary>
        /// The alliance class keys are numbered 1 to 5, with no 0. A rank counted from zero must
        /// have one added before it is appended to the stem.
        /// </summary>
        public const string DK_Icon_Alliance_Class1 = "DK_Icon_Alliance_Class1"; //成员
        public const string DK_Icon_Alliance_Class2 = "DK_Icon_Alliance_Class2"; //幹事
        public const string DK_Icon_Alliance_Class3 = "DK_Icon_Alliance_Class3"; //司马
        public const string DK_Icon_Alliance_Class4 = "DK_Icon_Alliance_Class4"; //左护法
        public const string DK_Icon_Alliance_Class5 = "DK_Icon_Alliance_Class5"; //议长
        /// <summary>
        /// Seven DK_Icon_Buduizhuangtai_ keys exist in total. The five here use a capitalised
        /// suffix, while caiji and yuanzhu further down are lowercase. Ordinal comparison treats
        /// Caiji and caiji as different, so the case must match.
        /// </summary>
        public const string DK_Icon_Buduizhuangtai_Fanhui = "DK_Icon_Buduizhuangtai_Fanhui"; //不可出发状态--返回，归属中不可调动的状态 
        public const string DK_Icon_Buduizhuangtai_Jijie = "DK_Icon_Buduizhuangtai_Jijie"; //不可出发状态--集结
        public const string DK_Icon_Buduizhuangtai_Zhandou = "DK_Icon_Buduizhuangtai_Zhandou"; //不可出发状态--战斗
        public const string DK_Icon_Buduizhuangtai_Xingjun = "DK_Icon_Buduizhuangtai_Xingjun"; //不可出发状态--行军
        public const string DK_Icon_Buduizhuangtai_Zhuzha = "DK_Icon_Buduizhuangtai_Zhuzha"; //不可出发状态--驻扎
        public const string DK_Wonder_Opy_Bg_red = "DK_Wonder_Opy_Bg_red";
        public const string DK_Wonder_Opy_Bg_green = "DK_Wonder_Opy_Bg_green";
        /// <summary>
        /// The six DK_button_global_rounded_ keys end in blue, disabled, green, red, yellow and
        /// purple. Five of them are colours, and disabled is a state, so code choosing a colour
        /// must handle disabled separately.
        /// </summary>
        public const string DK_button_global_rounded_blue = "DK_button_global_rounded_blue"; //长按钮按下--蓝色
        public const string DK_button_global_rounded_disabled = "DK_button_global_rounded_disabled"; //长按钮按下--置灰
        public const string DK_button_global_rounded_green = "DK_button_global_rounded_green"; //长按钮按下--绿色
        public const string DK_button_global_rounded_red = "DK_button_global_rounded_red"; //长按钮按下--红色
        public const string DK_button_global_rounded_yellow = "DK_button_global_rounded_yellow"; //长按钮按下--黄色
        public const string DK_button_global_rounded_purple = "DK_button_global_rounded_purple"; //长按钮按下--粉色
        public const string DK_icon_mail_attack = "DK_icon_mail_attack"; //邮件类型--攻击邮件-图标
        public const string DK_icon_mail_defense = "DK_icon_mail_defense"; //邮件类型--防御邮件-图标
        public const string DK_icon_mail_explore = "DK_icon_mail_explore"; //邮件类型--探索邮件-图标
        public const string DK_icon_shibingzhaohuan = "DK_icon_shibingzhaohuan"; //士兵招唤图标
        public const string DK_jiuguantubiao = "DK_jiuguantubiao";
        public const string DK_img_cm_xiaoshoushangpin_anniutilitubiao = "DK_img_cm_xiaoshoushangpin_anniutilitubiao"; //间谍任务方式1-按键提示icon
        public const string DK_Icon_Buduizhuangtai_caiji = "DK_Icon_Buduizhuangtai_caiji"; //不可出发状态--采集
        public const string DK_Icon_Buduizhuangtai_yuanzhu = "DK_Icon_Buduizhuangtai_yuanzhu"; //不可出发状态--援助
        /// <summary>
        /// The DK_img_dz_icon_dizan keys are numbered 2, 4 and 3, in that order, with no 1.
        /// Building the key from 1 yields text with no constant.
        /// </summary>
        public const string DK_img_dz_icon_dizan2 = "DK_img_dz_icon_dizan2"; //顶赞的label--未进行点赞状态-非gm
        public const string DK_img_dz_icon_dizan4 = "DK_img_dz_icon_dizan4"; //顶赞的label--已点赞状态
        public const string DK_img_dz_icon_dizan3 = "DK_img_dz_icon_dizan3"; //顶赞的label--未进行点赞状态-gm的label
        public const string DK_bg_jindutiao_blue = "DK_bg_jindutiao_blue"; //进度条背景-蓝色
        public const string DK_bg_jindutiao_green = "DK_bg_jindutiao_green"; //进度条背景-绿色
        public const string DK_img_Main_icon_treat = "DK_img_Main_icon_treat"; //治疗场景
        public const string DK_scienceexperiment = "DK_scienceexperiment"; //建筑-科研实验室
        public const string DK_ui_main_help = "DK_ui_main_help"; //帮助界面icon
        public const string DK_img_cm_shengjijiantou = "DK_img_cm_shengjijiantou"; //图标-升级箭头
        /// <summary>
        /// Among the DK_Bg_Skin_Quality_ keys, Normal is capitalised while rare, epic and legendary
        /// are lowercase. Comparison is case-sensitive, so normal in lowercase would not match.
        /// </summary>
        public const string DK_Bg_Skin_Quality_Normal = "DK_Bg_Skin_Quality_Normal";
        public const string DK_Bg_Skin_Quality_rare = "DK_Bg_Skin_Quality_rare";
        public const string DK_Bg_Skin_Quality_epic = "DK_Bg_Skin_Quality_epic";
        public const string DK_Bg_Skin_Quality_legendary = "DK_Bg_Skin_Quality_legendary";
        /// <summary>
        /// The citiao keys end in 2, 3, 1 and skill. The numeric ones cover 1 to 3, and skill is a
        /// separate non-numeric variant, so a numeric loop over 1 to 3 never reaches it.
        /// </summary>
        public const string DK_img_cm_ship_icon_citiao_2 = "DK_img_cm_ship_icon_citiao_2"; //词条增强图-绿色
        public const string DK_img_cm_ship_icon_citiao_3 = "DK_img_cm_ship_icon_citiao_3"; //词条增强图-蓝色
        public const string DK_img_cm_ship_icon_citiao_1 = "DK_img_cm_ship_icon_citiao_1"; //词条增强图-白色
        public const string DK_img_cm_ship_icon_citiao_skill = "DK_img_cm_ship_icon_citiao_skill"; //技能-词条增强图-紫色
        public const string DK_city_night_portrait = "DK_city_night_portrait"; //sd9主界面月亮
        public const string DK_img_heroequip_cm_icon_Universal = "DK_img_heroequip_cm_icon_Universal"; //UI_图标_通用装备.png
        public const string DK_img_ledger_bg_taizhangliebiao_shengli = "DK_img_ledger_bg_taizhangliebiao_shengli"; //胜利指引提示光效
        public const string DK_img_Activity_bg = "DK_img_Activity_bg"; //活动入口的底图
        public const string DK_img_cm_bg_1 = "DK_img_cm_bg_1"; //底板
        public const string DK_img_cm_bg_2 = "DK_img_cm_bg_2"; //弹窗里面的框框小底板
        public const string DK_img_cm_anniu_return = "DK_img_cm_anniu_return"; //中等按钮--返回
        public const string DK_img_gift_btn_2 = "DK_img_gift_btn_2";
        public const string DK_img_gift_btn_1 = "DK_img_gift_btn_1";
        /// <summary>
        /// DK_img_ledger_bg_taizhangliebiao is a prefix of the 2 and 3 variants and of the earlier
        /// _shengli key. A prefix test on it matches all four keys.
        /// </summary>
        public const string DK_img_ledger_bg_taizhangliebiao = "DK_img_ledger_bg_taizhangliebiao"; //长按钮底板
        public const string DK_img_ledger_bg_taizhangliebiao2 = "DK_img_ledger_bg_taizhangliebiao2"; //文字标志-奖励，长按钮底板
        public const string DK_img_ledger_bg_taizhangliebiao3 = "DK_img_ledger_bg_taizhangliebiao3"; //文字标志-名称，长按钮底板
        public const string DK_img_cm_youjianjiemian_zhandoubaogao_xitongtubiao = "DK_img_cm_youjianjiemian_zhandoubaogao_xitongtubiao"; //战报系统消息图标
        public const string DK_img_research_monsteravatar = "DK_img_research_monsteravatar"; //巨兽cg， 高清分辨率 非webp格式
        public const string DK_img_idle_shouyi_shijian2 = "DK_img_idle_shouyi_shijian2"; //收益时间栏
        public const string DK_img_challenge_jdt_2 = "DK_img_challenge_jdt_2"; //进度条背景--黄色
        public const string DK_img_Main_storagebox_2 = "DK_img_Main_storagebox_2"; //进度条-蓝色
        public const string DK_img_Main_storagebox_3 = "DK_img_Main_storagebox_3"; //进度条--紫色
        public const string DK_img_Main_box_bg2 = "DK_img_Main_box_bg2"; //进度条-绿色
        public const string DK_UIHUDMapWorldWidgets = "DK_UIHUDMapWorldWidgets";
        public const string DK_UIModelDisplayCamera = "DK_UIModelDisplayCamera";
        public const string DK_RedPointTips = "DK_RedPointTips";
        public const string DK_UIHeroTemplate = "DK_UIHeroTemplate";
        /// <summary>
        /// These four keys are for the Low, Medium, High and VeryHigh tiers. An EndsWith test on
        /// HighQualityUniversalRP_Asset matches both the High and VeryHigh keys, so picking a tier
        /// needs exact equality or an explicit mapping from a level number.
        /// </summary>
        public const string DK_LowQualityUniversalRP_Asset = "DK_LowQualityUniversalRP_Asset";
        public const string DK_MediumQualityUniversalRP_Asset = "DK_MediumQualityUniversalRP_Asset";
        public const string DK_HighQualityUniversalRP_Asset = "DK_HighQualityUniversalRP_Asset";
        public const string DK_VeryHighQualityUniversalRP_Asset = "DK_VeryHighQualityUniversalRP_Asset";
    }
}
