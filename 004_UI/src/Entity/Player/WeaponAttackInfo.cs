/*
 * Plain data holder pairing a weapon ID with its damage, attack count, last attack time and attack
 * interval.
 */
using Framework;
using GARBEZO;
using GARBEZO.Utils;
using UnityEngine;

namespace Entity.Player
{
    public class WeaponAttackInfo
    {
        public int WeaponID;
        public int Damage;
        public int AttackTimes;
        public long LastAttackTime;
        public long AttackInterval;
    }
}
