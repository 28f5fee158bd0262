/*
 * Describes one map unit as a protobuf message. It has a core of scalar fields, position, rotation
 * and scale, a long-to-long attribute map, and many optional detail sub-messages that are each
 * either null or present. Encode writes the fields in ascending field number and leaves out
 * defaults. Decode first restores every default and then fills fields from tags until the stream
 * ends, skipping any tag it has no case for. Reset sets the same defaults, so the property list,
 * Encode, Decode and Reset must change together. Pos3, Dir and Scale translate the nested messages
 * to Unity vectors and are not stored in BSON.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace alteria
{
    [Bson.BsonModel]
    public sealed class UnitInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Reading never allocates, and a null position reads as Vector3.zero. Writing creates the
        /// Coord on first use, which makes Encode start emitting field 4.
        /// </summary>
        [BsonIgnore]
        public UnityEngine.Vector3 Pos3
		{       
			get
			{
				return position?.Pos3 ?? Vector3.zero;
			}
			set
			{
				if(position == null)
                    position = new Coord();
				position.Pos3 = value;
			}
		}
        /// <summary>
        /// Unlike Pos3 and Scale, this getter creates a Rotation when none exists. Just reading Dir
        /// therefore makes rotation non-null, and the next Encode writes field 5 with it.
        /// </summary>
        [BsonIgnore]
        public UnityEngine.Vector3 Dir
        {
            get
            {
                if (rotation == null)
                    rotation = new Rotation();
                return rotation.Euler;
            }
            set
            {
                if (rotation == null)
                    rotation = new Rotation();
                rotation.Euler = value;
            }
        }
        /// <summary>
        /// A null scale reads as Vector3.one rather than zero. The setter creates the Vec3 lazily,
        /// as Pos3 does.
        /// </summary>
        [BsonIgnore]
        public UnityEngine.Vector3 Scale
        {
            get
            {
                return scale?.V3 ?? Vector3.one;
            }
            set
            {
                if (scale == null)
                    scale = new Vec3();
                scale.V3 = value;
            }
        }
        /// <summary>
        /// BsonId makes id the document key under the MongoDB mapping; on the wire it is field 1, a
        /// varint.
        /// </summary>
        [BsonId]
        public long id { get; set; }
        public int unitType { get; set; }
        public int typeID { get; set; }
        public Coord position { get; set; }
        public Rotation rotation { get; set; }
        /// <summary>
        /// name starts as the empty string, and Decode and Reset restore that. Encode omits both
        /// null and empty names, so either one decodes back as empty.
        /// </summary>
        public string name { get; set; } = "";
        public long ownerID { get; set; }
        /// <summary>
        /// attrs is only cleared and refilled, never replaced, because its setter is private. A
        /// reference to it taken elsewhere stays linked to this instance through Decode and Reset.
        /// </summary>
        public Dictionary<long, long> attrs { get; private set; } = new Dictionary<long, long>();
        public int ownerUnitType { get; set; }
        /// <summary>
        /// SeaAreaFlag.None is the default that Encode omits and that Decode and Reset restore.
        /// </summary>
        public SeaAreaFlag originSeaArea { get; set; }
        public Vec3 scale { get; set; }
        /// <summary>
        /// Each sub-message from here on is optional. Null means absent, and a non-null one is
        /// written as a length-delimited field.
        /// </summary>
        public TroopUnitInfo troopInfo { get; set; }
        public WonderUnitInfo wonderInfo { get; set; }
        public CityUnitInfo cityInfo { get; set; }
        public BattleUnitInfo battleUnitInfo { get; set; }
        public MovementUnitInfo movementInfo { get; set; }
        public MonsterUnitInfo monsterInfo { get; set; }
        public QuestUnitInfo questUnitInfo { get; set; }
        public BuildingUnitInfo buildingUnitInfo { get; set; }
        public BossUnitInfo bossUnitInfo { get; set; }
        public UnionShipUnitInfo unionShipUnitInfo { get; set; }
        public UnionPirateUnitInfo unionPirateUnitInfo { get; set; }
        public int serverId { get; set; }
        public ShieldUnitInfo shieldInfo { get; set; }
        public CrossUnitInfo crossInfo { get; set; }
        public KvkTowerUnitInfo kvkTowerInfo { get; set; }
        public KvkActivityUnitInfo kvkActivityUnitInfo { get; set; }
        public BattleTroopInfo battleTroopInfo { get; set; }
        public long staticUnitCfgID { get; set; }
        public ExpdUnionBaseInfo expdUnionInfo { get; set; }
        public ExpdTileUnitInfo expdTileUnitInfo { get; set; }
        public ExpdTpUnitInfo expdTpInfo { get; set; }
        public ExpdMonsterUnitInfo expdMonsterInfo { get; set; }
        public ExpdMonumentUnitInfo expdMonumentInfo { get; set; }
        public ExpdThroneUnitInfo expdThroneInfo { get; set; }
        public VoteUnitInfo voteInfo { get; set; }
        public BuffUnitInfo buffUnitInfo { get; set; }
        public ActivityTopInfo activityTopInfo { get; set; }
        public MessageBoardInfo messageBoardInfo { get; set; }

        /// <summary>
        /// A freshly reset UnitInfo encodes to no bytes, since every scalar is zero, name is empty,
        /// attrs is empty and every sub-message is null.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Tag 8 is field 1 with wire type 0, a varint. Tags 16 and 24 are fields 2 and 3 in
            // the same way.
            if (this.id != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.id);
            }
            if (this.unitType != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.unitType);
            }
            if (this.typeID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.typeID);
            }
            if (this.position != null)
            {
                // Tag 34 is field 4 with wire type 2. WriteMessageStart and WriteMessageEnd
                // bracket the Coord so it goes out as one length-delimited field.
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (this.position != null) this.position.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.rotation != null)
            {
                // Tag 42 is field 5, the nested Rotation, framed the same way as position.
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (this.rotation != null) this.rotation.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (!string.IsNullOrEmpty(this.name))
            {
                // Tag 50 is field 6, a length-delimited UTF-8 string.
                writer.WriteTag(50);
                writer.WriteString(this.name);
            }
            if (this.ownerID != 0L)
            {
                // Tag 56 is field 7, the owner id as a varint.
                writer.WriteTag(56);
                writer.WriteInt64(this.ownerID);
            }
            // Each map pair is its own field-8 entry, with the key as inner field 1 and the value
            // as inner field 2. For example, {5: 0} writes an entry holding only the key and
            // decodes back as 5 → 0.
            foreach (KeyValuePair<long, long> current in this.attrs)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if (current.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(current.Key);
                }
                if (current.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(current.Value);
                }
                writer.WriteMessageEnd();
            }
            if (this.ownerUnitType != 0)
            {
                // Tag 72 is field 9, a varint.
                writer.WriteTag(72);
                writer.WriteInt32(this.ownerUnitType);
            }
            if (this.originSeaArea != SeaAreaFlag.None)
            {
                // Tag 88 is field 11. The enum is sent as its integer value, using wire type 0
                // like any varint.
                writer.WriteTag(88);
                writer.WriteEnum((int)this.originSeaArea);
            }
            if (this.scale != null)
            {
                // Tag 106 is field 13, the nested Vec3 that backs Scale.
                writer.WriteTag(106);
                writer.WriteMessageStart();
                if (this.scale != null) this.scale.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.troopInfo != null)
            {
                // Tag 114 is field 14; the detail sub-messages follow here, one per field.
                writer.WriteTag(114);
                writer.WriteMessageStart();
                if (this.troopInfo != null) this.troopInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.wonderInfo != null)
            {
                // Field 16 and above no longer fit a one-byte tag. Tag 130 (field 16, wire type 2)
                // is therefore sent as the two varint bytes 0x82 0x01.
                writer.WriteTag(130);
                writer.WriteMessageStart();
                if (this.wonderInfo != null) this.wonderInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.cityInfo != null)
            {
                // Tag 138 is field 17 and tag 146 below is field 18.
                writer.WriteTag(138);
                writer.WriteMessageStart();
                if (this.cityInfo != null) this.cityInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.battleUnitInfo != null)
            {
                writer.WriteTag(146);
                writer.WriteMessageStart();
                if (this.battleUnitInfo != null) this.battleUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.movementInfo != null)
            {
                // Tag 162 is field 20; tags 178, 186, 194 and 202 that follow are fields 22 to 25.
                writer.WriteTag(162);
                writer.WriteMessageStart();
                if (this.movementInfo != null) this.movementInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.monsterInfo != null)
            {
                writer.WriteTag(178);
                writer.WriteMessageStart();
                if (this.monsterInfo != null) this.monsterInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.questUnitInfo != null)
            {
                writer.WriteTag(186);
                writer.WriteMessageStart();
                if (this.questUnitInfo != null) this.questUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.buildingUnitInfo != null)
            {
                writer.WriteTag(194);
                writer.WriteMessageStart();
                if (this.buildingUnitInfo != null) this.buildingUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.bossUnitInfo != null)
            {
                writer.WriteTag(202);
                writer.WriteMessageStart();
                if (this.bossUnitInfo != null) this.bossUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.unionShipUnitInfo != null)
            {
                // Tags 210 and 218 are fields 26 and 27.
                writer.WriteTag(210);
                writer.WriteMessageStart();
                if (this.unionShipUnitInfo != null) this.unionShipUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.unionPirateUnitInfo != null)
            {
                writer.WriteTag(218);
                writer.WriteMessageStart();
                if (this.unionPirateUnitInfo != null) this.unionPirateUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.serverId != 0)
            {
                // Tag 224 is field 28 with wire type 0, so serverId is a plain varint between
                // sub-messages.
                writer.WriteTag(224);
                writer.WriteInt32(this.serverId);
            }
            if (this.shieldInfo != null)
            {
                // Tag 234 is field 29; tags 250 through 274 that follow are fields 31 to 34.
                writer.WriteTag(234);
                writer.WriteMessageStart();
                if (this.shieldInfo != null) this.shieldInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.crossInfo != null)
            {
                writer.WriteTag(250);
                writer.WriteMessageStart();
                if (this.crossInfo != null) this.crossInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.kvkTowerInfo != null)
            {
                writer.WriteTag(258);
                writer.WriteMessageStart();
                if (this.kvkTowerInfo != null) this.kvkTowerInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.kvkActivityUnitInfo != null)
            {
                writer.WriteTag(266);
                writer.WriteMessageStart();
                if (this.kvkActivityUnitInfo != null) this.kvkActivityUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.battleTroopInfo != null)
            {
                writer.WriteTag(274);
                writer.WriteMessageStart();
                if (this.battleTroopInfo != null) this.battleTroopInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.staticUnitCfgID != 0L)
            {
                // Tag 288 is field 36, a varint carrying a 64-bit id.
                writer.WriteTag(288);
                writer.WriteInt64(this.staticUnitCfgID);
            }
            if (this.expdUnionInfo != null)
            {
                // Tags 298, 306 and 314 are fields 37 to 39.
                writer.WriteTag(298);
                writer.WriteMessageStart();
                if (this.expdUnionInfo != null) this.expdUnionInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.expdTileUnitInfo != null)
            {
                writer.WriteTag(306);
                writer.WriteMessageStart();
                if (this.expdTileUnitInfo != null) this.expdTileUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.expdTpInfo != null)
            {
                writer.WriteTag(314);
                writer.WriteMessageStart();
                if (this.expdTpInfo != null) this.expdTpInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.expdMonsterInfo != null)
            {
                // Tags 330 and 338 are fields 41 and 42, and tag 362 below is field 45.
                writer.WriteTag(330);
                writer.WriteMessageStart();
                if (this.expdMonsterInfo != null) this.expdMonsterInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.expdMonumentInfo != null)
            {
                writer.WriteTag(338);
                writer.WriteMessageStart();
                if (this.expdMonumentInfo != null) this.expdMonumentInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.expdThroneInfo != null)
            {
                writer.WriteTag(362);
                writer.WriteMessageStart();
                if (this.expdThroneInfo != null) this.expdThroneInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.voteInfo != null)
            {
                // Tags 370 to 394 are fields 46 to 49, the highest numbers this message writes.
                writer.WriteTag(370);
                writer.WriteMessageStart();
                if (this.voteInfo != null) this.voteInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.buffUnitInfo != null)
            {
                writer.WriteTag(378);
                writer.WriteMessageStart();
                if (this.buffUnitInfo != null) this.buffUnitInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.activityTopInfo != null)
            {
                writer.WriteTag(386);
                writer.WriteMessageStart();
                if (this.activityTopInfo != null) this.activityTopInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.messageBoardInfo != null)
            {
                writer.WriteTag(394);
                writer.WriteMessageStart();
                if (this.messageBoardInfo != null) this.messageBoardInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Decode replaces content and never merges. Every field is first set to the same default
        /// Reset uses, so a field absent from the stream ends up at its default.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.id = 0L;
            this.unitType = 0;
            this.typeID = 0;
            this.position = null;
            this.rotation = null;
            this.name = "";
            this.ownerID = 0L;
            this.attrs.Clear();
            this.ownerUnitType = 0;
            this.originSeaArea = SeaAreaFlag.None;
            this.scale = null;
            this.troopInfo = null;
            this.wonderInfo = null;
            this.cityInfo = null;
            this.battleUnitInfo = null;
            this.movementInfo = null;
            this.monsterInfo = null;
            this.questUnitInfo = null;
            this.buildingUnitInfo = null;
            this.bossUnitInfo = null;
            this.unionShipUnitInfo = null;
            this.unionPirateUnitInfo = null;
            this.serverId = 0;
            this.shieldInfo = null;
            this.crossInfo = null;
            this.kvkTowerInfo = null;
            this.kvkActivityUnitInfo = null;
            this.battleTroopInfo = null;
            this.staticUnitCfgID = 0L;
            this.expdUnionInfo = null;
            this.expdTileUnitInfo = null;
            this.expdTpInfo = null;
            this.expdMonsterInfo = null;
            this.expdMonumentInfo = null;
            this.expdThroneInfo = null;
            this.voteInfo = null;
            this.buffUnitInfo = null;
            this.activityTopInfo = null;
            this.messageBoardInfo = null;
            uint num;
            // ReadTag returns 0 at the end of this message, which ends the loop. When UnitInfo is
            // nested, the enclosing ReadMessageStart/ReadMessageEnd pair decides where that end
            // falls.
            while ((num = reader.ReadTag()) != 0u)
            {
                uint num2 = num;
                // Every matched case ends with continue, which restarts the while loop. Only tags
                // with no case fall out of the switch to SkipLastField.
                switch (num2)
                {
                    case 8u:
                        this.id = reader.ReadInt64();
                        continue;
                    case 16u:
                        this.unitType = reader.ReadInt32();
                        continue;
                    case 24u:
                        this.typeID = reader.ReadInt32();
                        continue;
                    case 34u:
                        // The Coord is created before ReadMessageStart, so position is non-null
                        // even if that call returns false and nothing is decoded into it. A second
                        // field-4 occurrence replaces the first object instead of merging into it.
                        this.position = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            this.position.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 42u:
                        // Same pattern as position: allocate, then decode only when
                        // ReadMessageStart returns true, then close with ReadMessageEnd.
                        this.rotation = new Rotation();
                        if (reader.ReadMessageStart())
                        {
                            this.rotation.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 50u:
                        // A repeated scalar or string tag overwrites the earlier value, so the
                        // last occurrence wins.
                        this.name = reader.ReadString();
                        continue;
                    case 56u:
                        this.ownerID = reader.ReadInt64();
                        continue;
                    case 66u:
                        // Each entry is read into fresh locals, so a missing inner key or value
                        // stays 0. Inner tags other than 8 and 16 are skipped.
                        if (reader.ReadMessageStart())
                        {
                            long key = 0L;
                            long value = 0L;
                            uint num3;
                            while ((num3 = reader.ReadTag()) != 0u)
                            {
                                uint num4 = num3;
                                if (num4 != 8u)
                                {
                                    if (num4 != 16u)
                                    {
                                        reader.SkipLastField();
                                    }
                                    else
                                    {
                                        value = reader.ReadInt64();
                                    }
                                }
                                else
                                {
                                    key = reader.ReadInt64();
                                }
                            }
                            // Dictionary.Add throws ArgumentException if one stream carries the
                            // same key twice. attrs was cleared at the start of Decode, so only
                            // duplicates within this message collide.
                            this.attrs.Add(key, value);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 72u:
                        this.ownerUnitType = reader.ReadInt32();
                        continue;
                    case 88u:
                        // The cast accepts any integer ReadEnum returns, including values that
                        // match no SeaAreaFlag member, and stores it unchanged.
                        this.originSeaArea = (SeaAreaFlag)reader.ReadEnum();
                        continue;
                    case 106u:
                        // scale decodes like position. Encode omits a null scale, so it decodes
                        // back as null, and Scale then reads Vector3.one.
                        this.scale = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            this.scale.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 114u:
                        // Each remaining sub-message case follows the same allocate, start,
                        // decode, end sequence under its own tag.
                        this.troopInfo = new TroopUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.troopInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 130u:
                        // The switch compares the whole tag value, so the two-byte tags from 130
                        // upward match just like the one-byte tags.
                        this.wonderInfo = new WonderUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.wonderInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 138u:
                        this.cityInfo = new CityUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.cityInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 146u:
                        this.battleUnitInfo = new BattleUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.battleUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 162u:
                        this.movementInfo = new MovementUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.movementInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 178u:
                        this.monsterInfo = new MonsterUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.monsterInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 186u:
                        this.questUnitInfo = new QuestUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.questUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 194u:
                        this.buildingUnitInfo = new BuildingUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.buildingUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 202u:
                        this.bossUnitInfo = new BossUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.bossUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 210u:
                        this.unionShipUnitInfo = new UnionShipUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.unionShipUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 218u:
                        this.unionPirateUnitInfo = new UnionPirateUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.unionPirateUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 224u:
                        // Tag 224 is the varint serverId, one of the few scalar cases among the
                        // sub-messages.
                        this.serverId = reader.ReadInt32();
                        continue;
                    case 234u:
                        this.shieldInfo = new ShieldUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.shieldInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 250u:
                        this.crossInfo = new CrossUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.crossInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 258u:
                        this.kvkTowerInfo = new KvkTowerUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.kvkTowerInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 266u:
                        this.kvkActivityUnitInfo = new KvkActivityUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.kvkActivityUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 274u:
                        this.battleTroopInfo = new BattleTroopInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.battleTroopInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 288u:
                        // Tag 288 reads the 64-bit staticUnitCfgID as a varint.
                        this.staticUnitCfgID = reader.ReadInt64();
                        continue;
                    case 298u:
                        this.expdUnionInfo = new ExpdUnionBaseInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.expdUnionInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 306u:
                        this.expdTileUnitInfo = new ExpdTileUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.expdTileUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 314u:
                        this.expdTpInfo = new ExpdTpUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.expdTpInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 330u:
                        this.expdMonsterInfo = new ExpdMonsterUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.expdMonsterInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 338u:
                        this.expdMonumentInfo = new ExpdMonumentUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.expdMonumentInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 362u:
                        this.expdThroneInfo = new ExpdThroneUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.expdThroneInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 370u:
                        this.voteInfo = new VoteUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.voteInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 378u:
                        this.buffUnitInfo = new BuffUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.buffUnitInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 386u:
                        this.activityTopInfo = new ActivityTopInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.activityTopInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 394u:
                        // The last case, field 49.
                        this.messageBoardInfo = new MessageBoardInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.messageBoardInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                }
                // Reached only for tags with no case above. Skipping them moves the reader past
                // their whole value so the next ReadTag lands on a real tag.
                reader.SkipLastField();
            }
        }
        /// <summary>
        /// Sets the same defaults, field for field, as the start of Decode. A field added to one
        /// list also belongs in the other and in Encode, or a reused instance keeps an old value.
        /// </summary>
        public void Reset()
        {
            this.id = 0L;
            this.unitType = 0;
            this.typeID = 0;
            this.position = null;
            this.rotation = null;
            // name returns to the empty string, not null, matching its initializer.
            this.name = "";
            this.ownerID = 0L;
            // attrs is cleared rather than replaced, since its setter is private and outside
            // references to the map stay valid.
            this.attrs.Clear();
            this.ownerUnitType = 0;
            this.originSeaArea = SeaAreaFlag.None;
            this.scale = null;
            this.troopInfo = null;
            this.wonderInfo = null;
            this.cityInfo = null;
            this.battleUnitInfo = null;
            this.movementInfo = null;
            this.monsterInfo = null;
            this.questUnitInfo = null;
            this.buildingUnitInfo = null;
            this.bossUnitInfo = null;
            this.unionShipUnitInfo = null;
            this.unionPirateUnitInfo = null;
            this.serverId = 0;
            this.shieldInfo = null;
            this.crossInfo = null;
            this.kvkTowerInfo = null;
            this.kvkActivityUnitInfo = null;
            this.battleTroopInfo = null;
            this.staticUnitCfgID = 0L;
            this.expdUnionInfo = null;
            this.expdTileUnitInfo = null;
            this.expdTpInfo = null;
            this.expdMonsterInfo = null;
            this.expdMonumentInfo = null;
            this.expdThroneInfo = null;
            this.voteInfo = null;
            this.buffUnitInfo = null;
            this.activityTopInfo = null;
            this.messageBoardInfo = null;
        }
    }
}
