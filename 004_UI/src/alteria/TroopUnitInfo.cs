/*
 * Wraps one troop unit on the map for encoding and for reading its target. Reading TroopInfo or
 * Target creates the missing TroopInfoData or TargetInfoData on the spot, and the Target-based
 * properties go through it. Merely reading them therefore makes troopInfo and its target non-null,
 * and Encode will then write them. When the target has a positive expdTpUnitID, the type, id and
 * type-id getters return fixed values or that id in place of the stored ones.
 */
using MongoDB.Bson.Serialization.Attributes;
using UnityEngine;

namespace alteria
{
    public sealed class TroopUnitInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Never returns null: a new TroopInfoData is created and stored when troopInfo is null.
        /// </summary>
        [BsonIgnore]
        public TroopInfoData TroopInfo
        {
            get
            {
                if (troopInfo == null)
                {
                    troopInfo = new TroopInfoData();
                }
                return troopInfo;
            }
        }

        /// <summary>
        /// Goes through TroopInfo, so one read can create both troopInfo and its target.
        /// </summary>
        [BsonIgnore]
        public TargetInfoData Target
        {
            get
            {
                if (TroopInfo.target == null)
                {
                    TroopInfo.target = new TargetInfoData();
                }
                return TroopInfo.target;
            }
        }

        /// <summary>
        /// Tests the raw troopInfo property instead of TroopInfo, so clearing an empty unit creates
        /// nothing. Afterwards the getters below fall back to the stored target values.
        /// </summary>
        public void ClearExpdTpUnitId()
        {
            if (troopInfo?.target != null)
            {
                TroopInfo.target.expdTpUnitID = 0;
            }
        }

        /// <summary>
        /// A positive expdTpUnitID overrides the stored type with the constant 22. The setter still
        /// writes unitType, so a value set while the override is active is not seen until
        /// expdTpUnitID is cleared.
        /// </summary>
        [BsonIgnore]
        public int TargetUnitType
        {
            get => Target.expdTpUnitID > 0 ? 22 : Target.unitType;
            set => Target.unitType = value;
        }

        /// <summary>
        /// Example: expdTpUnitID 500 and unitID 7 read as 500, and after ClearExpdTpUnitId this
        /// reads 7.
        /// </summary>
        [BsonIgnore]
        public long TargetUnitId
        {
            get => Target.expdTpUnitID > 0 ? Target.expdTpUnitID : Target.unitID;
            set => Target.unitID = value;
        }

        /// <summary>
        /// Same override rule, with 9001 in place of typeID.
        /// </summary>
        [BsonIgnore]
        public int TargetTypeId
        {
            get => Target.expdTpUnitID > 0 ? 9001 : Target.typeID;
            set => Target.typeID = value;
        }

        /// <summary>
        /// No override here: always the stored ownerID, creating the target if needed.
        /// </summary>
        [BsonIgnore]
        public long TargetOwnerId
        {
            get => Target.ownerID;
            set => Target.ownerID = value;
        }

        [BsonIgnore]
        public int TargetOwnerUnitType
        {
            get => Target.ownerUnitType;
            set => Target.ownerUnitType = value;
        }

        /// <summary>
        /// Assigns a new Vec3 to target.targetPos when it is null before reading V3, so on a bare
        /// unit this getter creates three objects.
        /// </summary>
        [BsonIgnore]
        public Vector3 TargetPos
        {
            get
            {
                var target = Target;
                var targetPos = target.targetPos ??= new Vec3();
                return target.targetPos.V3;
            }
        }

        /// <summary>
        /// Decode replaces these objects instead of updating them in place, so references taken
        /// earlier through TroopInfo or Target keep pointing at the old objects.
        /// </summary>
        public TroopInfoData troopInfo { get; set; }
        public TroopState battleState { get; set; }
        public TroopPlayerInfo playerInfo { get; set; }
        public TroopExploreInfo exploreInfo { get; set; }
        public RallyTroopUnitInfo rallyInfo { get; set; }
        public bool isSoul { get; set; }
        /// <summary>
        /// Left out of Bson storage but still encoded in protobuf as field 16.
        /// </summary>
        [BsonIgnore]
        public TroopEmojiInfo emojiInfo { get; set; }
        public UnitTroopType troopType { get; set; }
        public TroopBoomExtraInfo boomExtraInfo { get; set; }

        /// <summary>
        /// Nested messages are written only when non-null, and the enums only when they are not at
        /// their defaults, Standby and None.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (troopInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (troopInfo != null)
                {
                    troopInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            // Standby is the default, so it is omitted here and restored by Decode and Reset.
            if (battleState != TroopState.Standby)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)battleState);
            }

            if (playerInfo != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (playerInfo != null)
                {
                    playerInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            if (exploreInfo != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (exploreInfo != null)
                {
                    exploreInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            if (rallyInfo != null)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if (rallyInfo != null)
                {
                    rallyInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            if (isSoul != false)
            {
                writer.WriteTag(112);
                writer.WriteBool(isSoul);
            }

            if (emojiInfo != null)
            {
                writer.WriteTag(130); 
                writer.WriteMessageStart();
                if (emojiInfo != null)
                {
                    emojiInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            // None is omitted; Decode and Reset restore it.
            if (troopType != UnitTroopType.None)
            {
                writer.WriteTag(160);
                writer.WriteEnum((int)troopType);
            }
            
            if (boomExtraInfo != null)
            {
                writer.WriteTag(178);
                writer.WriteMessageStart();
                if (boomExtraInfo != null)
                {
                    boomExtraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Resets all fields first. It then creates each nested message when its tag appears, even
        /// if ReadMessageStart returns false, and skips unknown tags.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            troopInfo = null;
            battleState = TroopState.Standby;
            playerInfo = null;
            exploreInfo = null;
            rallyInfo = null;
            isSoul = false;
            emojiInfo = null;
            troopType = UnitTroopType.None;
            boomExtraInfo = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            troopInfo = new TroopInfoData();
                            if (reader.ReadMessageStart())
                            {
                                troopInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;

                    case 16:
                        {
                            // Cast without a range check, like the other enum reads.
                            battleState = (TroopState)reader.ReadEnum();

                        }
                        break;

                    case 34:
                        {
                            playerInfo = new TroopPlayerInfo();
                            if (reader.ReadMessageStart())
                            {
                                playerInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;

                    case 42:
                        {
                            exploreInfo = new TroopExploreInfo();
                            if (reader.ReadMessageStart())
                            {
                                exploreInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;
                        
                    case 58:
                        {
                            rallyInfo = new RallyTroopUnitInfo();
                            if (reader.ReadMessageStart())
                            {
                                rallyInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;

                    case 112:
                        {
                            isSoul = reader.ReadBool();

                        }
                        break;

                    case 130:
                        {
                            emojiInfo = new TroopEmojiInfo();
                            if (reader.ReadMessageStart())
                            {
                                emojiInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;

                    case 160:
                        {
                            troopType = (UnitTroopType)reader.ReadEnum();
                        }
                        break;
                    
                    case 178:
                        {
                            boomExtraInfo = new TroopBoomExtraInfo();
                            if (reader.ReadMessageStart())
                            {
                                boomExtraInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;

                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Drops nested messages to null, so the next TroopInfo or Target read creates fresh ones.
        /// </summary>
        public void Reset()
        {
            troopInfo = null;
            battleState = TroopState.Standby;
            playerInfo = null;
            exploreInfo = null;
            rallyInfo = null;
            isSoul = false;
            emojiInfo = null;
            troopType = UnitTroopType.None;
            boomExtraInfo = null;
        }
    }
}
