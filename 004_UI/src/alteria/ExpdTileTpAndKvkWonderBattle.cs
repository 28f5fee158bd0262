/*
 * Defines protobuf-style messages for expedition tiles, teleports, monster searches and KvK wonder
 * battles, each writing its own fields to a CodedOutputStream and reading them back from a
 * CodedInputStream. The classes share one pattern: Encode writes a field only when it differs from
 * its default, Decode first resets every field and then loops over tags until ReadTag returns 0,
 * handing unknown tags to SkipLastField, and Reset clears fields the same way. Nested messages,
 * lists and maps are written between WriteMessageStart and WriteMessageEnd and read between
 * ReadMessageStart and ReadMessageEnd. Each Req class names its Ack class through ResponseType,
 * and each Ack carries an errCode at tag 8032.
 */
namespace alteria
{
    using global::alteria;
    using GARBEZO.Google.Protobuf;

    public sealed partial class ExpdUnionBasePartInfoChangedNtf : IMessage
    {
        /// <summary>
        /// Sent at tag 8, which is field 1 with varint wire type: protobuf tags are the field
        /// number times eight plus the wire type, so the four fields here sit at 8, 16, 24 and 32.
        /// </summary>
        public int abandonTileCount
        {
            get;
            set;
        }
        public long lastTeleportTime
        {
            get;
            set;
        }
        public long territoryValue
        {
            get;
            set;
        }
        public long occupyCost
        {
            get;
            set;
        }
        /// <summary>
        /// Writes each nonzero field as a tag followed by its varint value. A zero field produces
        /// no bytes, so a message whose fields are all zero encodes to nothing.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(abandonTileCount != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(abandonTileCount);
            }
            if(lastTeleportTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(lastTeleportTime);
            }
            if(territoryValue != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(territoryValue);
            }
            if(occupyCost != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(occupyCost);
            }
        }
        
        /// <summary>
        /// Clears every field first so values from an earlier decode on the same instance can't
        /// survive, then reads tags until ReadTag returns 0. A field absent from the input stays at
        /// its default, matching Encode leaving defaults out. A field that appears twice keeps the
        /// last value read.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            abandonTileCount = default(int);
            lastTeleportTime = default(long);
            territoryValue = default(long);
            occupyCost = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:abandonTileCount = reader.ReadInt32();break;
                case 16:lastTeleportTime = reader.ReadInt64();break;
                case 24:territoryValue = reader.ReadInt64();break;
                case 32:occupyCost = reader.ReadInt64();break;
                // Tags not listed are stepped over by SkipLastField, so input carrying extra
                // fields still yields the known ones.
                default:reader.SkipLastField();break;
            }
        }
        /// <summary>
        /// Puts the instance in the same state Decode starts from, so the object can be refilled
        /// without leftovers.
        /// </summary>
        public void Reset()
        {
            this.abandonTileCount = default(int);
            this.lastTeleportTime = default(long);
            this.territoryValue = default(long);
            this.occupyCost = default(long);
        }
    }
    
    [ResponseType("UnlockExpdTileMistAck")]
    public sealed partial class UnlockExpdTileMistReq : IRequest, IMessage
    {
        public int tileID
        {
            get;
            set;
        }
        public long unionID
        {
            get;
            set;
        }
        public int dataCfgID
        {
            get;
            set;
        }
        public long playerID
        {
            get;
            set;
        }
        /// <summary>
        /// int fields go through WriteInt32 and long fields through WriteInt64; all four use the
        /// varint wire type, so tags 8, 16, 24 and 32 are fields 1 to 4 in declaration order.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(tileID);
            }
            if(unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(unionID);
            }
            if(dataCfgID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(dataCfgID);
            }
            if(playerID != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(playerID);
            }
        }
        
        /// <summary>
        /// These tag values must match the ones Encode writes; if a tag changes on only one side,
        /// the other side sends that field to SkipLastField and leaves it at zero.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            tileID = default(int);
            unionID = default(long);
            dataCfgID = default(int);
            playerID = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:tileID = reader.ReadInt32();break;
                case 16:unionID = reader.ReadInt64();break;
                case 24:dataCfgID = reader.ReadInt32();break;
                case 32:playerID = reader.ReadInt64();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.tileID = default(int);
            this.unionID = default(long);
            this.dataCfgID = default(int);
            this.playerID = default(long);
        }
    }
    
    public sealed partial class UnlockExpdTileMistAck : IResponse, IMessage
    {
        /// <summary>
        /// Stored at tag 8032, which is field 1004 with varint wire type (1004 × 8 + 0), apart from
        /// the low field numbers the payload uses.
        /// </summary>
        public int errCode
        {
            get;
            set;
        }
        public int tileID
        {
            get;
            set;
        }
        /// <summary>
        /// errCode is written before tileID, but Decode matches by tag, so wire order doesn't
        /// affect reading. A zero errCode is omitted, and a decoded ack without tag 8032 reads
        /// errCode as 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(tileID);
            }
        }
        
        /// <summary>
        /// Accepts tags 8 and 8032 in either order; anything else is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = default(int);
            tileID = default(int);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:tileID = reader.ReadInt32();break;
                case 8032:errCode = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.errCode = default(int);
            this.tileID = default(int);
        }
    }
    
    public sealed partial class UnlockExpdTileMistNtf : IMessage
    {
        public int tileID
        {
            get;
            set;
        }
        public long unionID
        {
            get;
            set;
        }
        /// <summary>
        /// Tag 8 carries tileID and tag 16 carries unionID, both left out when zero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(tileID);
            }
            if(unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(unionID);
            }
        }
        
        /// <summary>
        /// Resets both fields, then fills whichever of tags 8 and 16 are present.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            tileID = default(int);
            unionID = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:tileID = reader.ReadInt32();break;
                case 16:unionID = reader.ReadInt64();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.tileID = default(int);
            this.unionID = default(long);
        }
    }
    
    [ResponseType("CreateExpdTpAck")]
    public sealed partial class CreateExpdTpReq : IRequest, IMessage
    {
        public long unitID
        {
            get;
            set;
        }
        public long startTime
        {
            get;
            set;
        }
        public long endTime
        {
            get;
            set;
        }
        public long ownerID
        {
            get;
            set;
        }
        public int seasonCfgId
        {
            get;
            set;
        }
        /// <summary>
        /// The one reference-typed field of this request; null means the coordinate is absent and
        /// nothing is written for it.
        /// </summary>
        public Coord coord
        {
            get;
            set;
        }
        public int expdServerID
        {
            get;
            set;
        }
        public long expdSceneID
        {
            get;
            set;
        }
        public long unionID
        {
            get;
            set;
        }
        public long playerID
        {
            get;
            set;
        }
        /// <summary>
        /// Writes the scalar fields as varints at tags 8 to 80 in steps of eight (fields 1 to 10),
        /// except field 6, which is the nested coord.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if(startTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(startTime);
            }
            if(endTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(endTime);
            }
            if(ownerID != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(ownerID);
            }
            if(seasonCfgId != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(seasonCfgId);
            }
            // Tag 50 is field 6 with wire type 2 (6 × 8 + 2), the length-delimited type used for
            // nested messages, so coord's bytes are framed rather than inlined.
            if(coord != null)
            {
                writer.WriteTag(50);
                // WriteMessageStart and WriteMessageEnd bracket coord's own Encode output so its
                // fields stay apart from the outer message's fields; the two calls have to stay
                // paired.
                writer.WriteMessageStart();
                if(coord != null)
                {
                    coord.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(expdServerID != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(expdServerID);
            }
            if(expdSceneID != 0L)
            {
                writer.WriteTag(64);
                writer.WriteInt64(expdSceneID);
            }
            if(unionID != 0L)
            {
                writer.WriteTag(72);
                writer.WriteInt64(unionID);
            }
            if(playerID != 0L)
            {
                writer.WriteTag(80);
                writer.WriteInt64(playerID);
            }
        }
        
        /// <summary>
        /// Sets coord to null along with the scalar resets so a coord from an earlier decode can't
        /// leak into a message that doesn't carry one.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unitID = default(long);
            startTime = default(long);
            endTime = default(long);
            ownerID = default(long);
            seasonCfgId = default(int);
            coord = null;
            expdServerID = default(int);
            expdSceneID = default(long);
            unionID = default(long);
            playerID = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:unitID = reader.ReadInt64();break;
                case 16:startTime = reader.ReadInt64();break;
                case 24:endTime = reader.ReadInt64();break;
                case 32:ownerID = reader.ReadInt64();break;
                case 40:seasonCfgId = reader.ReadInt32();break;
                // Each tag 50 builds a new Coord, replacing any earlier one instead of merging
                // into it. If ReadMessageStart returns false the fresh Coord is kept undecoded, so
                // coord ends up non-null with default values; otherwise Coord.Decode reads the
                // nested fields and ReadMessageEnd(false) closes the block.
                case 50:coord = new Coord();if(reader.ReadMessageStart()){coord.Decode(reader);reader.ReadMessageEnd(false);break;}break;
                case 56:expdServerID = reader.ReadInt32();break;
                case 64:expdSceneID = reader.ReadInt64();break;
                case 72:unionID = reader.ReadInt64();break;
                case 80:playerID = reader.ReadInt64();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.unitID = default(long);
            this.startTime = default(long);
            this.endTime = default(long);
            this.ownerID = default(long);
            this.seasonCfgId = default(int);
            this.coord = null;
            this.expdServerID = default(int);
            this.expdSceneID = default(long);
            this.unionID = default(long);
            this.playerID = default(long);
        }
    }
    
    public sealed partial class CreateExpdTpAck : IResponse, IMessage
    {
        /// <summary>
        /// At tag 8032 like the other acks, so a reply can report an error alongside unitID and
        /// unionID.
        /// </summary>
        public int errCode
        {
            get;
            set;
        }
        public long unitID
        {
            get;
            set;
        }
        public long unionID
        {
            get;
            set;
        }
        /// <summary>
        /// Writes errCode, unitID at tag 8 and unionID at tag 16, each only when nonzero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if(unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(unionID);
            }
        }
        
        /// <summary>
        /// Reads the three fields by tag in any order; missing ones stay zero after the reset.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = default(int);
            unitID = default(long);
            unionID = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:unitID = reader.ReadInt64();break;
                case 16:unionID = reader.ReadInt64();break;
                case 8032:errCode = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.errCode = default(int);
            this.unitID = default(long);
            this.unionID = default(long);
        }
    }
    
    [ResponseType("RemoveExpdTpAck")]
    public sealed partial class RemoveExpdTpReq : IRequest, IMessage
    {
        public long unitID
        {
            get;
            set;
        }
        public long activityID
        {
            get;
            set;
        }
        public long playerID
        {
            get;
            set;
        }
        /// <summary>
        /// unitID, activityID and playerID go to tags 8, 16 and 24 as varint longs, skipped when
        /// zero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if(activityID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(activityID);
            }
            if(playerID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(playerID);
            }
        }
        
        /// <summary>
        /// Clears all three fields before reading so a reused request object holds only this
        /// input's values.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unitID = default(long);
            activityID = default(long);
            playerID = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:unitID = reader.ReadInt64();break;
                case 16:activityID = reader.ReadInt64();break;
                case 24:playerID = reader.ReadInt64();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.unitID = default(long);
            this.activityID = default(long);
            this.playerID = default(long);
        }
    }
    
    public sealed partial class RemoveExpdTpAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }
        public long unitID
        {
            get;
            set;
        }
        /// <summary>
        /// Only the nonzero fields are written, so a successful ack with unitID 0 encodes to
        /// nothing.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
        }
        
        /// <summary>
        /// errCode and unitID are matched by tag; unknown tags are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = default(int);
            unitID = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:unitID = reader.ReadInt64();break;
                case 8032:errCode = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.errCode = default(int);
            this.unitID = default(long);
        }
    }
    
    [ResponseType("ResetCreateExpdTpCdAck")]
    public sealed partial class ResetCreateExpdTpCdReq : IRequest, IMessage
    {
        public long playerID
        {
            get;
            set;
        }
        public long activityID
        {
            get;
            set;
        }
        /// <summary>
        /// playerID at tag 8 and activityID at tag 16, each omitted when zero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            if(activityID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(activityID);
            }
        }
        
        /// <summary>
        /// Resets both IDs, then fills those present in the input.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            playerID = default(long);
            activityID = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:playerID = reader.ReadInt64();break;
                case 16:activityID = reader.ReadInt64();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.playerID = default(long);
            this.activityID = default(long);
        }
    }
    
    public sealed partial class ResetCreateExpdTpCdAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }
        /// <summary>
        /// errCode is the only field, so an ack with errCode 0 encodes to zero bytes and decodes
        /// back as 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }
        
        /// <summary>
        /// With only one known tag, every other tag goes to SkipLastField.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = default(int);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8032:errCode = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.errCode = default(int);
        }
    }
    
    public sealed partial class UpdateExpdMonsterTroopInfoNtf : IMessage
    {
        public ExpdMonsterTroopInfo monsterTroopInfo
        {
            get;
            set;
        }
        /// <summary>
        /// The troop info goes in a tag 10 block (field 1, wire type 2) and only when it is not
        /// null.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(monsterTroopInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(monsterTroopInfo != null)
                {
                    monsterTroopInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            monsterTroopInfo = null;
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                // A new ExpdMonsterTroopInfo replaces any earlier one for each tag 10; if
                // ReadMessageStart returns false it stays with default values instead of null.
                case 10:monsterTroopInfo = new ExpdMonsterTroopInfo();if(reader.ReadMessageStart()){monsterTroopInfo.Decode(reader);reader.ReadMessageEnd(false);break;}break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.monsterTroopInfo = null;
        }
    }
    
    [ResponseType("FindExpdMonsterUnitAck")]
    public sealed partial class FindExpdMonsterUnitReq : IRequest, IMessage
    {
        public long unionID
        {
            get;
            set;
        }
        public int level
        {
            get;
            set;
        }
        /// <summary>
        /// unionID at tag 8 and level at tag 16, skipped when zero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(unionID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionID);
            }
            if(level != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(level);
            }
        }
        
        /// <summary>
        /// Both fields reset before reading; absent ones stay zero.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionID = default(long);
            level = default(int);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:unionID = reader.ReadInt64();break;
                case 16:level = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.unionID = default(long);
            this.level = default(int);
        }
    }
    
    public sealed partial class FindExpdMonsterUnitAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }
        /// <summary>
        /// Created once and given a private setter, so callers fill or clear this list but can't
        /// replace it; Decode and Reset clear it in place.
        /// </summary>
        public global::System.Collections.Generic.List<UnitSummary> units { get; private set; } = new global::System.Collections.Generic.List<UnitSummary>();
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Each element is written as its own tag 10 block (field 1, wire type 2), one per
            // entry in list order. A null entry still writes the tag and an empty block, so it
            // decodes back as an empty UnitSummary rather than null.
            foreach(var entry in units)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(entry != null)
                {
                    entry.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            errCode = default(int);
            // Clearing first keeps the list to this decode's entries instead of appending to an
            // earlier result.
            units.Clear();
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                // Appends a placeholder and replaces it with a new UnitSummary, so each tag 10
                // adds exactly one element even when ReadMessageStart returns false, in which case
                // the element keeps default values. Three tag 10 blocks give a list of three in
                // wire order.
                case 10:{units.Add(null);units[units.Count-1] = new UnitSummary();if(reader.ReadMessageStart()){units[units.Count-1].Decode(reader);reader.ReadMessageEnd(false);break;}break;}
                case 8032:errCode = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.errCode = default(int);
            this.units.Clear();
        }
    }
    
    [ResponseType("GoToExpdByUnitIDAck")]
    public sealed partial class GoToExpdByUnitIDReq : IRequest, IMessage
    {
        public long unitID
        {
            get;
            set;
        }
        /// <summary>
        /// A zero unitID is left out, so the request then has no bytes at all.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
        }
        
        /// <summary>
        /// Reads unitID from tag 8 and skips any other tag.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unitID = default(long);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:unitID = reader.ReadInt64();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.unitID = default(long);
        }
    }
    
    public sealed partial class GoToExpdByUnitIDAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }
        public long unitID
        {
            get;
            set;
        }
        /// <summary>
        /// Nested position message; null means no position was sent.
        /// </summary>
        public Vec3 worldPos
        {
            get;
            set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if(worldPos != null)
            {
                // Tag 18 is field 2 with wire type 2, the framed form needed for a nested message.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if(worldPos != null)
                {
                    worldPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            errCode = default(int);
            unitID = default(long);
            worldPos = null;
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:unitID = reader.ReadInt64();break;
                // A new Vec3 is built for each tag 18, replacing any earlier one; it is decoded
                // only when ReadMessageStart returns true.
                case 18:worldPos = new Vec3();if(reader.ReadMessageStart()){worldPos.Decode(reader);reader.ReadMessageEnd(false);break;}break;
                case 8032:errCode = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.errCode = default(int);
            this.unitID = default(long);
            this.worldPos = null;
        }
    }
    
    [ResponseType("PullKvkWonderBattleInfoAck")]
    public sealed partial class PullKvkWonderBattleInfoReq : IRequest, IMessage
    {
        /// <summary>
        /// The request has no fields, so nothing is written.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
        }
        
        /// <summary>
        /// Still loops over tags so any fields in the input are consumed by SkipLastField rather
        /// than left unread.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
        }
    }
    
    public sealed partial class PullKvkWonderBattleInfoAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }
        /// <summary>
        /// Keyed by an int; built once with a private setter, so Decode and Reset clear it in
        /// place.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<int, KvkWonderBattleInfo> kvkWonderBattleInfo { get; private set; } = new global::System.Collections.Generic.Dictionary<int, KvkWonderBattleInfo>();

        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Each map entry becomes a tag 10 block holding the key at tag 8 and the value message
            // at tag 18 in its own nested block, the protobuf layout of a map as repeated
            // key/value entries. Entries follow the Dictionary's enumeration order.
            foreach(var entry in kvkWonderBattleInfo)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A key of 0 and a null value are both omitted; on decode the missing key reads as
                // 0 and the missing value as null, so both round-trip.
                if(entry.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(entry.Key);
                }
                if(entry.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if(entry.Value != null)
                    {
                        entry.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            errCode = default(int);
            kvkWonderBattleInfo.Clear();
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                // Reads one entry: k and v start as 0 and null, the inner loop fills them from
                // tags 8 and 18 until the entry block ends, and the pair is then added.
                // Dictionary.Add throws on a key already present, so two entries with the same
                // key, including two that both omit it and so both get 0, stop the decode. If
                // ReadMessageStart returns false, nothing is added.
                case 10:{if(reader.ReadMessageStart()){int k = default(int);KvkWonderBattleInfo v = null;uint tag;while((tag = reader.ReadTag()) != 0) switch(tag){case 8:k = reader.ReadInt32();break;case 18:v = new KvkWonderBattleInfo();if(reader.ReadMessageStart()){v.Decode(reader);reader.ReadMessageEnd(false);break;}break;default:reader.SkipLastField();break;}kvkWonderBattleInfo.Add(k,v);reader.ReadMessageEnd(false);break;}break;}
                case 8032:errCode = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        /// <summary>
        /// Clears the map in place along with errCode.
        /// </summary>
        public void Reset()
        {
            this.errCode = default(int);
            this.kvkWonderBattleInfo.Clear();
        }
    }
    
    public sealed partial class BatchUpdateKvkWonderBattleInfosNtf : IMessage
    {
        /// <summary>
        /// Same map shape as in PullKvkWonderBattleInfoAck, carried without an errCode.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<int, KvkWonderBattleInfo> kvkWonderBattleInfo { get; private set; } = new global::System.Collections.Generic.Dictionary<int, KvkWonderBattleInfo>();

        public void Encode(CodedOutputStream writer)
        {
            // Writes the same entry layout as the ack: key at tag 8, value at tag 18, each entry
            // inside a tag 10 block.
            foreach(var entry in kvkWonderBattleInfo)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(entry.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(entry.Key);
                }
                if(entry.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if(entry.Value != null)
                    {
                        entry.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            kvkWonderBattleInfo.Clear();
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                // Parsed the same way as the ack's entries, so a repeated key also makes Add throw
                // here.
                case 10:{if(reader.ReadMessageStart()){int k = default(int);KvkWonderBattleInfo v = null;uint tag;while((tag = reader.ReadTag()) != 0) switch(tag){case 8:k = reader.ReadInt32();break;case 18:v = new KvkWonderBattleInfo();if(reader.ReadMessageStart()){v.Decode(reader);reader.ReadMessageEnd(false);break;}break;default:reader.SkipLastField();break;}kvkWonderBattleInfo.Add(k,v);reader.ReadMessageEnd(false);break;}break;}
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.kvkWonderBattleInfo.Clear();
        }
    }
    
    public sealed partial class UpdateKvkWonderBattleInfoNtf : IMessage
    {
        public int kvkWonderCfgID
        {
            get;
            set;
        }
        /// <summary>
        /// Nested battle state for the wonder named by kvkWonderCfgID; null means none was sent.
        /// </summary>
        public KvkWonderBattleInfo battleInfo
        {
            get;
            set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(kvkWonderCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(kvkWonderCfgID);
            }
            if(battleInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if(battleInfo != null)
                {
                    battleInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(CodedInputStream reader)
        {
            kvkWonderCfgID = default(int);
            battleInfo = null;
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:kvkWonderCfgID = reader.ReadInt32();break;
                // A fresh KvkWonderBattleInfo replaces any earlier value for each tag 18, and
                // keeps default values if ReadMessageStart returns false.
                case 18:battleInfo = new KvkWonderBattleInfo();if(reader.ReadMessageStart()){battleInfo.Decode(reader);reader.ReadMessageEnd(false);break;}break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.kvkWonderCfgID = default(int);
            this.battleInfo = null;
        }
    }
    
    public sealed partial class UpdateKvkWonderVoteUnionIDsNtf : IMessage
    {
        public int kvkWonderCfgID
        {
            get;
            set;
        }
        /// <summary>
        /// Built once with a private setter; Decode and Reset clear it in place.
        /// </summary>
        public global::System.Collections.Generic.List<long> voteUnionIDs { get; private set; } = new global::System.Collections.Generic.List<long>();
        public void Encode(CodedOutputStream writer)
        {
            if(kvkWonderCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(kvkWonderCfgID);
            }
            // The IDs are written as one tag 18 block (field 2, wire type 2) holding the values
            // back to back with no tag per value, the packed form for repeated scalars. The block
            // is written even when the list is empty, so every encoded message carries tag 18.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var entry in voteUnionIDs)
            {
                writer.WriteInt64(entry);
            }
            writer.WriteMessageEnd();
        }
        
        public void Decode(CodedInputStream reader)
        {
            kvkWonderCfgID = default(int);
            voteUnionIDs.Clear();
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:kvkWonderCfgID = reader.ReadInt32();break;
                case 18:
                {
                    // A false result adds nothing from this block; more than one tag 18 block
                    // would append into the same list.
                    if(reader.ReadMessageStart())
                    {
                        // Packed values have no tags of their own, so reading continues until
                        // ReachedLimit reports the block's end; IDs 7 and 9 written in that order
                        // come back as 7 then 9.
                        while(!reader.ReachedLimit)
                        {
                            voteUnionIDs.Add(reader.ReadInt64());
                        }
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.kvkWonderCfgID = default(int);
            this.voteUnionIDs.Clear();
        }
    }
    
    public sealed partial class LoseKvkWonderNtf : IMessage
    {
        public int kvkWonderCfgID
        {
            get;
            set;
        }
        /// <summary>
        /// Writes the wonder's config ID at tag 8, or nothing when it is 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(kvkWonderCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(kvkWonderCfgID);
            }
        }
        
        /// <summary>
        /// A message without tag 8 leaves kvkWonderCfgID at 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            kvkWonderCfgID = default(int);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:kvkWonderCfgID = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.kvkWonderCfgID = default(int);
        }
    }
    
    public sealed partial class OccupyKvkWonderNtf : IMessage
    {
        public int kvkWonderCfgID
        {
            get;
            set;
        }
        /// <summary>
        /// Same layout as LoseKvkWonderNtf: one varint at tag 8, omitted when 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if(kvkWonderCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(kvkWonderCfgID);
            }
        }
        
        /// <summary>
        /// Resets the ID, then reads tag 8 if present and skips the rest.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            kvkWonderCfgID = default(int);
            uint num;
            while((num = reader.ReadTag()) != 0) switch(num)
            {
                case 8:kvkWonderCfgID = reader.ReadInt32();break;
                default:reader.SkipLastField();break;
            }
        }
        public void Reset()
        {
            this.kvkWonderCfgID = default(int);
        }
    }
}
