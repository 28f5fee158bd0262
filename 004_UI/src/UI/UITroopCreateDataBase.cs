/*
 * Base for troop creation screens, holding the selected ship, a slot-indexed map of selected hero
 * IDs, and a percentage per player soldier type. Slot counts come from GetCurHeroNum, which by
 * FillHeroType reads either the unlocked hero count from ShipMeta or the ship's maximum.
 * CurSelectShipID therefore has to be set before slots are built. Virtual members let subclasses
 * change membership checks, slot sizing and status display.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using alteria;
using GameCommon;
using System.Linq;
using Logic;
using Const = GameCommon.Const;

namespace UI
{
    /// <summary>
    /// 创建军队数据流示意
    /// 参数数据缓存 
    /// 生成默认参数 
    /// 按照模式的检查，并直接修改参数数据
    /// 参数数据临时缓存并修改本地数据 
    /// 参数数据发送队列并等待结果
    /// </summary>
    public class UITroopCreateDataBase
    {
        public enum HeroNumType
        {
            Unlock,
            Num,
        }

        //点击了包含的英雄
        public virtual bool CheckHeroIsInTroop(long heroId)
        {
            return G.Player.GetMeta<TroopMeta>().IsInTroop(heroId);
        }

        //点击了包含的舰艇 ,仅作用于单个出兵
        public virtual bool CheckShipIsInTroop(long shipId)
        {
            return G.Player.GetMeta<TroopMeta>().ShipIsInTroop(shipId);

        }
        public virtual void OnSelectShipEvent(int shpId)
        {
            // Picking the same ship again is a no-op; a new ship does not resize SelectHeroIDs,
            // which only SetSelectHeroIDs, ClearSelectHeroIDs or SetSelectHeroID extend or
            // rebuild.
            if (shpId == CurSelectShipID)
            {
                return;
            }
            CurSelectShipID = shpId;


        }

        public virtual void SetSelectHeroIDs(List<long> list)
        {
            var heroNum = GetCurHeroNum(CurSelectShipID);
            SelectHeroIDs.Clear();
            for (int i = 0; i < heroNum; ++i)
            {
                // Extra IDs are dropped and missing ones become 0; e.g. two IDs with four slots
                // give {0: a, 1: b, 2: 0, 3: 0}.
                SelectHeroIDs.Add(i, i < list.Count ? list[i] : 0);
            }
        }

        protected void ClearSelectHeroIDs()
        {
            var heroNum = GetCurHeroNum(CurSelectShipID);
            SelectHeroIDs.Clear();
            for (int i = 0; i < heroNum; ++i)
            {
                SelectHeroIDs.Add(i, 0);
            }
        }

        protected void AddSelectHeroIDs(int index, long heroID)
        {
            // Overwrites an existing slot only; an index outside the current slots is ignored,
            // unlike SetSelectHeroID.
            if (SelectHeroIDs.ContainsKey(index))
            {
                SelectHeroIDs[index] = heroID;
            }
        }

        public virtual ErrorCode SetSelectHeroID(int index, long heroID)
        {
            var heroNum = SelectHeroIDs.Count;

            if (index >= heroNum)
            {
                //如果选择的位置大于英雄容量，则将其英雄列表重置为容量长度
                var capacity = GetCurHeroNum(CurSelectShipID);
                for (int i = heroNum; i < capacity; i++)
                {
                    SelectHeroIDs[i] = 0;
                }            
            }
            // Example: with 3 slots and capacity 5, index 4 first fills keys 3 and 4 with 0, then
            // key 4 takes the hero; the result is success on every path.
            SelectHeroIDs[index] = heroID;
            return ErrCodeCommon.ErrCodeSuccess;
        }


        //----------------------------------根据类型获取参数进行缓存或者设置-----------------------------------------------
        //（不同的军队类型的操作，选择的英雄可能不同，同一类不同的军队类型的队伍参数如士兵职业类型的填充等是一致的，比如堡垒和镇守队伍之间）
        //（是否能点击英雄的权限）
        //--------------------是否有权限点击出兵的英雄图标-----------------------
        //--------------------缓存出兵字段--------------------------------------
        //----------------------------------------------------------------------

        //当前选择的舰艇，使用的类型 没有舰艇时，候补使用最前面的英雄列表
        public int CurSelectShipID { get; set; } = -1;
        /// <summary>
        /// Percentage per soldier type, keyed from construction by every player soldier type;
        /// CheckTypePerWithFill rescales the values to total TOTAL_PER.
        /// </summary>
        public Dictionary<int, int> soldierTypePer = new Dictionary<int, int>();


        public Dictionary<int, int> SoldierTypeExtraCapacities { get; private set; } = new Dictionary<int, int>();


        public bool IsCompleteDataGenerate { get; set; } = false;

        /// <summary>
        /// Unless a subclass overrides it, this starts at Unlock, the enum's zero value, so slot
        /// counts follow the ship's unlocked hero count.
        /// </summary>
        public virtual HeroNumType FillHeroType { get; set; }

        //全是0 且向后排 -----------当为0时，为需求满时，或者容量满时，

        //[{0,50003}, {1,50004},{2,50005},{3,50006},{4,50007}]
        public Dictionary<int, long> SelectHeroIDs { get; set; } = new Dictionary<int, long>();

        public UITroopCreateDataBase()
        {
            // Every player soldier type gets a key up front, since CheckTypePerWithFill reads
            // soldierTypePer[key] for each type.
            foreach (var soldierType in Const.SoldierConst.SoldierType.AllPlayerSoldierTypes)
            {
                soldierTypePer[soldierType] = 0;
            }
        }


        public virtual int GetCurHeroNum(int shipId)
        {
            return FillHeroType == HeroNumType.Unlock ? GetUnlockHeroNum(shipId) : GetMaxHeroNum(shipId);
        }

        public virtual int GetMaxHeroNum(int shipId)
        {
            return ((Utils.ShipID)shipId).MaxHeroNum;
        }

        public virtual int GetUnlockHeroNum(int shipId)
        {
            var meta = G.Player.GetMeta<ShipMeta>();
            return meta.GetHeroNum(shipId);
        }


        public Action onRefresh;

        public virtual bool ShowShipStatus => true;

        /// <summary>
        /// 士兵类型比是否为0
        /// </summary>
        /// <returns></returns>
        public bool SoldierTypePerIsAllZero()
        {
            // An empty map also counts as all zero.
            return soldierTypePer.All(kv => kv.Value == 0);
        }


        /// <summary>
        /// 检查士兵类型比设置是否正确
        /// 主要是当出现多类型士兵时，应该填充的问题
        /// </summary>
        /// <returns></returns>
        public void CheckTypePerWithFill()
        {
            var typePerSum = soldierTypePer.Values.Sum();
            // A sum of 0 returns early, which also keeps the division below from dividing by zero.
            if (typePerSum == TOTAL_PER || typePerSum == 0)
                return;
            int keyCount = Const.SoldierConst.SoldierType.AllPlayerSoldierTypes.Count;
            int total = 0;
            for (int i = 0; i < keyCount; i++)
            {
                var key = Const.SoldierConst.SoldierType.AllPlayerSoldierTypes[i];
                // The last type in AllPlayerSoldierTypes takes whatever the floored shares left,
                // so the total comes to exactly 100.
                if (i == keyCount - 1)
                {
                    soldierTypePer[key] = TOTAL_PER - total; 
                    break;
                }
                // Example with three types at 1, 1, 1 (sum 3): 33, 33, then the last gets 34; at
                // 1, 1, 2 (sum 4): 25, 25, then 50.
                var result = Mathf.FloorToInt((float)soldierTypePer[key] / typePerSum * 100);
                total += result;
                soldierTypePer[key] = result;
            }
        }

        const int TOTAL_PER = 100;  // 总占比
    }
}
