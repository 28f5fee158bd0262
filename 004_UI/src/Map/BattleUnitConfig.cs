/*
 * Holds the inspector-edited settings for a unit's attack performance and its animation clip
 * names, read by BattlePerformManager and UnitAnimationHelper.
 */
using Cysharp.Threading.Tasks;
using Services.Effect;
using System;
using System.Collections.Generic;
using UnityEngine;
using Tween;
using Render.Anim;
using GARBEZO;

namespace Map
{
    /// <summary>
    /// 战斗单位的配置
    /// </summary>
    public class BattleUnitConfig : MonoBehaviour
    {
        /// <summary>
        /// Timing and look of one performance part. Delays are seconds from the start of the
        /// timeline, and an effectDuration of 0 or less lets BattlePerformManager look the duration
        /// up by display key.
        /// </summary>
        [Serializable]
        public class BattleUnitData
        {
            public Vector3 offsetPos;
            public float effectDelay;                                     //特效播放延迟
            public float effectDuration;                                                //特效持续时间
            public DisplayKeyRef effectDisplayKey;                                     //特效表现
            public float audioDelay;                                        //音效播放延迟
            public int audioID;                                            //音效ID
            public bool IsSelfEffect;
            public bool effectLookTarget;                                            //是否面朝目标
            public float randomOffset;                                            //随机偏移
        }

        [Serializable]
        public class SkillEffect
        {
            public GameObject effectRoot;
            [SerializeReference]
            public BattleUnitData fireEffect;
            [SerializeReference]
            public BattleUnitData moveEffect;
            public MoveType moveType;
            [SerializeReference]
            public BattleUnitData hitEffect;
            /// <summary>
            /// Defaults to (0, -98, 0) and is used as the tween's dir for Parabola and Stretch
            /// moves.
            /// </summary>
            public Vector3 moveParabolaSpeed = -Vector3.up * 9.8f * 10;
        }

        public enum MoveType
        {
            Line,
            Parabola,
            Stretch,
        }

        [Serializable]
        public class AnimationNameCfg
        {
            public UnitAnimationState state;
            public string name;
        }

        /// <summary>
        /// Length of the whole perform in seconds; reaching it ends the perform.
        /// </summary>
        public float duration;
        /// <summary>
        /// Direction the model attacks along; BattlePerformManager rotates it onto the direction to
        /// the target.
        /// </summary>
        public Vector3 attackDir = new Vector3(1, 0, 0);
        /// <summary>
        /// Per-state clip-name overrides: the first entry for a state wins, and an empty name falls
        /// back to the default table.
        /// </summary>
        [SerializeReference]
        public List<AnimationNameCfg> animationCfg = new List<AnimationNameCfg>();
        /// <summary>
        /// Only used when attackSkillEffect has no entries.
        /// </summary>
        [Obsolete]
        [SerializeReference]
        public BattleUnitData attackData = new BattleUnitData();
        [Obsolete]
        [SerializeReference]
        public BattleUnitData hitData = new BattleUnitData();
        [SerializeReference]
        public List<SkillEffect> attackSkillEffect = new List<SkillEffect>();
    }
}
