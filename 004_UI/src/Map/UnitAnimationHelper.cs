/*
 * Resolves a clip name for each unit state, first from the BattleUnitConfig on the given object
 * and then from a built-in table, and picks a unit's animation state from its movement state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Map
{
    public static class UnitAnimationHelper
    {
        /// <summary>
        /// States missing from this table, such as Work, resolve to an empty name, which
        /// BattleAnimationComp.SetState treats as a missing clip.
        /// </summary>
        private static readonly Dictionary<int, string> DefaultAnimationStateToAnimName = new Dictionary<int, string>
        {
            { (int)UnitAnimationState.Idle, "idle" },
            { (int)UnitAnimationState.Move, "walk" },
            { (int)UnitAnimationState.Run, "idle" },
            { (int)UnitAnimationState.Attack, "attack" },
            { (int)UnitAnimationState.Skill, "idle" },
            { (int)UnitAnimationState.Dead, "die" },
            { (int)UnitAnimationState.MoveStart, "start" },
            { (int)UnitAnimationState.MoveEnd, "stop" },
            { (int)UnitAnimationState.Rise, "rise" }
        };

        public static string GetAnimationName(GameObject go, UnitAnimationState state)
        {
            var name = "";
            // A null object gives an empty name.
            if (go == null)
            {
                return name;
            }
            var cfg = go.GetComponent<BattleUnitConfig>();
            if (cfg != null)
            {
                foreach (var animCfg in cfg.animationCfg)
                {
                    if (animCfg.state == state)
                    {
                        name = animCfg.name;
                        break;
                    }
                }
            }
            // Reached both when no config entry matches and when the matching entry has an empty
            // name.
            if (string.IsNullOrEmpty(name))
            {
                name = DefaultAnimationStateToAnimName.GetValueOrDefault((int)state, string.Empty);
            }
            return name;
        }

        /// <summary>
        /// 根据移动状态播放对应动画
        /// </summary>
        /// <remarks>
        /// 移动开始播放起步动画 
        /// 移动中播放移动动画
        /// 移动结束播放停止动画
        /// 没有移动能力默认播放待机动画
        /// </remarks>
        /// <param name="unit"></param>
        /// <param name="bInit"></param>
        public static void PlayAnimationByMovement(Unit unit, bool bInit)
        {
            // Only units of this UnitType are handled; others keep their current animation.
            if (unit.UnitType != 17)
                return;

            var battleAnimComp = unit.GetComponent<BattleAnimationComp>();
            if (battleAnimComp == null)
            {
                return;
            }

            var movementComp = unit.GetComponent<MovementComp>();
            if (movementComp == null)
            {
                //没有移动能力，播发待机
                battleAnimComp.SetState(UnitAnimationState.Idle, bInit);
                return;
            }

            // Moving requests MoveStart, whose clip ending leads into Move; Arrived requests
            // MoveEnd; any other state requests Idle. bInit is passed through so that SetState
            // plays without transitions.
            switch (movementComp.MoveState)
            {
                case MoveState.Moving:
                    //播放起步
                    battleAnimComp.SetState(UnitAnimationState.MoveStart, bInit);
                    break;
                case MoveState.Arrived:
                    //移动结束
                    battleAnimComp.SetState(UnitAnimationState.MoveEnd, bInit);
                    break;
                default:
                    //默认播放idle
                    battleAnimComp.SetState(UnitAnimationState.Idle, bInit);
                    break;
            }
        }
    }
}
