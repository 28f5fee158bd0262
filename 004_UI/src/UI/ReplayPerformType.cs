/*
 * Kinds of replay performance steps: unit actions, NPC dialogue, skill and hit effects, and
 * floating damage and HUD values. Each value is set explicitly, so reordering the members keeps
 * their numbers.
 */
using Cinemachine;
using GameCommon;
using GameCommon.Hero;
using UnityEngine;

namespace UI
{
    public enum ReplayPerformType
    {
        UnitStart = 0,              //角色开始动作
        NPCDialogue = 1,            //与NPC文本交互
        SkillUIPerform = 2,         //技能表现处理
        SkillUIEnemyPerform = 3,    //技能受击动作播放
        UnitPerform = 4,            //角色动作播放
        TotalDamageRoll = 5,        //总伤害浮动数值
        HUDFloatTips = 6,           //打Buff之类的浮动HUD
        DamageUIPerform = 7,        //伤害浮动数值表现
    }
}
