/*
 * Value type that wraps an int ship ID and converts to and from int implicitly. IDs of 100 or more
 * are pay ships and use level config type 2; the rest use type 1. The properties read ship level
 * and pay configs by that type to give level and hero limits. Gift IDs pack a ship ID and a slot
 * digit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;

namespace Utils
{
    public struct ShipID
    {
        private int mId; 
        public int LevelConfigType
        {
            get
            {
                if (mId >= PAY_SHIP_ID_MAGIC_NUMBER)
                    return 2;
                else
                    return 1;
            }
        }

        /// <summary>
        /// The level config ID comes from ShipConst, combining the config type (1 or 2) with the
        /// level.
        /// </summary>
        public int GetShipLevelCfgID(int lv)
        {
            return GameCommon.Const.ShipConst.GetShipLevelCfgID(this.LevelConfigType, lv);
        }

        public bool IsPayShip => mId >= PAY_SHIP_ID_MAGIC_NUMBER;
        public CShipLevelCfg GetShipLevelCfg(int lv)
        {
            return CShipLevel.I(GetShipLevelCfgID(lv));
        }

        /// <summary>
        /// Gift ID is shipID * 10 + slotID, so ParseShipGiftID recovers both only for slots 0 to 9,
        /// e.g. ship 105 slot 3 gives 1053, which parses back to (105, 3).
        /// </summary>
        public int ShipGiftID(int slotID) => mId * 10 + slotID;

        public static (int, int) ParseShipGiftID(long shipGiftID)
        {
            int shipID = (int)((shipGiftID / 10));
            int slotID = (int)(shipGiftID % 10);
            return ValueTuple.Create(shipID, slotID);
        }

        /// <summary>
        /// Pay index is the ID modulo 100, e.g. 103 gives 3.
        /// </summary>
        public int ShipPayIndexId => mId % PAY_SHIP_ID_MAGIC_NUMBER;
        /// <summary>
        /// Returns 0 for non-pay ships. Otherwise the pay index is capped at the last entry of
        /// CShipPay Groups, e.g. index 7 with last group 5 gives 5, while smaller indexes are
        /// returned as they are.
        /// </summary>
        public int ShipPayGroupID
        {
            get
            {
                if (LevelConfigType != 2)
                    return 0;
                
                var index = this.ShipPayIndexId;
                
                var groups = CShipPay.Instance.Groups;
                var maxGroup = groups[groups.Count - 1];
                return index > maxGroup ? maxGroup : index;
            }
        }

        public int PayMaxHeroNum
        {
            get
            {
                if (LevelConfigType != 2)
                    return 0;
                
                return CShipPay.Instance.Group2Ids.GetValueOrDefault(ShipPayGroupID).Vals.Count;
            }
        }

        public int LevelUnlockMaxHeroNum
        {
            get
            {
                var configType = this.LevelConfigType;
                return CShipLevel.Instance.MaxHeroNum.GetValueOrDefault(configType);
            }
        }

        /// <summary>
        /// Looks up the unlock level stored under heroNum. A heroNum above the number of entries is
        /// clamped to that count.
        /// </summary>
        public int HeroUnLockLevel(int heroNum)
        {
            var configType = this.LevelConfigType;
            var levelCfg = CShipLevel.Instance.HeroUnLockLevel.GetValueOrDefault(configType);
            if (heroNum > levelCfg.Levels.Count)
                return levelCfg.Levels.GetValueOrDefault(levelCfg.Levels.Count);
            else
                return levelCfg.Levels.GetValueOrDefault(heroNum);
        }

        /// <summary>
        /// The level-based hero limit of the config type, plus, for pay ships only, the hero count
        /// of the ship's pay group.
        /// </summary>
        public int MaxHeroNum
        {
            get
            {
                var configType = this.LevelConfigType;
                var num = CShipLevel.Instance.MaxHeroNum.GetValueOrDefault(configType);
                if (configType == 2)
                {
                    var payInfo = CShipPay.Instance.Group2Ids.GetValueOrDefault(this.ShipPayGroupID);
                    num += payInfo.Vals.Count;
                }

                return num;
            }
        }
        public int MaxLevel
        {
            get
            {
                var configType = this.LevelConfigType;
                return CShipLevel.Instance.MaxLevel.GetValueOrDefault(configType);
            }
        }
        
        public const int PAY_SHIP_ID_MAGIC_NUMBER = 100;

        /// <summary>
        /// Equality and hashing use only mId, and the hash equals the int's own hash. Equals also
        /// accepts a boxed int, so ship 105 equals the int 105.
        /// </summary>
        public static implicit operator ShipID(int id) => new ShipID { mId = id };
        public static implicit operator int(ShipID v) => v.mId;
        public static bool operator ==(ShipID a, int b) => a.mId == b;
        public static bool operator !=(ShipID a, int b) => a.mId != b;
        public static bool operator ==(ShipID a, ShipID b) => a.mId == b.mId;
        public static bool operator !=(ShipID a, ShipID b) => a.mId != b.mId;
        public override bool Equals(object obj)
        {
            return obj switch
            {
                ShipID sid => sid == this,
                int id => id == mId,
                _ => false,
            };
        }
        public override int GetHashCode() => mId.GetHashCode();
        public override string ToString() => mId.ToString();
    }
}
