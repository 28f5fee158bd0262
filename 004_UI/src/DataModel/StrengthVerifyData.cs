/*
 * Stores battle reports used to verify strength, grouped by battle type. Each new report is
 * appended to a capped client-side history. Its damage value and the report itself are also
 * recorded as the latest entry for that battle type in the two server-side maps.
 */
using System.Collections.Generic;
using alteria;
using MongoDB.Bson.Serialization.Attributes;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class StrengthVerifyData
    {
        [BsonSerializationTargets(SerializationTargets.Client)]
        public Dictionary<int, List<VerifyBattleRecordInfo>> records;

        [BsonSerializationTargets(SerializationTargets.Server)]
        public Dictionary<int, long> lastDamages = new();

        [BsonSerializationTargets(SerializationTargets.Server)]
        public Dictionary<int, VerifyBattleRecordInfo> lastBattleRecordDatas = new();
        
        // 添加一条战力验证战报
        public void AddNewRecord(VerifyBattleRecordInfo recordInfo)
        {
            // A null report is ignored, so none of the three maps change.
            if (recordInfo == null)
                return;

            if (records == null)
                records = new Dictionary<int, List<VerifyBattleRecordInfo>>();
            
            int battleType = recordInfo.battleType;
            if (!records.TryGetValue(battleType, out var recordList))
            {
                recordList = new List<VerifyBattleRecordInfo>();
                records.Add(battleType, recordList);
            }
            // When the list is at the configured cap, the oldest entry at index 0 is dropped
            // first. With a cap of 5 and 5 stored reports, the count stays at 5.
            if (recordList.Count >= GameCommon.Cfg.CConstCfg.Instance.HeroPowerDetectRecordNum)
            {
                recordList.RemoveAt(0);
            }
            recordList.Add(recordInfo);
            // The latest-damage and latest-report maps are overwritten on every call, whatever the
            // history cap.
            lastDamages[battleType] = recordInfo.damage;
            lastBattleRecordDatas[battleType] = recordInfo;
        }
    }
}
