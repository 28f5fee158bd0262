/*
 * Writes and reads one placed static unit: position, a combined long id, sea-area flag, unit type
 * and type id. Write encodes unitType * MAX_ID + ID except for the building and NPC monster types,
 * which keep ID alone, and throws when no unit config exists for the type pair. Read stores the
 * long back into ID as it is, so after a round trip ID holds the combined value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Game.Extensions;
using GameCommon;
using GameCommon.Unit;

namespace Extend
{
    /// <summary>
    /// 静态单位配置数据
    /// </summary>
    [Serializable]
    public class StaticUnitConfig : DataImportComp
    {
        public int unitType = (int)UnitTypeDef.Monster;
        public long ID = 0;			// 【生成新的】
        public alteria.SeaAreaFlag seaAreaFlag;
        public int typeID;

        public const long MAX_ID = 1000000000;  // 最大容量为10亿
        
        // 不需要 * MAX_ID 的类型
        private HashSet<int> mIgnoreMaxIDUnitTypes = new HashSet<int>()
        {
            (int)UnitTypeDef.Building,
            (int)UnitTypeDef.NPCMonster,
        };
        public override void Write(Stream stream)
        {
            stream.WriteVector3(transform.position);

            // With unitType 3 and ID 42 the written id is 3000000042; ID must stay below MAX_ID
            // for the type to remain separable.
            var id = unitType * MAX_ID + ID;
            if (mIgnoreMaxIDUnitTypes.Contains(unitType))
            {
                id = ID;
            }
            
            var unitCfg = UnitUtils.GetUnitCfg(unitType, typeID);
            if (unitCfg == null)
            {
                // The position has already been written by the time this throws, so the stream
                // holds a partial record.
                throw new Exception(string.Format("unitType:{0} typeID:{1} 不存在", unitType, typeID));
            }
            stream.WriteLong(id);
            stream.WriteInt(Convert.ToInt32(seaAreaFlag));
            stream.WriteInt(unitType);
            stream.WriteInt(typeID);
        }

        public override void Read(Stream stream)
        {
            transform.position = stream.ReadVector3();
			ID = stream.ReadLong();
            seaAreaFlag = (alteria.SeaAreaFlag)stream.ReadInt();
            unitType = stream.ReadInt();
            typeID = stream.ReadInt();
        }
    }
}
