/*
 * Holds the wire message classes for guild ("union") help requests, help support, red-point flags,
 * score and power updates, and online-member pulls, each written by hand against a protobuf-style
 * reader and writer. Every class pairs an Encode that writes only non-default fields with a Decode
 * that first restores all defaults and then reads tags until the stream reports 0. Decode skips
 * unknown tags, so a message with extra fields still reads. Reset puts an instance back into the
 * same state Decode starts from, so one object can be filled again. Request classes name their
 * reply class by string through ResponseType.
 */
namespace alteria {
  /// <summary>
  /// Notification carrying one player's PvP kill count, with both values as int64 varints in fields
  /// 1 and 2.
  /// </summary>
  public sealed class UpdateUnionPlayerPvpKilledNumNtf : GARBEZO.Google.Protobuf.IMessage {
    public long playerID { get; set; }
    public long pvpKilledNums { get; set; }
    /// <summary>
    /// Writes each field only when it is nonzero, so a message with both values at 0 produces no
    /// bytes at all. For example, playerID 0 and pvpKilledNums 7 give only tag 16 followed by the
    /// varint 7.
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      if (playerID != 0) {
        // The tag is the field number shifted left three bits, ORed with the wire type: 1<<3 | 0
        // (varint) = 8, and field 2 gives 16.
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:playerID
        writer.WriteInt64(playerID);      
      }                        // encode code ends
      if (pvpKilledNums != 0) {
        writer.WriteTag(16);      // type:int64, tag:2(not packed), name:pvpKilledNums
        writer.WriteInt64(pvpKilledNums);      
      }
      // encode code ends.
    }


    /// <summary>
    /// Expects the reader to be bounded to this message, because the loop runs until ReadTag
    /// returns 0.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      playerID = 0;
      // Both fields are cleared before reading because Encode leaves out zero values, so an absent
      // field must read back as 0 rather than as a value left over from an earlier use of this
      // instance.
      pvpKilledNums = 0;
  
      uint tag;
      // If a tag appears more than once, the later value overwrites the earlier one.
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            // Any tag not listed below, including a known field number sent with another wire
            // type, is skipped, so senders that add fields do not break this reader.
            reader.SkipLastField();
            break;
          case 8:{
              playerID = reader.ReadInt64();
            }
            break;
          case 16:{
              pvpKilledNums = reader.ReadInt64();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Clears the same fields Decode clears, leaving the object equal to a freshly decoded empty
    /// message.
    /// </summary>
    public void Reset(){
      playerID = 0;
      pvpKilledNums = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Notification of a union's power value, with unionID and power as int64 varints in fields 1 and
  /// 2.
  /// </summary>
  public sealed class UpdateUnionPowerNtf : GARBEZO.Google.Protobuf.IMessage {
    public long unionID { get; set; }
    public long power { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      if (unionID != 0) {
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:unionID
        writer.WriteInt64(unionID);      
      }                        // encode code ends
      // A power of 0 is never written, so a receiver cannot tell "power is 0" apart from "power
      // not sent"; both decode to 0.
      if (power != 0) {
        writer.WriteTag(16);      // type:int64, tag:2(not packed), name:power
        writer.WriteInt64(power);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      unionID = 0;
      // Resetting first means a message holding only tag 8 leaves power at 0 and not at its
      // previous value.
      power = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          // Tag 8 is field 1 with wire type 0; the switch order does not matter because each case
          // matches exactly one tag value.
          case 8:{
              unionID = reader.ReadInt64();
            }
            break;
          case 16:{
              power = reader.ReadInt64();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Gives the same state as Decode's start, so a reused instance carries no values from the last
    /// message.
    /// </summary>
    public void Reset(){
      unionID = 0;
      power = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Notification that a player left a union, with unionID in field 1 and playerID in field 2, both
  /// int64 varints.
  /// </summary>
  public sealed class PlayerLeaveUnionNtf : GARBEZO.Google.Protobuf.IMessage {
    public long unionID { get; set; }
    public long playerID { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // With unionID 12 and playerID 0, only the bytes for tag 8 and varint 12 are written;
      // playerID then decodes as 0.
      if (unionID != 0) {
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:unionID
        writer.WriteInt64(unionID);      
      }                        // encode code ends
      if (playerID != 0) {
        writer.WriteTag(16);      // type:int64, tag:2(not packed), name:playerID
        writer.WriteInt64(playerID);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      unionID = 0;
      // Defaults are restored before the loop so that fields missing from the input read as 0.
      playerID = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            // Unknown fields are skipped, not kept, so re-encoding a decoded message drops them.
            reader.SkipLastField();
            break;
          case 8:{
              unionID = reader.ReadInt64();
            }
            break;
          case 16:{
              playerID = reader.ReadInt64();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    public void Reset(){
      unionID = 0;
      playerID = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Notification of a player's score, with a packed list of activity ids in field 1, the score in
  /// field 2 and the player id in field 3.
  /// </summary>
  public sealed class UpdatePlayerUnionSingleScoreNtf : GARBEZO.Google.Protobuf.IMessage {
    /// <summary>
    /// The list has a private setter, so callers change its contents and never replace it; Decode
    /// and Reset clear this same instance in place.
    /// </summary>
    public System.Collections.Generic.List<long> activityIds { get; private set; } = new System.Collections.Generic.List<long> ();
    public long progressScore { get; set; } // progressScore表示积分
    public long playerId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // Tag 10 is field 1 with wire type 2, length-delimited. Unlike the scalar fields, this block
      // is written even when the list is empty, so an empty list still produces the tag and an
      // empty bracketed block.
      writer.WriteTag(10);      // type:int64, tag:1(packed), name:activityIds
      writer.WriteMessageStart();
      // Elements go out in list order with no separators, since the enclosing block marks where
      // the run ends; for ids 3 and 5 the block holds the varints 3 then 5.
      for (int i = 0; i < activityIds.Count; i++) {
        writer.WriteInt64(activityIds[i]);
      }
      writer.WriteMessageEnd();
      // encode code ends
      if (progressScore != 0) {
        // Tag 16 is field 2 as a varint, and tag 24 below is 3<<3 | 0 for playerId.
        writer.WriteTag(16);      // type:int64, tag:2(not packed), name:progressScore
        writer.WriteInt64(progressScore);      
      }                        // encode code ends
      if (playerId != 0) {
        writer.WriteTag(24);      // type:int64, tag:3(not packed), name:playerId
        writer.WriteInt64(playerId);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      activityIds.Clear();
      progressScore = 0;
      playerId = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          // If tag 10 appears more than once, each block's values are appended after the earlier
          // ones, not substituted for them.
          case 10:{
              // When ReadMessageStart returns false, the block is not read and nothing is added to
              // the list.
              if (reader.ReadMessageStart()){
                // Reads varints until the reader reaches the end of the block, so the element
                // count comes from the block length and not from any count field.
                while (!reader.ReachedLimit){
                  long value = reader.ReadInt64();
                  activityIds.Add(value);
                }
                // Closes the block opened by ReadMessageStart; each start must be matched by this
                // end before the outer loop reads the next tag.
                reader.ReadMessageEnd(false);
              }
            }
            break;
          case 16:{
              progressScore = reader.ReadInt64();
            }
            break;
          case 24:{
              playerId = reader.ReadInt64();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Empties the list in place and zeroes both scalars, matching Decode's starting state.
    /// </summary>
    public void Reset(){
      activityIds.Clear();
      progressScore = 0;
      playerId = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Notification naming an activity (field 1, int64) and a packed list of int32 progress ids
  /// (field 2) to clear.
  /// </summary>
  public sealed class ClearUnionActivityProgressItemsNtf : GARBEZO.Google.Protobuf.IMessage {
    public long activityId { get; set; }
    public System.Collections.Generic.List<int> progressIds { get; private set; } = new System.Collections.Generic.List<int> ();
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // activityId is skipped when 0, but the progressIds block after it is always written.
      if (activityId != 0) {
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:activityId
        writer.WriteInt64(activityId);      
      }                        // encode code ends
      // Tag 18 is 2<<3 | 2: field 2, length-delimited. With an empty list the message still
      // carries this tag and an empty block.
      writer.WriteTag(18);      // type:int32, tag:2(packed), name:progressIds
      writer.WriteMessageStart();
      // Each element is written as an int32 varint, in the list's order.
      for (int i = 0; i < progressIds.Count; i++) {
        writer.WriteInt32(progressIds[i]);
      }
      writer.WriteMessageEnd();
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      activityId = 0;
      // Cleared in place so values from a previous use are not mixed into this one.
      progressIds.Clear();
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8:{
              activityId = reader.ReadInt64();
            }
            break;
          // Same packed-read pattern as the other lists: values are read until the block's end and
          // appended, and nothing is added if ReadMessageStart returns false.
          case 18:{
              if (reader.ReadMessageStart()){
                while (!reader.ReachedLimit){
                  int value = reader.ReadInt32();
                  progressIds.Add(value);
                }
                reader.ReadMessageEnd(false);
              }
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Restores the state Decode starts from: activityId 0 and an empty list.
    /// </summary>
    public void Reset(){
      activityId = 0;
      progressIds.Clear();
      
      // reset code ends.
    }


  }


  /// <summary>
  /// The attribute gives, as a string, the name of the reply type that goes with this request.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("PullUnionHelpListAck")]
  public sealed class PullUnionHelpListReq : GARBEZO.Google.Protobuf.IRequest {
    /// <summary>
    /// The only field, an int64 in field 1; a playerID of 0 encodes as an empty message.
    /// </summary>
    public long playerID { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      if (playerID != 0) {
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:playerID
        writer.WriteInt64(playerID);      
      }                        // encode code ends
      // encode code ends.
    }


    /// <summary>
    /// An empty input leaves playerID at 0.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      playerID = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8:{
              playerID = reader.ReadInt64();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    public void Reset(){
      playerID = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Request to open a help entry. It has seven optional scalar fields: an enum type, three int32
  /// values and three int64 values, in fields 1 to 7.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("SeekUnionHelpAck")]
  public sealed class SeekUnionHelpReq : GARBEZO.Google.Protobuf.IRequest {
    public UnionHelpType type { get; set; }
    public int cfgID { get; set; }
    public int toLevel { get; set; }
    public int maxTimes { get; set; }
    public long expireTime { get; set; }
    public long playerID { get; set; }
    public long activityID { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // The enum is compared against its numeric value 0 and written through its int value, so any
      // member whose value is 0 is never sent.
      if (type != 0) {
        writer.WriteTag(8);      // type:enum, tag:1(not packed), name:type
        writer.WriteEnum((int)type);      
      }                        // encode code ends
      if (cfgID != 0) {
        // Tags go up by 8 per field number: 16, 24 and 32 are fields 2, 3 and 4, all varints.
        writer.WriteTag(16);      // type:int32, tag:2(not packed), name:cfgID
        writer.WriteInt32(cfgID);      
      }                        // encode code ends
      if (toLevel != 0) {
        writer.WriteTag(24);      // type:int32, tag:3(not packed), name:toLevel
        writer.WriteInt32(toLevel);      
      }                        // encode code ends
      if (maxTimes != 0) {
        writer.WriteTag(32);      // type:int32, tag:4(not packed), name:maxTimes
        writer.WriteInt32(maxTimes);      
      }                        // encode code ends
      if (expireTime != 0) {
        writer.WriteTag(40);      // type:int64, tag:5(not packed), name:expireTime
        writer.WriteInt64(expireTime);      
      }                        // encode code ends
      if (playerID != 0) {
        writer.WriteTag(48);      // type:int64, tag:6(not packed), name:playerID
        writer.WriteInt64(playerID);      
      }                        // encode code ends
      if (activityID != 0) {
        writer.WriteTag(56);      // type:int64, tag:7(not packed), name:activityID
        writer.WriteInt64(activityID);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      type = UnionHelpType.None;
      cfgID = 0;
      toLevel = 0;
      maxTimes = 0;
      expireTime = 0;
      playerID = 0;
      activityID = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8:{
              // The int read from the wire is cast straight to the enum, so a number with no named
              // member is kept as that raw value and not rejected.
              type = (UnionHelpType)reader.ReadEnum();
            }
            break;
          case 16:{
              cfgID = reader.ReadInt32();
            }
            break;
          case 24:{
              toLevel = reader.ReadInt32();
            }
            break;
          case 32:{
              maxTimes = reader.ReadInt32();
            }
            break;
          case 40:{
              // expireTime is read as a plain int64; this class does not check it or convert it.
              expireTime = reader.ReadInt64();
            }
            break;
          case 48:{
              playerID = reader.ReadInt64();
            }
            break;
          case 56:{
              activityID = reader.ReadInt64();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Sets all seven fields to the same defaults Decode uses.
    /// </summary>
    public void Reset(){
      type = UnionHelpType.None;
      cfgID = 0;
      toLevel = 0;
      maxTimes = 0;
      expireTime = 0;
      playerID = 0;
      activityID = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Reply to SeekUnionHelpReq, carrying an error code in field 1004 and an optional nested
  /// UnionHelpInfo in field 1.
  /// </summary>
  public sealed class SeekUnionHelpAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }
    public UnionHelpInfo helpInfo { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      if (errCode != 0) {
        // 1004<<3 | 0 = 8032, a varint tag. Since the tag value is above 127, its varint takes two
        // bytes on the wire.
        writer.WriteTag(8032);      // type:int32, tag:1004(not packed), name:errCode
        writer.WriteInt32(errCode);      
      }  
      // When helpInfo is null the field is left out entirely. When it is set, its own Encode
      // writes inside the block, so an instance with all defaults still produces tag 10 and an
      // empty block.
      if (helpInfo != null) {           
        writer.WriteTag(10);      
        writer.WriteMessageStart();
        if (helpInfo != null)
          helpInfo.Encode(writer);   
        writer.WriteMessageEnd();              
      }                        // encode code ends
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      errCode = 0;
      // Setting helpInfo to null first means a reply without field 1 decodes to null, which
      // callers can check to see that no help info was sent.
      helpInfo = null;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 10:{
              // A new instance is created before ReadMessageStart is checked, so once tag 10 is
              // seen helpInfo is never null, even when the block is not read and the object keeps
              // its defaults.
              helpInfo = new alteria.UnionHelpInfo();
              if (reader.ReadMessageStart())
              {
                // The nested Decode runs its own tag loop, which ends at the block's limit, and
                // ReadMessageEnd then returns control to this outer loop.
                helpInfo.Decode(reader);
                reader.ReadMessageEnd(false);
              }
            }
            break;
          // The case order differs from Encode's write order, which does not matter because each
          // case matches its tag exactly.
          case 8032:{
              errCode = reader.ReadInt32();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Drops the nested object instead of resetting it, matching what Decode does first.
    /// </summary>
    public void Reset(){
      errCode = 0;
      helpInfo = null;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Request to support several help entries at once, with a packed list of help ids in field 1,
  /// the helped player's id in field 2 and name in field 3.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("SupportUnionHelpAck")]
  public sealed class SupportUnionHelpReq : GARBEZO.Google.Protobuf.IRequest {
    /// <summary>
    /// Filled in place by callers; Decode and Reset only clear it.
    /// </summary>
    public System.Collections.Generic.List<long> helpIDs { get; private set; } = new System.Collections.Generic.List<long> ();
    public long supportedPlayerID { get; set; }
    public string supportedPlayerName { get; set; } = "";
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // Always written, even with no ids, giving tag 10 and an empty block.
      writer.WriteTag(10);      // type:int64, tag:1(packed), name:helpIDs
      writer.WriteMessageStart();
      for (int i = 0; i < helpIDs.Count; i++) {
        writer.WriteInt64(helpIDs[i]);
      }
      writer.WriteMessageEnd();
      // encode code ends
      if (supportedPlayerID != 0) {
        writer.WriteTag(16);      // type:int64, tag:2(not packed), name:supportedPlayerID
        writer.WriteInt64(supportedPlayerID);      
      }                        // encode code ends
      // A null or empty name is left out; either way, the receiver decodes it as "".
      if (!string.IsNullOrEmpty(supportedPlayerName)) {
        // Tag 26 is 3<<3 | 2: field 3, length-delimited, as strings use.
        writer.WriteTag(26);      // type:string, tag:3(not packed), name:supportedPlayerName
        writer.WriteString(supportedPlayerName);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      helpIDs.Clear();
      supportedPlayerID = 0;
      // Reset to "" and not to null, so code reading a decoded message can use the name without a
      // null check.
      supportedPlayerName = "";
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 10:{
              if (reader.ReadMessageStart()){
                while (!reader.ReachedLimit){
                  long value = reader.ReadInt64();
                  helpIDs.Add(value);
                }
                reader.ReadMessageEnd(false);
              }
            }
            break;
          case 16:{
              supportedPlayerID = reader.ReadInt64();
            }
            break;
          // A name sent twice keeps the last value, like the other scalar fields.
          case 26:{
              supportedPlayerName = reader.ReadString();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    public void Reset(){
      helpIDs.Clear();
      supportedPlayerID = 0;
      supportedPlayerName = "";
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Reply to SupportUnionHelpReq with an error code, the packed list of help ids, a red-point flag
  /// and an int32 count.
  /// </summary>
  public sealed class SupportUnionHelpAck : GARBEZO.Google.Protobuf.IResponse {
    public System.Collections.Generic.List<long> helpIDs { get; private set; } = new System.Collections.Generic.List<long> ();
    public int errCode { get; set; }
    public bool showRedPoint { get; set; }
    public int realHelpCount { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // errCode is written before field 1 even though its field number is larger; the reader does
      // not depend on field order.
      if (errCode != 0) {
        writer.WriteTag(8032);      // type:int32, tag:1004(not packed), name:errCode
        writer.WriteInt32(errCode);      
      }                        // encode code ends
      // As in the request, the id list block is emitted even when empty.
      writer.WriteTag(10);      // type:int64, tag:1(packed), name:helpIDs
      writer.WriteMessageStart();
      for (int i = 0; i < helpIDs.Count; i++) {
        writer.WriteInt64(helpIDs[i]);
      }
      writer.WriteMessageEnd();
      // encode code ends
      if (showRedPoint) {
        writer.WriteTag(16);      // type:bool, tag:2(not packed), name:showRedPoint
        writer.WriteBool(showRedPoint);      
      }                        // encode code ends
      if (realHelpCount != 0) {
        writer.WriteTag(24);      // type:int32, tag:3(not packed), name:realHelpCount
        writer.WriteInt32(realHelpCount);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      errCode = 0;
      helpIDs.Clear();
      // An absent tag 16 therefore reads as false.
      showRedPoint = false;
      realHelpCount = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8032:{
              errCode = reader.ReadInt32();
            }
            break;
          case 10:{
              // Ids are appended to the list cleared at the start; duplicate ids are kept as sent.
              if (reader.ReadMessageStart()){
                while (!reader.ReachedLimit){
                  long value = reader.ReadInt64();
                  helpIDs.Add(value);
                }
                reader.ReadMessageEnd(false);
              }
            }
            break;
          case 16:{
              showRedPoint = reader.ReadBool();
            }
            break;
          case 24:{
              realHelpCount = reader.ReadInt32();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Empties the list in place and sets the scalars back to their Decode defaults.
    /// </summary>
    public void Reset(){
      errCode = 0;
      helpIDs.Clear();
      showRedPoint = false;
      realHelpCount = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Request to support one help entry for an activity. It has six optional scalar fields: ids, a
  /// name, an enum type and an int32 count.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("SupportUnionActivityHelpAck")]
  public sealed class SupportUnionActivityHelpReq : GARBEZO.Google.Protobuf.IRequest {
    public long helpId { get; set; }
    public long supportedPlayerID { get; set; }
    public string supportedPlayerName { get; set; } = "";
    public long activityID { get; set; }
    public UnionHelpType type { get; set; }
    public int helpCount { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // Each field is written only when it differs from 0, "" or enum value 0; a request with all
      // defaults encodes to nothing.
      if (helpId != 0) {
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:helpId
        writer.WriteInt64(helpId);      
      }                        // encode code ends
      if (supportedPlayerID != 0) {
        writer.WriteTag(16);      // type:int64, tag:2(not packed), name:supportedPlayerID
        writer.WriteInt64(supportedPlayerID);      
      }                        // encode code ends
      if (!string.IsNullOrEmpty(supportedPlayerName)) {
        writer.WriteTag(26);      // type:string, tag:3(not packed), name:supportedPlayerName
        writer.WriteString(supportedPlayerName);      
      }                        // encode code ends
      if (activityID != 0) {
        writer.WriteTag(32);      // type:int64, tag:4(not packed), name:activityID
        writer.WriteInt64(activityID);      
      }                        // encode code ends
      // The enum sits in field 5 here (tag 40), while SeekUnionHelpReq puts it in field 1, so the
      // tag numbers are specific to each class.
      if (type != 0) {
        writer.WriteTag(40);      // type:enum, tag:5(not packed), name:type
        writer.WriteEnum((int)type);      
      }                        // encode code ends
      if (helpCount != 0) {
        writer.WriteTag(48);      // type:int32, tag:6(not packed), name:helpCount
        writer.WriteInt32(helpCount);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      helpId = 0;
      supportedPlayerID = 0;
      supportedPlayerName = "";
      activityID = 0;
      // None is the reset value for the enum, matching what Encode omits when the numeric value is
      // 0.
      type = UnionHelpType.None;
      helpCount = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8:{
              helpId = reader.ReadInt64();
            }
            break;
          case 16:{
              supportedPlayerID = reader.ReadInt64();
            }
            break;
          // Tag 26 is the only length-delimited field in this message; every other case reads a
          // varint.
          case 26:{
              supportedPlayerName = reader.ReadString();
            }
            break;
          case 32:{
              activityID = reader.ReadInt64();
            }
            break;
          case 40:{
              type = (UnionHelpType)reader.ReadEnum();
            }
            break;
          case 48:{
              helpCount = reader.ReadInt32();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Uses the same six defaults as Decode.
    /// </summary>
    public void Reset(){
      helpId = 0;
      supportedPlayerID = 0;
      supportedPlayerName = "";
      activityID = 0;
      type = UnionHelpType.None;
      helpCount = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Reply to the single-entry support request. It repeats helpId, activityID and type next to the
  /// error code, red-point flag and count.
  /// </summary>
  public sealed class SupportUnionActivityHelpAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }
    public long helpId { get; set; }
    public bool showRedPoint { get; set; }
    public int realHelpCount { get; set; }
    public long activityID { get; set; }
    public UnionHelpType type { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // A zero errCode is not written, so a receiver decoding an empty message sees errCode 0.
      if (errCode != 0) {
        writer.WriteTag(8032);      // type:int32, tag:1004(not packed), name:errCode
        writer.WriteInt32(errCode);      
      }                        // encode code ends
      if (helpId != 0) {
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:helpId
        writer.WriteInt64(helpId);      
      }                        // encode code ends
      if (showRedPoint) {
        writer.WriteTag(16);      // type:bool, tag:2(not packed), name:showRedPoint
        writer.WriteBool(showRedPoint);      
      }                        // encode code ends
      if (realHelpCount != 0) {
        writer.WriteTag(24);      // type:int32, tag:3(not packed), name:realHelpCount
        writer.WriteInt32(realHelpCount);      
      }                        // encode code ends
      if (activityID != 0) {
        writer.WriteTag(32);      // type:int64, tag:4(not packed), name:activityID
        writer.WriteInt64(activityID);      
      }                        // encode code ends
      // type keeps the field 5 / tag 40 layout of the request, so request and reply share that
      // number.
      if (type != 0) {
        writer.WriteTag(40);      // type:enum, tag:5(not packed), name:type
        writer.WriteEnum((int)type);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      errCode = 0;
      helpId = 0;
      showRedPoint = false;
      realHelpCount = 0;
      activityID = 0;
      type = UnionHelpType.None;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          // Tag 8032 shares the field 1004 layout with the other replies in this namespace.
          case 8032:{
              errCode = reader.ReadInt32();
            }
            break;
          case 8:{
              helpId = reader.ReadInt64();
            }
            break;
          case 16:{
              showRedPoint = reader.ReadBool();
            }
            break;
          case 24:{
              realHelpCount = reader.ReadInt32();
            }
            break;
          case 32:{
              activityID = reader.ReadInt64();
            }
            break;
          case 40:{
              type = (UnionHelpType)reader.ReadEnum();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Restores all six fields to the values Decode starts from.
    /// </summary>
    public void Reset(){
      errCode = 0;
      helpId = 0;
      showRedPoint = false;
      realHelpCount = 0;
      activityID = 0;
      type = UnionHelpType.None;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Notification that someone supported a help entry. It carries eleven optional scalar fields,
  /// numbered 1 to 11, describing the entry, the supporter and the effect.
  /// </summary>
  public sealed class UnionHelpBeSupportedNtf : GARBEZO.Google.Protobuf.IMessage {
    public long helpID { get; set; }
    public long supportedPlayerID { get; set; }
    public string supportedPlayerName { get; set; } = "";
    public UnionHelpType type { get; set; }
    public int cfgID { get; set; }
    public int toLevel { get; set; }
    public int helpedTimes { get; set; }
    public long reduceTime { get; set; }
    public long supportedTime { get; set; }
    public long activityID { get; set; }
    public int helpCount { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      if (helpID != 0) {
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:helpID
        writer.WriteInt64(helpID);      
      }                        // encode code ends
      if (supportedPlayerID != 0) {
        writer.WriteTag(16);      // type:int64, tag:2(not packed), name:supportedPlayerID
        writer.WriteInt64(supportedPlayerID);      
      }                        // encode code ends
      // Name is field 3 and length-delimited (tag 26); an empty or null name is omitted.
      if (!string.IsNullOrEmpty(supportedPlayerName)) {
        writer.WriteTag(26);      // type:string, tag:3(not packed), name:supportedPlayerName
        writer.WriteString(supportedPlayerName);      
      }                        // encode code ends
      if (type != 0) {
        writer.WriteTag(32);      // type:enum, tag:4(not packed), name:type
        writer.WriteEnum((int)type);      
      }                        // encode code ends
      if (cfgID != 0) {
        writer.WriteTag(40);      // type:int32, tag:5(not packed), name:cfgID
        writer.WriteInt32(cfgID);      
      }                        // encode code ends
      if (toLevel != 0) {
        writer.WriteTag(48);      // type:int32, tag:6(not packed), name:toLevel
        writer.WriteInt32(toLevel);      
      }                        // encode code ends
      if (helpedTimes != 0) {
        writer.WriteTag(56);      // type:int32, tag:7(not packed), name:helpedTimes
        writer.WriteInt32(helpedTimes);      
      }                        // encode code ends
      // reduceTime and supportedTime are plain int64 values here; nothing in this class interprets
      // their units.
      if (reduceTime != 0) {
        writer.WriteTag(64);      // type:int64, tag:8(not packed), name:reduceTime
        writer.WriteInt64(reduceTime);      
      }                        // encode code ends
      if (supportedTime != 0) {
        writer.WriteTag(72);      // type:int64, tag:9(not packed), name:supportedTime
        writer.WriteInt64(supportedTime);      
      }                        // encode code ends
      if (activityID != 0) {
        writer.WriteTag(80);      // type:int64, tag:10(not packed), name:activityID
        writer.WriteInt64(activityID);      
      }                        // encode code ends
      // Tag 88 is 11<<3 | 0, the last field, written only when helpCount is nonzero.
      if (helpCount != 0) {
        writer.WriteTag(88);      // type:int32, tag:11(not packed), name:helpCount
        writer.WriteInt32(helpCount);      
      }
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      helpID = 0;
      supportedPlayerID = 0;
      supportedPlayerName = "";
      // All eleven fields are reset before the loop, because any of them may be missing from the
      // input.
      type = UnionHelpType.None;
      cfgID = 0;
      toLevel = 0;
      helpedTimes = 0;
      reduceTime = 0;
      supportedTime = 0;
      activityID = 0;
      helpCount = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8:{
              helpID = reader.ReadInt64();
            }
            break;
          case 16:{
              supportedPlayerID = reader.ReadInt64();
            }
            break;
          case 26:{
              supportedPlayerName = reader.ReadString();
            }
            break;
          case 32:{
              // Field 4 holds the enum in this message, so tag 32 is read as an enum here, while
              // other classes here use tag 32 for int32 or int64 fields.
              type = (UnionHelpType)reader.ReadEnum();
            }
            break;
          case 40:{
              cfgID = reader.ReadInt32();
            }
            break;
          case 48:{
              toLevel = reader.ReadInt32();
            }
            break;
          case 56:{
              helpedTimes = reader.ReadInt32();
            }
            break;
          case 64:{
              reduceTime = reader.ReadInt64();
            }
            break;
          case 72:{
              supportedTime = reader.ReadInt64();
            }
            break;
          case 80:{
              activityID = reader.ReadInt64();
            }
            break;
          case 88:{
              helpCount = reader.ReadInt32();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Matches Decode's eleven starting values, so a reused notification object keeps nothing from
    /// its last message.
    /// </summary>
    public void Reset(){
      helpID = 0;
      supportedPlayerID = 0;
      supportedPlayerName = "";
      type = UnionHelpType.None;
      cfgID = 0;
      toLevel = 0;
      helpedTimes = 0;
      reduceTime = 0;
      supportedTime = 0;
      activityID = 0;
      helpCount = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Notification that carries only the id of a help entry, in field 1.
  /// </summary>
  public sealed class UpdateUnionHelpFinishNtf : GARBEZO.Google.Protobuf.IMessage {
    public long helpID { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // A helpID of 0 produces an empty message, which decodes back to 0.
      if (helpID != 0) {
        writer.WriteTag(8);      // type:int64, tag:1(not packed), name:helpID
        writer.WriteInt64(helpID);      
      }                        // encode code ends
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      helpID = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8:{
              helpID = reader.ReadInt64();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    public void Reset(){
      helpID = 0;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Single bool flag in field 1; only true is put on the wire.
  /// </summary>
  public sealed class UpdateUnionHelpRedPointInfoNtf : GARBEZO.Google.Protobuf.IMessage {
    public bool showRedPoint { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      if (showRedPoint) {
        writer.WriteTag(8);      // type:bool, tag:1(not packed), name:showRedPoint
        writer.WriteBool(showRedPoint);      
      }                        // encode code ends
      // encode code ends.
    }


    /// <summary>
    /// An empty message decodes to false, matching the case where Encode wrote nothing.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      showRedPoint = false;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8:{
              showRedPoint = reader.ReadBool();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    public void Reset(){
      showRedPoint = false;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Same layout as the help red-point notification, a bool in field 1 under tag 8, but a separate
  /// class, so the two flags can be told apart by message type.
  /// </summary>
  public sealed class UpdateUnionApplyRedPointInfoNtf : GARBEZO.Google.Protobuf.IMessage {
    public bool showRedPoint { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      // false is omitted, as with every other bool in this namespace.
      if (showRedPoint) {
        writer.WriteTag(8);      // type:bool, tag:1(not packed), name:showRedPoint
        writer.WriteBool(showRedPoint);      
      }                        // encode code ends
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      showRedPoint = false;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          case 8:{
              showRedPoint = reader.ReadBool();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    public void Reset(){
      showRedPoint = false;
      
      // reset code ends.
    }


  }


  /// <summary>
  /// Request for a union's online members, bounded by one int32 count; the attribute names the
  /// reply type by string.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("PullUnionOnlineMembersAck")]
  public sealed class PullUnionOnlineMembersReq : GARBEZO.Google.Protobuf.IRequest {
    /// <summary>
    /// A maxNum of 0 is never written, so the receiver reads 0 whether the caller set 0 or left the
    /// default.
    /// </summary>
    public int maxNum { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer){
      if (maxNum != 0) {
        writer.WriteTag(8);      // type:int32, tag:1(not packed), name:maxNum
        writer.WriteInt32(maxNum);      
      }                        // encode code ends
      // encode code ends.
    }


    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader){
      
      
      
      // decode code. 解码的时候要先初始化.
      maxNum = 0;
  
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
            reader.SkipLastField();
            break;
          // Tag 8 here is read as int32, while most other classes here read tag 8 as int64; each
          // class decodes by its own layout.
          case 8:{
              maxNum = reader.ReadInt32();
            }
            break;
        }
      }
      // decode code ends
      
      
    }

    /// <summary>
    /// Resets the count to 0, the same value an empty message decodes to.
    /// </summary>
    public void Reset(){
      maxNum = 0;
      
      // reset code ends.
    }


  }
}
