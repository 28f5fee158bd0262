/*
 * Runs a fixed, ordered set of static initializers that it finds by name through reflection. Main
 * first calls MessageMgrEx.Init, then walks m_ReflectionList from start to end. For each entry it
 * resolves the key as a type name and the value as a method name on that type, then invokes that
 * method with no target and no arguments. An entry whose type or method cannot be found is logged
 * with Debug.LogError and skipped, so later entries still run. The list is an instance field
 * filled by its initializer when the object is constructed, so it is complete before Main can run,
 * and adding an initializer means adding one pair at the position where it should execute.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;
using GARBEZOExtension;


namespace HotFix
{
    /// <summary>
    /// Holds the registration table and the routine that drives it; the class keeps no other state,
    /// and Main only reads m_ReflectionList, so calling Main twice on the same instance repeats
    /// MessageMgrEx.Init and every reflected call.
    /// </summary>
    public class HotFixLogicMain
    {
        /// <summary>
        /// 执行入口函数
        /// </summary>
        void Main()
        {
            // Called once, ahead of the loop, so it has returned before any reflected initializer
            // is invoked; moving it into or after the loop would change that ordering for every
            // entry.
            MessageMgrEx.Init();
            // Index order is execution order: entry 0 is looked up and invoked first, and each
            // Invoke returns before the next entry is resolved. With the table as written, every
            // ILRuntime_ entry runs before any ILRuntime_Hotfix_ entry, so ILRuntime_activity is
            // called before ILRuntime_Hotfix_worldTrend. If the list were empty, the body would
            // never run and Main would do nothing beyond the MessageMgrEx.Init call.
            for (int index = 0; index < m_ReflectionList.Count; index++)
            {
                // Key is the type name and Value the static method name; both are plain strings,
                // so a misspelling is caught only at run time through the error logs below, never
                // by the compiler.
                KeyValuePair<string, string> pair = m_ReflectionList[index];
                // By standard .NET rules, Type.GetType with a name that has no assembly part
                // searches the calling assembly and mscorlib, matches case-sensitively, and
                // returns null instead of throwing when nothing matches. The table's names also
                // carry no namespace, so each must equal a type's full name exactly;
                // "ILRuntime_vip" would not match a type named ILRuntime_VIP.
                var initType = System.Type.GetType(pair.Key);
                // A missing type is not fatal: the entry is reported and the loop moves to the
                // next index. For example, if ILRuntime_struct were absent, ILRuntime_storage and
                // every entry after it would still be processed.
                if (initType == null)
                {
                    // The message repeats the key exactly as written in the table, which is the
                    // string to search for when tracing which entry failed.
                    UnityEngine.Debug.LogError("HotFixLogicMain: Type.GetType(" + pair.Key + ") == null");
                    continue;
                }

                // These flags match static methods of any visibility, so a private static
                // ILRuntime_Initialize is found as readily as a public one. Because
                // BindingFlags.Instance is absent, an instance method of that name is not matched,
                // and because FlattenHierarchy is absent, a static method declared only on a base
                // type is not matched either. If more than one overload fits this name and these
                // flags, GetMethod(string, BindingFlags) throws AmbiguousMatchException, which is
                // not caught in this loop.
                var initMethod = initType.GetMethod(pair.Value, BindingFlags.Public |
                                                                BindingFlags.Static |
                                                                BindingFlags.NonPublic);
                // Handled like a missing type: both names are logged and the loop continues, so
                // the remaining entries are still resolved and run.
                if (initMethod == null)
                {
                    UnityEngine.Debug.LogError("HotFixLogicMain: Type.GetType(" + pair.Key + ").GetMethod(" + pair.Value + ") == null");
                    continue;
                }

                // A null target is valid only because the lookup was restricted to static methods.
                // The null argument array means the method must declare no parameters; one that
                // does makes Invoke throw TargetParameterCountException. An exception raised
                // inside the initializer itself arrives wrapped in TargetInvocationException. None
                // of these are caught here, so they leave Main and the entries after the failing
                // one never run, unlike a missing type or method, which is only logged. Any return
                // value is discarded.
                initMethod.Invoke(null, null);
            }
        }

        /// <summary>
        /// Pairs of type name and static method name, consumed by Main in list order; every pair
        /// uses ILRuntime_Initialize as the method. The first 91 entries use the ILRuntime_ prefix,
        /// and the following 86 use ILRuntime_Hotfix_ with the same suffixes, except that struct,
        /// marquee, event, clientBI and announcement have no Hotfix counterpart. The list is built
        /// by this field initializer at construction, and nothing in the class adds or removes
        /// entries afterward, so its contents and order are fixed for the instance.
        /// </summary>
        private List<KeyValuePair<string, string>> m_ReflectionList = new List<KeyValuePair<string, string>>()
        {
            new KeyValuePair<string, string>("ILRuntime_worldTrend", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_visit", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_vip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_unit", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_unionTask", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_unionSkill", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_unionShip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_union", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_troop", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_trade", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_title", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_tech", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_struct", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_storage", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_starfish", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_speedup", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_soldierEquip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_soldierEnhance", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_soldier", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_social", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_skin", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_shop", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_shipTask", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_shipEquip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_shipAssembly", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_ship", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_serverMap", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_scene", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_route", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_res", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_replay", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_rank", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_privilege", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_pirateInvade", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_numeric", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_npc", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_mq", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_michelin", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_memorialCard", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_marquee", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_mapmark", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_manufacture", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_mail", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_login", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_intelligence", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_imports", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_heroSticker", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_heroEquip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_hero", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_guideTask", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_guide", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_gm", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_gift", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_gate", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_gacha", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_furniture", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_functionUnlock", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_fishing", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_explore", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_expd", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_event", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_dateMemory", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_dailynew", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_dailyTask", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_cross", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_clientBI", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_chest", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_cache", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_building", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_blackMarket", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_basic", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_base", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_ark", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_arena", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_announcement", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityWonder", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityVoyage", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityTransport", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityTavernAdventure", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityKvkBattlePass", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityHeroUpRoute", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityHeroSkillTrial", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityHeroSecret", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityGvG", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityDonate", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityDailyRank", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityCrossGvG", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityCross", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityBounty", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activityBattlePass", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_activity", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_worldTrend", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_visit", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_vip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_unit", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_unionTask", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_unionSkill", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_unionShip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_union", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_troop", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_trade", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_title", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_tech", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_storage", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_starfish", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_speedup", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_soldierEquip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_soldierEnhance", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_soldier", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_social", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_skin", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_shop", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_shipTask", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_shipEquip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_shipAssembly", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_ship", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_serverMap", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_scene", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_route", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_res", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_replay", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_rank", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_privilege", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_pirateInvade", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_numeric", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_npc", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_mq", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_michelin", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_memorialCard", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_mapmark", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_manufacture", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_mail", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_login", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_intelligence", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_imports", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_heroSticker", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_heroEquip", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_hero", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_guideTask", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_guide", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_gm", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_gift", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_gate", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_gacha", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_furniture", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_functionUnlock", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_fishing", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_explore", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_expd", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_dateMemory", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_dailynew", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_dailyTask", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_cross", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_chest", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_cache", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_building", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_blackMarket", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_basic", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_base", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_ark", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_arena", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityWonder", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityVoyage", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityTransport", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityTavernAdventure", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityKvkBattlePass", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityHeroUpRoute", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityHeroSkillTrial", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityHeroSecret", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityGvG", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityDonate", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityDailyRank", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityCrossGvG", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityCross", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityBounty", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activityBattlePass", "ILRuntime_Initialize") ,
            new KeyValuePair<string, string>("ILRuntime_Hotfix_activity", "ILRuntime_Initialize") ,
        };
    }
}
