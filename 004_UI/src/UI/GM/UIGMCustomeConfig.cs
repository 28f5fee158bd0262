/*
 * Holds a static list of preset GM command entries. Each entry is one string of space-separated
 * fields: a group label, a lowercase command word, a display label and, for most entries, a
 * comma-separated argument list.
 */
using System.Collections.Generic;

namespace UI.GM
{
    public class UIGMCustomeConfig
    {
        /// <summary>
        /// The list is public, static and mutable, so any entry added or removed at runtime is seen
        /// by every reader of UIGMCustomeConfig.config.
        /// </summary>
        public static List<string> config = new List<string>
        {
            "大地图_Unit jumptoworldposition 跳奇观1 -1500,0,-1000",
            "大地图_Unit jumptoworldposition 跳奇观2 -1500,0,-2000",
            "大地图_Unit jumptoworldposition 跳奇观3 -1500,0,-1500",
            "快捷 additem 添加金币+1000000 1001,100000000000",
            "快捷 additem 添加钻石+1000000 1002,100000000000",
            "快捷 skipallguide 跳引导",
            "快捷 addlevel 等级+15 15",
            "快捷 completeallguidechapter 完成所有章节任务",
            "快捷 addallheroes 解锁所有英雄",
            "快捷 setallheroesmaxlevel 设置所有英雄满级",
            "快捷 buildingsmaxlevel 所有建筑满级",
            "快捷 getallbp 获取所有蓝图",
            "快捷 unlockgatherings 解锁所有采集资源",
            "快捷 addsoldier 添加士兵1 1,1,1000000",
            "快捷 addsoldier 添加士兵2 1,2,1000000",
            "快捷 addsoldier 添加士兵3 1,3,1000000",
            "快捷 addsoldier 添加士兵4 1,4,1000000",
            "快捷 addsoldier 添加士兵5 1,5,1000000",
            "快捷 addsoldier 添加士兵6 1,6,1000000",
            "快捷 addsoldier 添加士兵7 1,7,1000000",
            "快捷 addsoldier 添加士兵8 1,8,1000000",
            "快捷 addsoldier 添加士兵9 1,9,1000000",
            "快捷 addsoldier 添加士兵10 1,10,1000000",
        };
    }
}
