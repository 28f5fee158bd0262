/*
 * Collects one attack's UI data: damage entries by index and the skills that fired on each side.
 * Skills gathered with AddSkill and AddReviveSkill are not visible to HasSkill, GetSkillList,
 * DamageBonus or DamageReduced until ReCalSkill copies them into the result map. ReCalSkill also
 * rewrites damage entries, including those of the other side's data passed to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI
{
    public class RoundBattleUIData
    {
        private const int AWAKENING_SKILL_ID = 9043;
        private const int COUNTERATTACK_SKILL_ID = 8043;
        
        public long attackID;
        public long hitID;
        public RoundBattleUIData hitUIData;
        /// <summary>
        /// Reference damage for the floating tips; DamageHUDAction sets it from the first damage
        /// when it is 0 or less, and ResetNormalData keeps it.
        /// </summary>
        public long baseDamage;
        public long totalDamage;

        public Dictionary<int, long> damage = new Dictionary<int, long>();
        
        /// <summary>
        /// 只记录仅能触发一次的技能ID
        /// </summary>
        public List<int> isOnlyOneTriggerSkillID = new List<int> { 8001 };
        /// <summary>
        /// Base IDs of once-only skills already shown; ResetNormalData leaves this alone, so such a
        /// skill stays suppressed across resets.
        /// </summary>
        public Dictionary<int, bool> OnlyIsTrigger = new();
        
        /// <summary>
        /// Entry IDs from AddSkill, keyed by the config's show type; AddReviveSkill's map below
        /// always uses key 1.
        /// </summary>
        private Dictionary<int, HashSet<int>> SkillEffectMap = new Dictionary<int, HashSet<int>>();
        private Dictionary<int, HashSet<int>> SkillEffect = new Dictionary<int, HashSet<int>>();
        /// <summary>
        /// Result of ReCalSkill, keyed by show type; key 0 also receives type-1 skills that are
        /// neither revive nor awakening skills.
        /// </summary>
        private Dictionary<int, HashSet<int>> SkillRealMap = new Dictionary<int, HashSet<int>>();
        public bool DamageBonus => HasSkill(SkillShowType.Defense);

        public bool DamageReduced => hitUIData?.HasSkill(SkillShowType.Defense) ?? false; // 本次伤害被特效减免
        
        public long Damage(int index)
        {
            return damage.GetValueOrDefault(index, 0);
        }
        
        public void AddDamage(int index, long addVal)
        {
            if (!damage.TryAdd(index, addVal))
            {
                damage[index] += addVal;
            }
        }

        public void AddDamage(long addVal)
        {
            // Appends at key Count, which keeps keys contiguous only if they already run 0 to
            // Count-1.
            var index = damage.Count;
            damage[index] = addVal;
        }
        
        /// <summary>
        /// 获取 index 之后的真实伤害和
        /// </summary>
        /// <returns></returns>
        public long GetRemainDamage(int index)
        {
            // An out-of-range index gives 0; otherwise keys index+1 to Count-1 are read directly,
            // so all must exist: {0:10, 1:20, 2:30} gives 50 for index 0 and 0 for index 2.
            if (damage.Count == 0 || index < 0 || index >= damage.Count)
            {
                return 0;
            }
            
            long total = 0;
            for (var i = index + 1; i < damage.Count; i++)
            {
                total += damage[i];
            }

            return total;
        }
        
        public void ResetNormalData()
        {
            // Clears damage and the skill maps only; IDs, baseDamage, hitUIData and OnlyIsTrigger
            // are kept.
            damage.Clear();
            totalDamage = 0;
            
            SkillEffectMap.Clear();
            SkillEffect.Clear();
            SkillRealMap.Clear();
        }

        public void ReCalSkill(RoundBattleUIData other, Map.IBattleField mBattleField)
        {
            // Each show type collected this time gets a fresh result set; types not collected keep
            // their previous sets.
            foreach (var keyValuePair in SkillEffectMap)
            {
                SkillRealMap[keyValuePair.Key] = new HashSet<int>();
            }
            
            // Key 0 always exists after this, as the set receiving type-1 skills that are neither
            // revive nor awakening ones.
            if (!SkillRealMap.TryGetValue(0, out var effectSkillIdSet))
            {
                effectSkillIdSet = new HashSet<int>();
                SkillRealMap[0] = effectSkillIdSet;
            }
            
            foreach (var keyValuePair in SkillEffectMap)
            {
                var realMapSkillIdSet = SkillRealMap[keyValuePair.Key];

                if (keyValuePair.Key == 1) // 被动仅避免当前身上的重复技能
                {
                    var reviveSkillSet = SkillEffect.GetValueOrDefault(keyValuePair.Key, new HashSet<int>());
                    foreach (var skillId in keyValuePair.Value)
                    {
                        var skill = GameCommon.Cfg.CHeroSkill.I(skillId)?.SkillId ?? 0;
                        // 被动觉醒的时候，因为一个被动，两个相同唯一id的技能，被动在前面添加觉醒技能会始终被boss删除，
                        // 所以采用遍历该被动下的所有id，判断是不是重复唯一添加
                        if (reviveSkillSet.Contains(skillId) || skill == AWAKENING_SKILL_ID)
                        {
                            // A revive or awakening skill stays under type 1 and, if it is
                            // once-only, also marks its base ID as triggered.
                            if (isOnlyOneTriggerSkillID.Contains(skill))
                            {
                                OnlyIsTrigger[skill] = true;
                            }
                            realMapSkillIdSet.Add(skillId);
                        }
                        else if (isOnlyOneTriggerSkillID.Contains(skill))
                        {
                            
                            // Other once-only type-1 skills go to key 0 only the first time their
                            // base ID fires; later entries are dropped.
                            if (!OnlyIsTrigger.GetValueOrDefault(skill,false))
                            {
                                OnlyIsTrigger[skill] = true;
                                effectSkillIdSet.Add(skillId);
                            }
                        }
                        else
                        {
                            effectSkillIdSet.Add(skillId);
                        }
                    }
                }
                else
                {
                    realMapSkillIdSet.UnionWith(keyValuePair.Value);
                }
            }
            
            // A lone counterattack hit is split into two entries: 10 becomes CeilToInt(3.3) = 4
            // and FloorToInt(6.7) = 6.
            if (HasSkill(COUNTERATTACK_SKILL_ID) && damage.Count == 1)
            {
                var cur = damage[0];
                damage[0] = Mathf.CeilToInt(cur * 0.33f);
                damage[1] = Mathf.FloorToInt(cur * 0.67f);
            }

            // 以血为食(轮回) 伤害转为回复
            if (HasSkill(SkillShowType.HitRecovery))
            {
                // The attacker's current HP, or 0 when the unit or its numeric component is
                // missing, is added to the other side's entry 0.
                var hp = mBattleField.GetUnit(attackID)?.GetComponent<Map.NumericComp>()?.HP;
                other.AddDamage(0, hp.GetValueOrDefault());
            }

            if (other.HasSkill(SkillShowType.HarmImmunity))
            {
                // Keys are copied first so values can be rewritten during the loop; 1 or less
                // becomes 0, so 1 shows as 0 while 2 stays.
                var damageKeys = damage.Keys.ToList();
                foreach (var key in damageKeys)
                {
                    if (damage[key] <= 1)
                    {
                        damage[key] = 0;
                    }
                }
            }
        }
        
        public void AddSkill(int skillID)
        {
            // Entries with no CHeroSkill row, or whose base SkillId has no CHeroSkillInfo row, are
            // ignored; duplicates collapse in the set.
            var skill = GameCommon.Cfg.CHeroSkill.I(skillID);
            if (skill == null)
            {
                return;
            }

            var cfg = GameCommon.Cfg.CHeroSkillInfo.I(skill.SkillId);
            if (cfg == null)
            {
                return;
            }

            var type = cfg.SkillShowType;
            if (!SkillEffectMap.TryGetValue(type, out var skillIdSet))
            {
                skillIdSet = new HashSet<int>();
                SkillEffectMap[type] = skillIdSet;
            }
            skillIdSet.Add(skillID);
        }
        
        public void AddReviveSkill(int skillID)
        {
            var type = 1;
            if (!SkillEffect.TryGetValue(type, out var skillIdSet))
            {
                skillIdSet = new HashSet<int>();
                SkillEffect[type] = skillIdSet;
            }
            skillIdSet.Add(skillID);
        }

        public HashSet<int> GetSkillList(SkillShowType showType)
        {
            // An absent type yields a fresh set not stored in the map; a present type returns the
            // stored set itself.
            return SkillRealMap.GetValueOrDefault((int)showType, new HashSet<int>());
        }

        public bool HasSkill(SkillShowType showType)
        {
            return SkillRealMap.TryGetValue((int)showType, out var set) && set.Count > 0;
        }
        
        public bool HasSkill(int skillId)
        {
            // Matches the configured base SkillId of each stored entry, not the entry ID, across
            // every show type.
            if (SkillRealMap.Any(kv => kv.Value.Select(id => GameCommon.Cfg.CHeroSkill.I(id)).Any(cfg => cfg != null && cfg.SkillId == skillId)))
            {
                return true;
            }

            return false;
        }
    }
}
