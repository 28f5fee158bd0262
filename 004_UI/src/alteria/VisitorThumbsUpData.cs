/*
 * Message recording likes from one visitor: ids, a like count, a timestamp, whether the first like
 * of the day is included, the player's max energy and a reward flag, as protobuf fields 1 to 7.
 * EnergyCount turns these into an energy amount using values from CConstCfg and is neither encoded
 * nor stored in BSON.
 */
using GameCommon.Cfg;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace alteria
{
    public sealed class VisitorThumbsUpData : IMessage
    {
        /// <summary>
        /// Computed on every read from counts, isContainFirstTimes, playerMaxEnergy and
        /// CConstCfg.Instance, so it changes whenever the config or any of these fields changes.
        /// </summary>
        [BsonIgnore]
        public int EnergyCount
        {
            get
            {
                if (isContainFirstTimes)
                {
                    // One like is taken out of counts and paid as a share of playerMaxEnergy
                    // rounded up; e.g. counts 3, LikeEnergyParameter 5, playerMaxEnergy 101 and a
                    // factor of 0.15 give 2 * 5 + CeilToInt(15.15) = 10 + 16 = 26, and with counts
                    // 0 the flat part becomes negative.
                    return (counts - 1) * CConstCfg.Instance.LikeEnergyParameter + Mathf.CeilToInt(playerMaxEnergy * CConstCfg.Instance.LikeEnergyEveryDayFirstParameter);
                }
                else
                {
                    // Without the first like every like earns the flat amount; with the same
                    // numbers, counts 3 gives 15.
                    return counts * CConstCfg.Instance.LikeEnergyParameter;
                }
            }
        }

        public System.Int64 ID { get; set; }

        public System.Int32 visitorPlayerID { get; set; }

        public System.Int32 counts { get; set; }

        public System.Int64 timeStamp { get; set; }

        public System.Boolean isContainFirstTimes { get; set; }

        public System.Int32 playerMaxEnergy { get; set; }

        public bool isReward { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (ID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(ID);
            }
            if (visitorPlayerID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(visitorPlayerID);
            }
            if (counts != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(counts);
            }
            if (timeStamp != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(timeStamp);
            }
            if (isContainFirstTimes != false)
            {
                writer.WriteTag(40);
                writer.WriteBool(isContainFirstTimes);
            }
            if (playerMaxEnergy != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(playerMaxEnergy);
            }
            if (isReward != false)
            {
                writer.WriteTag(56);
                writer.WriteBool(isReward);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // All fields return to defaults first so omitted zero or false values read back
            // correctly.
            ID = 0L;
            visitorPlayerID = 0;
            counts = 0;
            timeStamp = 0L;
            isContainFirstTimes = false;
            playerMaxEnergy = 0;
            isReward = false;
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt64();
                        break;
                    case 16:
                        visitorPlayerID = reader.ReadInt32();
                        break;
                    case 24:
                        counts = reader.ReadInt32();
                        break;
                    case 32:
                        timeStamp = reader.ReadInt64();
                        break;
                    case 40:
                        isContainFirstTimes = reader.ReadBool();
                        break;
                    case 48:
                        playerMaxEnergy = reader.ReadInt32();
                        break;
                    case 56:
                        isReward = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            ID = 0L;
            visitorPlayerID = 0;
            counts = 0;
            timeStamp = 0L;
            isContainFirstTimes = false;
            playerMaxEnergy = 0;
            isReward = false;
        }
    }
}
