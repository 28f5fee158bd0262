/*
 * Message classes that turn game data into protobuf-style bytes and back: troop templates and
 * snapshots, move snapshots, union members, and the requests and responses for creating, pulling
 * and recommending unions. Each Encode writes a tag and then a value for each property that is not
 * at its default, and nests maps, packed lists and sub-messages between WriteMessageStart and
 * WriteMessageEnd. Each Decode first resets every property, then reads tags until ReadTag returns
 * 0, matches them by raw value and passes anything unknown to SkipLastField. Reset restores the
 * same defaults, so adding a field means changing all three methods in step. Request classes carry
 * a ResponseType attribute whose string matches the name of the response class defined here.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
  /// <summary>
  /// Five-field message using tags 8, 18, 26, 32 and 40, which are fields 1 to 5. Each tag packs
  /// the field number and wire type as number &lt;&lt; 3 | type, so 26 is 3 &lt;&lt; 3 | 2. Two of
  /// the fields are int-keyed maps written as nested entries.
  /// </summary>
  public sealed class TroopTemplateData : IMessage {
    public int templateID { get; set; }
    /// <summary>
    /// The setter is private, so callers fill this map in place. Decode and Reset clear it rather
    /// than replace it, so anyone holding a reference sees the new contents.
    /// </summary>
    public Dictionary<int, long> heroIDs { get; private set; } = new Dictionary<int, long>();
    public Dictionary<int, int> soldierTypePer { get; private set; } = new Dictionary<int, int>();
    public int shipID { get; set; }
    public int templateIconIndex { get; set; }
    /// <summary>
    /// Scalars are written only when nonzero. Every map pair is written as its own entry, but a
    /// zero key or value is left out inside that entry. The pair {0: 0} therefore becomes an empty
    /// nested block, which Decode reads back as key 0 and value 0.
    /// </summary>
    public void Encode(CodedOutputStream writer)  {
      // Tag 8 is field 1 with wire type 0 (varint): 1 << 3 | 0.
      if (templateID != 0)  {
        writer.WriteTag(8);
        writer.WriteInt32(templateID);
      }
      // Entries follow the Dictionary's enumeration order, so two equal maps can produce bytes in
      // a different order.
      foreach (var kv in heroIDs) {
        // Tag 18 is field 2 with wire type 2 (length-delimited). Inside each entry the key is
        // field 1 (tag 8) and the value is field 2 (tag 16), the usual protobuf layout for a map.
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (kv.Key != 0)  {
          writer.WriteTag(8);
          writer.WriteInt32(kv.Key);
        }

        if (kv.Value != 0)  {
          writer.WriteTag(16);
          // The value here is a long, so WriteInt64 is used. The soldierTypePer entries below use
          // WriteInt32 under the same tag 16.
          writer.WriteInt64(kv.Value);
        }

        writer.WriteMessageEnd();
      }
      foreach (var kv in soldierTypePer) {
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (kv.Key != 0)  {
          writer.WriteTag(8);
          writer.WriteInt32(kv.Key);
        }

        if (kv.Value != 0)  {
          writer.WriteTag(16);
          writer.WriteInt32(kv.Value);
        }

        writer.WriteMessageEnd();
      }
      if (shipID != 0)  {
        writer.WriteTag(32);
        writer.WriteInt32(shipID);
      }

      if (templateIconIndex != 0)  {
        writer.WriteTag(40);
        writer.WriteInt32(templateIconIndex);
      }

    }
    /// <summary>
    /// Properties are reset before reading, so fields missing from the stream come out as defaults.
    /// A reused instance keeps nothing from the previous message.
    /// </summary>
    public void Decode(CodedInputStream reader)  {
      templateID = 0;
      heroIDs.Clear();
      soldierTypePer.Clear();
      shipID = 0;
      templateIconIndex = 0;
      uint tagForSwitch;
      // The outer loop ends when ReadTag returns 0. Tags may arrive in any order; a scalar tag
      // that appears twice keeps the last value read.
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8: {
          templateID = reader.ReadInt32();
          break;
        }
        case 18: {
          if (reader.ReadMessageStart())  {
            // k and v start at zero, so an entry that lacks either field gives 0. This matches
            // Encode, which leaves out zero keys and values.
            int k = 0;
            long v = 0;
            uint tagForSwitch2;
            // This inner loop runs inside the nested entry and ends when ReadTag returns 0 there.
            // Control then returns to the outer loop.
            while ((tagForSwitch2 = reader.ReadTag()) != 0)  {
              switch(tagForSwitch2)  {
              case 8: {
                k = reader.ReadInt32();
                break;
              }
              case 16: {
                v = reader.ReadInt64();
                break;
              }
              default :{
                reader.SkipLastField();
                break;
              }
              }
            }
            // Dictionary.Add throws ArgumentException if the stream contains the same key twice,
            // so a repeated key stops Decode instead of overwriting the earlier value.
            heroIDs.Add(k, v);
            reader.ReadMessageEnd(false);
          }
          break;
        }
        case 26: {
          if (reader.ReadMessageStart())  {
            int k = 0;
            int v = 0;
            uint tagForSwitch3;
            while ((tagForSwitch3 = reader.ReadTag()) != 0)  {
              switch(tagForSwitch3)  {
              case 8: {
                k = reader.ReadInt32();
                break;
              }
              case 16: {
                v = reader.ReadInt32();
                break;
              }
              default :{
                reader.SkipLastField();
                break;
              }
              }
            }
            // Same Add behaviour as heroIDs: a repeated soldier-type key throws rather than
            // replacing the stored value.
            soldierTypePer.Add(k, v);
            reader.ReadMessageEnd(false);
          }
          break;
        }
        case 32: {
          shipID = reader.ReadInt32();
          break;
        }
        case 40: {
          templateIconIndex = reader.ReadInt32();
          break;
        }
        // Any tag without a case is skipped, including a known field number sent with another wire
        // type. For example, tag 10 (field 1, length-delimited) does not match case 8 and is
        // passed over.
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    /// <summary>
    /// Sets the same defaults that Decode starts from. A new field must be added here and in
    /// Decode's opening resets.
    /// </summary>
    public void Reset()  {
      templateID = 0;
      heroIDs.Clear();
      soldierTypePer.Clear();
      shipID = 0;
      templateIconIndex = 0;
    }
  }
  /// <summary>
  /// Message with a seed (tag 8), an int-to-int map (tag 18, laid out like TroopTemplateData's
  /// maps) and a packed int list (tag 26).
  /// </summary>
  public sealed class TroopSnapshotData : IMessage {
    public int seed { get; set; }
    /// <summary>
    /// Private setters: callers change the contents of soldiers and shipSkinIds, never the
    /// instances themselves.
    /// </summary>
    public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
    public List<int> shipSkinIds { get; private set; } = new List<int>();
    public void Encode(CodedOutputStream writer)  {
      if (seed != 0)  {
        writer.WriteTag(8);
        writer.WriteInt32(seed);
      }
      foreach (var kv in soldiers) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (kv.Key != 0)  {
          writer.WriteTag(8);
          writer.WriteInt32(kv.Key);
        }

        if (kv.Value != 0)  {
          writer.WriteTag(16);
          writer.WriteInt32(kv.Value);
        }

        writer.WriteMessageEnd();
      }
      // The packed block is written even when shipSkinIds is empty, giving a zero-length field 3.
      // Inside the block the ints follow one another with no tag per item.
      writer.WriteTag(26);
      writer.WriteMessageStart();
      foreach (var v in shipSkinIds) {
        writer.WriteInt32(v);
      }

      writer.WriteMessageEnd();
    }
    public void Decode(CodedInputStream reader)  {
      seed = 0;
      soldiers.Clear();
      shipSkinIds.Clear();
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8: {
          seed = reader.ReadInt32();
          break;
        }
        case 18: {
          if (reader.ReadMessageStart())  {
            int k = 0;
            int v = 0;
            uint tagForSwitch2;
            while ((tagForSwitch2 = reader.ReadTag()) != 0)  {
              switch(tagForSwitch2)  {
              case 8: {
                k = reader.ReadInt32();
                break;
              }
              case 16: {
                v = reader.ReadInt32();
                break;
              }
              default :{
                reader.SkipLastField();
                break;
              }
              }
            }
            // A repeated soldier key makes Dictionary.Add throw, as in the template maps.
            soldiers.Add(k, v);
            reader.ReadMessageEnd(false);
          }
          break;
        }
        case 26: {
          if (reader.ReadMessageStart())  {
            // Ints are read until the nested block's limit is reached. The element count therefore
            // comes from the block's length, and a zero-length block adds nothing.
            while (!reader.ReachedLimit)  {
              int v = reader.ReadInt32();
              shipSkinIds.Add(v);
            }
            reader.ReadMessageEnd(false);
          }
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      seed = 0;
      soldiers.Clear();
      shipSkinIds.Clear();
    }
  }
  /// <summary>
  /// Message with a long id (tag 8), an int (tag 16), a float distance (tag 29), a long duration
  /// (tag 32) and two nested Coord values (tags 42 and 50). A null Coord is simply left off the
  /// wire.
  /// </summary>
  public sealed class MoveSnapshotData : IMessage {
    public long sceneId { get; set; }
    public int serverId { get; set; }
    public float moveDistance { get; set; }
    public long moveDuration { get; set; }
    public Coord starPos { get; set; }
    public Coord endPos { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (sceneId != 0L)  {
        writer.WriteTag(8);
        writer.WriteInt64(sceneId);
      }
      if (serverId != 0)  {
        writer.WriteTag(16);
        writer.WriteInt32(serverId);
      }
      // Tag 29 is field 3 with wire type 5 (32-bit fixed), the form WriteFloat uses. Because -0f
      // equals 0f, negative zero is not written; NaN is not equal to 0f and is written.
      if (moveDistance != 0f)  {
        writer.WriteTag(29);
        writer.WriteFloat(moveDistance);
      }
      if (moveDuration != 0L)  {
        writer.WriteTag(32);
        writer.WriteInt64(moveDuration);
      }
      // WriteMessageStart and WriteMessageEnd must be called as a pair around Coord.Encode so the
      // nested block is framed.
      if (starPos != null)  {
        writer.WriteTag(42);
        writer.WriteMessageStart();
        if (starPos != null)  {
          starPos.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (endPos != null)  {
        writer.WriteTag(50);
        writer.WriteMessageStart();
        if (endPos != null)  {
          endPos.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }
    public void Decode(CodedInputStream reader)  {
      sceneId = 0L;
      serverId = 0;
      moveDistance = 0f;
      moveDuration = 0L;
      // Nested messages reset to null, not to an empty Coord, so a missing tag 42 or 50 leaves
      // null for callers to check.
      starPos = null;
      endPos = null;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8: {
          sceneId = reader.ReadInt64();
          break;
        }
        case 16: {
          serverId = reader.ReadInt32();
          break;
        }
        case 29: {
          moveDistance = reader.ReadFloat();
          break;
        }
        case 32: {
          moveDuration = reader.ReadInt64();
          break;
        }
        case 42: {
          {
            // The Coord is created before ReadMessageStart is checked. Once tag 42 appears,
            // starPos is not null even if the nested block is not entered. A second tag 42
            // replaces the first Coord.
            starPos = new Coord();
            if (reader.ReadMessageStart())  {
              starPos.Decode(reader);
              reader.ReadMessageEnd(false);
            }
          }
          break;
        }
        case 50: {
          {
            // Same order as starPos: endPos exists once tag 50 has been seen, whatever
            // ReadMessageStart returns.
            endPos = new Coord();
            if (reader.ReadMessageStart())  {
              endPos.Decode(reader);
              reader.ReadMessageEnd(false);
            }
          }
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      sceneId = 0L;
      serverId = 0;
      moveDistance = 0f;
      moveDuration = 0L;
      starPos = null;
      endPos = null;
    }
  }
  /// <summary>
  /// Fifteen-field request using tags 10 through 120, which are fields 1 to 15 in declaration
  /// order. Its attribute names the CreateUnionAck class below.
  /// </summary>
  [ResponseType("CreateUnionAck")]
  public sealed class CreateUnionReq : IRequest {
    /// <summary>
    /// Strings start as "" rather than null. Encode checks with IsNullOrEmpty, so both empty and
    /// null are left out, and Decode turns either back into "".
    /// </summary>
    public string nickName { get; set; } = "";
    public string name { get; set; } = "";
    public string desc { get; set; } = "";
    public int flag { get; set; }
    public bool needApply { get; set; }
    public int nationFlag { get; set; }
    public int limitLv { get; set; }
    public string manifesto { get; set; } = "";
    public long playerId { get; set; }
    public int serverId { get; set; }
    public long cityId { get; set; }
    public long power { get; set; }
    public SeaAreaFlag seaArea { get; set; }
    public string playerName { get; set; } = "";
    public long totalPayMoney { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (!string.IsNullOrEmpty(nickName))  {
        writer.WriteTag(10);
        writer.WriteString(nickName);
      }
      if (!string.IsNullOrEmpty(name))  {
        writer.WriteTag(18);
        writer.WriteString(name);
      }
      if (!string.IsNullOrEmpty(desc))  {
        writer.WriteTag(26);
        writer.WriteString(desc);
      }
      if (flag != 0)  {
        writer.WriteTag(32);
        writer.WriteInt32(flag);
      }
      // A bool is written only when true, so false and absent both decode as false.
      if (needApply)  {
        writer.WriteTag(40);
        writer.WriteBool(needApply);
      }
      if (nationFlag != 0)  {
        writer.WriteTag(48);
        writer.WriteInt32(nationFlag);
      }
      if (limitLv != 0)  {
        writer.WriteTag(56);
        writer.WriteInt32(limitLv);
      }
      if (!string.IsNullOrEmpty(manifesto))  {
        writer.WriteTag(66);
        writer.WriteString(manifesto);
      }
      if (playerId != 0L)  {
        writer.WriteTag(72);
        writer.WriteInt64(playerId);
      }
      if (serverId != 0)  {
        writer.WriteTag(80);
        writer.WriteInt32(serverId);
      }
      if (cityId != 0L)  {
        writer.WriteTag(88);
        writer.WriteInt64(cityId);
      }
      if (power != 0L)  {
        writer.WriteTag(96);
        writer.WriteInt64(power);
      }
      // SeaAreaFlag.None is treated as the default: it is never written and Decode resets to it.
      // Other members are cast to int and sent as a varint under tag 104 (field 13).
      if (seaArea != SeaAreaFlag.None)  {
        writer.WriteTag(104);
        writer.WriteEnum((int)seaArea);
      }
      if (!string.IsNullOrEmpty(playerName))  {
        writer.WriteTag(114);
        writer.WriteString(playerName);
      }
      if (totalPayMoney != 0L)  {
        writer.WriteTag(120);
        writer.WriteInt64(totalPayMoney);
      }
    }
    public void Decode(CodedInputStream reader)  {
      nickName = "";
      name = "";
      desc = "";
      flag = 0;
      needApply = false;
      nationFlag = 0;
      limitLv = 0;
      manifesto = "";
      playerId = 0L;
      serverId = 0;
      cityId = 0L;
      power = 0L;
      seaArea = SeaAreaFlag.None;
      playerName = "";
      totalPayMoney = 0L;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 10: {
          nickName = reader.ReadString();
          break;
        }
        case 18: {
          name = reader.ReadString();
          break;
        }
        case 26: {
          desc = reader.ReadString();
          break;
        }
        case 32: {
          flag = reader.ReadInt32();
          break;
        }
        case 40: {
          needApply = reader.ReadBool();
          break;
        }
        case 48: {
          nationFlag = reader.ReadInt32();
          break;
        }
        case 56: {
          limitLv = reader.ReadInt32();
          break;
        }
        case 66: {
          manifesto = reader.ReadString();
          break;
        }
        case 72: {
          playerId = reader.ReadInt64();
          break;
        }
        case 80: {
          serverId = reader.ReadInt32();
          break;
        }
        case 88: {
          cityId = reader.ReadInt64();
          break;
        }
        case 96: {
          power = reader.ReadInt64();
          break;
        }
        case 104: {
          // The decoded int is cast directly to SeaAreaFlag, so a number with no named member is
          // kept as that raw value.
          seaArea = (SeaAreaFlag)reader.ReadEnum();
          break;
        }
        case 114: {
          playerName = reader.ReadString();
          break;
        }
        case 120: {
          totalPayMoney = reader.ReadInt64();
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      nickName = "";
      name = "";
      desc = "";
      flag = 0;
      needApply = false;
      nationFlag = 0;
      limitLv = 0;
      manifesto = "";
      playerId = 0L;
      serverId = 0;
      cityId = 0L;
      power = 0L;
      seaArea = SeaAreaFlag.None;
      playerName = "";
      totalPayMoney = 0L;
    }
  }
  /// <summary>
  /// Response with an error code, a union number (field 1) and an optional nested UnionInfo (field
  /// 2, tag 18).
  /// </summary>
  public sealed class CreateUnionAck : IResponse {
    public int errCode { get; set; }
    public long unionID { get; set; }
    public UnionInfo union { get; set; }
    public void Encode(CodedOutputStream writer)  {
      // Tag 8032 is field 1004 as a varint: 1004 << 3 | 0 = 8032. It is written first, but Decode
      // matches by tag, so its position on the wire does not matter.
      if (errCode != 0)  {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (unionID != 0L)  {
        writer.WriteTag(8);
        writer.WriteInt64(unionID);
      }
      if (union != null)  {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (union != null)  {
          union.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }
    public void Decode(CodedInputStream reader)  {
      errCode = 0;
      unionID = 0L;
      union = null;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8032: {
          errCode = reader.ReadInt32();
          break;
        }
        case 8: {
          unionID = reader.ReadInt64();
          break;
        }
        case 18: {
          {
            // The UnionInfo is created before the nested block is checked, so once tag 18 appears
            // union is never null. It stays null only when the tag is absent.
            union = new UnionInfo();
            if (reader.ReadMessageStart())  {
              union.Decode(reader);
              reader.ReadMessageEnd(false);
            }
          }
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      errCode = 0;
      unionID = 0L;
      union = null;
    }
  }
  /// <summary>
  /// Request with a union number (tag 8) and a sea-area enum (tag 16). Its attribute names
  /// PullOtherUnionAck.
  /// </summary>
  [ResponseType("PullOtherUnionAck")]
  public sealed class PullOtherUnionReq : IRequest {
    public long unionID { get; set; }
    public SeaAreaFlag seaArea { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (unionID != 0L)  {
        writer.WriteTag(8);
        writer.WriteInt64(unionID);
      }
      if (seaArea != SeaAreaFlag.None)  {
        writer.WriteTag(16);
        writer.WriteEnum((int)seaArea);
      }
    }
    public void Decode(CodedInputStream reader)  {
      unionID = 0L;
      seaArea = SeaAreaFlag.None;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8: {
          unionID = reader.ReadInt64();
          break;
        }
        case 16: {
          seaArea = (SeaAreaFlag)reader.ReadEnum();
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      unionID = 0L;
      seaArea = SeaAreaFlag.None;
    }
  }
  /// <summary>
  /// Here union is field 1 (tag 10), while in CreateUnionAck it is field 2 (tag 18). Feeding one
  /// response's bytes to the other's Decode would skip the union.
  /// </summary>
  public sealed class PullOtherUnionAck : IResponse {
    public int errCode { get; set; }
    public UnionInfo union { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (errCode != 0)  {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (union != null)  {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (union != null)  {
          union.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }
    public void Decode(CodedInputStream reader)  {
      errCode = 0;
      union = null;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8032: {
          errCode = reader.ReadInt32();
          break;
        }
        case 10: {
          {
            // Created before ReadMessageStart is checked, as in the other responses, so tag 10
            // always yields a non-null UnionInfo.
            union = new UnionInfo();
            if (reader.ReadMessageStart())  {
              union.Decode(reader);
              reader.ReadMessageEnd(false);
            }
          }
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      errCode = 0;
      union = null;
    }
  }
  /// <summary>
  /// One-field request carrying a player number under tag 8; zero is not sent. Its attribute names
  /// RemovePlayerUnionIndexAck.
  /// </summary>
  [ResponseType("RemovePlayerUnionIndexAck")]
  public sealed class RemovePlayerUnionIndexReq : IRequest {
    public long playerId { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (playerId != 0L)  {
        writer.WriteTag(8);
        writer.WriteInt64(playerId);
      }
    }
    public void Decode(CodedInputStream reader)  {
      playerId = 0L;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8: {
          playerId = reader.ReadInt64();
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      playerId = 0L;
    }
  }
  /// <summary>
  /// Echoes a player number (tag 8) beside the shared error code field 1004 (tag 8032).
  /// </summary>
  public sealed class RemovePlayerUnionIndexAck : IResponse {
    public int errCode { get; set; }
    public long playerId { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (errCode != 0)  {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (playerId != 0L)  {
        writer.WriteTag(8);
        writer.WriteInt64(playerId);
      }
    }
    public void Decode(CodedInputStream reader)  {
      errCode = 0;
      playerId = 0L;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8032: {
          errCode = reader.ReadInt32();
          break;
        }
        case 8: {
          playerId = reader.ReadInt64();
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      errCode = 0;
      playerId = 0L;
    }
  }
  /// <summary>
  /// Tags go from 18 straight to 32, so field 3 has no case. A stream carrying it, as tag 24 or 26,
  /// goes to SkipLastField. The other fields run 1, 2 and 4 to 13.
  /// </summary>
  public sealed class UnionPlayer : IMessage {
    public long playerID { get; set; }
    public string name { get; set; } = "";
    public int classCfgID { get; set; }
    public bool isOnline { get; set; }
    public long lastLogoutTime { get; set; }
    public int serverId { get; set; }
    public long applyTs { get; set; }
    public long cityID { get; set; }
    public long power { get; set; }
    public long joinTime { get; set; }
    public int crossServerID { get; set; }
    public long crossSceneID { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (playerID != 0L)  {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }
      if (!string.IsNullOrEmpty(name))  {
        writer.WriteTag(18);
        writer.WriteString(name);
      }
      if (classCfgID != 0)  {
        writer.WriteTag(32);
        writer.WriteInt32(classCfgID);
      }
      // As in CreateUnionReq, isOnline is written only when true.
      if (isOnline)  {
        writer.WriteTag(40);
        writer.WriteBool(isOnline);
      }
      if (lastLogoutTime != 0L)  {
        writer.WriteTag(48);
        writer.WriteInt64(lastLogoutTime);
      }
      if (serverId != 0)  {
        writer.WriteTag(56);
        writer.WriteInt32(serverId);
      }
      if (applyTs != 0L)  {
        writer.WriteTag(64);
        writer.WriteInt64(applyTs);
      }
      if (cityID != 0L)  {
        writer.WriteTag(72);
        writer.WriteInt64(cityID);
      }
      if (power != 0L)  {
        writer.WriteTag(80);
        writer.WriteInt64(power);
      }
      if (joinTime != 0L)  {
        writer.WriteTag(88);
        writer.WriteInt64(joinTime);
      }
      if (crossServerID != 0)  {
        writer.WriteTag(96);
        writer.WriteInt32(crossServerID);
      }
      if (crossSceneID != 0L)  {
        writer.WriteTag(104);
        writer.WriteInt64(crossSceneID);
      }
    }
    public void Decode(CodedInputStream reader)  {
      playerID = 0L;
      name = "";
      classCfgID = 0;
      isOnline = false;
      lastLogoutTime = 0L;
      serverId = 0;
      applyTs = 0L;
      cityID = 0L;
      power = 0L;
      joinTime = 0L;
      crossServerID = 0;
      crossSceneID = 0L;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8: {
          playerID = reader.ReadInt64();
          break;
        }
        case 18: {
          name = reader.ReadString();
          break;
        }
        case 32: {
          classCfgID = reader.ReadInt32();
          break;
        }
        case 40: {
          isOnline = reader.ReadBool();
          break;
        }
        case 48: {
          lastLogoutTime = reader.ReadInt64();
          break;
        }
        case 56: {
          serverId = reader.ReadInt32();
          break;
        }
        case 64: {
          applyTs = reader.ReadInt64();
          break;
        }
        case 72: {
          cityID = reader.ReadInt64();
          break;
        }
        case 80: {
          power = reader.ReadInt64();
          break;
        }
        case 88: {
          joinTime = reader.ReadInt64();
          break;
        }
        case 96: {
          crossServerID = reader.ReadInt32();
          break;
        }
        case 104: {
          crossSceneID = reader.ReadInt64();
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      playerID = 0L;
      name = "";
      classCfgID = 0;
      isOnline = false;
      lastLogoutTime = 0L;
      serverId = 0;
      applyTs = 0L;
      cityID = 0L;
      power = 0L;
      joinTime = 0L;
      crossServerID = 0;
      crossSceneID = 0L;
    }
  }
  /// <summary>
  /// Filter values nested in RecommendUnionReq under tag 58. Any field left at zero or None is not
  /// written, so an all-default condition encodes as an empty nested block.
  /// </summary>
  public sealed class RecommendUnionCondition : IMessage {
    public SeaAreaFlag seaArea { get; set; }
    public int nationFlag { get; set; }
    public int level { get; set; }
    public long unionId { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (seaArea != SeaAreaFlag.None)  {
        writer.WriteTag(8);
        writer.WriteEnum((int)seaArea);
      }
      if (nationFlag != 0)  {
        writer.WriteTag(16);
        writer.WriteInt32(nationFlag);
      }
      if (level != 0)  {
        writer.WriteTag(24);
        writer.WriteInt32(level);
      }
      if (unionId != 0L)  {
        writer.WriteTag(32);
        writer.WriteInt64(unionId);
      }
    }
    public void Decode(CodedInputStream reader)  {
      seaArea = SeaAreaFlag.None;
      nationFlag = 0;
      level = 0;
      unionId = 0L;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8: {
          seaArea = (SeaAreaFlag)reader.ReadEnum();
          break;
        }
        case 16: {
          nationFlag = reader.ReadInt32();
          break;
        }
        case 24: {
          level = reader.ReadInt32();
          break;
        }
        case 32: {
          unionId = reader.ReadInt64();
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      seaArea = SeaAreaFlag.None;
      nationFlag = 0;
      level = 0;
      unionId = 0L;
    }
  }
  /// <summary>
  /// Uses only fields 4, 6 and 7: tag 32 is 4 &lt;&lt; 3 | 0, tag 48 is 6 &lt;&lt; 3 | 0 and tag 58
  /// is 7 &lt;&lt; 3 | 2. Other field numbers are skipped when decoding.
  /// </summary>
  [ResponseType("RecommendUnionAck")]
  public sealed class RecommendUnionReq : IRequest {
    public int limit { get; set; }
    public BIJoinType joinType { get; set; }
    public RecommendUnionCondition condition { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (limit != 0)  {
        writer.WriteTag(32);
        writer.WriteInt32(limit);
      }
      // BIJoinType.Create plays the default role: it is never sent and Decode resets to it, so an
      // absent tag 48 reads as Create.
      if (joinType != BIJoinType.Create)  {
        writer.WriteTag(48);
        writer.WriteEnum((int)joinType);
      }
      // A null condition writes nothing, while an empty RecommendUnionCondition writes tag 58 with
      // an empty block. Decode turns those two cases into null and an empty object respectively.
      if (condition != null)  {
        writer.WriteTag(58);
        writer.WriteMessageStart();
        if (condition != null)  {
          condition.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }
    public void Decode(CodedInputStream reader)  {
      limit = 0;
      joinType = BIJoinType.Create;
      condition = null;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 32: {
          limit = reader.ReadInt32();
          break;
        }
        case 48: {
          joinType = (BIJoinType)reader.ReadEnum();
          break;
        }
        case 58: {
          {
            // The condition is created before the nested block is checked, so tag 58 always leaves
            // it non-null.
            condition = new RecommendUnionCondition();
            if (reader.ReadMessageStart())  {
              condition.Decode(reader);
              reader.ReadMessageEnd(false);
            }
          }
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      limit = 0;
      joinType = BIJoinType.Create;
      condition = null;
    }
  }
  /// <summary>
  /// Response with the shared error code, a repeated UnionInfo list (tag 10) and a packed list of
  /// longs (tag 18).
  /// </summary>
  public sealed class RecommendUnionAck : IResponse {
    public int errCode { get; set; }
    public List<UnionInfo> result { get; private set; } = new List<UnionInfo>();
    public List<long> applied { get; private set; } = new List<long>();
    public void Encode(CodedOutputStream writer)  {
      if (errCode != 0)  {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      // Each UnionInfo gets its own tag-10 block. A null list entry still writes an empty block,
      // which Decode turns into a new empty UnionInfo, so nulls do not survive a round trip.
      foreach (var v1 in result) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (v1 != null)  {
          v1.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      // The packed applied block is written even when the list is empty, as a zero-length field 2.
      writer.WriteTag(18);
      writer.WriteMessageStart();
      foreach (var v2 in applied) {
        writer.WriteInt64(v2);
      }
      writer.WriteMessageEnd();
    }
    public void Decode(CodedInputStream reader)  {
      errCode = 0;
      result.Clear();
      applied.Clear();
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8032: {
          errCode = reader.ReadInt32();
          break;
        }
        case 10: {
          {
            // Each tag-10 block adds exactly one element, created before ReadMessageStart is
            // checked. Three blocks therefore give three entries, even if a block is not entered.
            UnionInfo info = null;

            info = new UnionInfo();
            if (reader.ReadMessageStart())  {
              info.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            result.Add(info);
          }
          break;
        }
        case 18: {
          if (reader.ReadMessageStart())  {
            // Longs are read until the block limit, so their count comes from the block length.
            while (!reader.ReachedLimit)  {
              long appliedId = reader.ReadInt64();
              applied.Add(appliedId);
            }
            reader.ReadMessageEnd(false);
          }
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      errCode = 0;
      result.Clear();
      applied.Clear();
    }
  }
  /// <summary>
  /// Request with four varint fields, tags 8, 16, 24 and 32. seaArea goes out as an enum and is
  /// left out at None; the others are left out at zero. Its attribute names
  /// ActivityUnionRecommendAck.
  /// </summary>
  [ResponseType("ActivityUnionRecommendAck")]
  public sealed class ActivityUnionRecommendReq : IRequest {
    public SeaAreaFlag seaArea { get; set; }
    public long unionId { get; set; }
    public int classId { get; set; }
    public long activityId { get; set; }
    public void Encode(CodedOutputStream writer)  {
      if (seaArea != SeaAreaFlag.None)  {
        writer.WriteTag(8);
        writer.WriteEnum((int)seaArea);
      }
      if (unionId != 0L)  {
        writer.WriteTag(16);
        writer.WriteInt64(unionId);
      }
      if (classId != 0)  {
        writer.WriteTag(24);
        writer.WriteInt32(classId);
      }
      if (activityId != 0L)  {
        writer.WriteTag(32);
        writer.WriteInt64(activityId);
      }
    }
    public void Decode(CodedInputStream reader)  {
      seaArea = SeaAreaFlag.None;
      unionId = 0L;
      classId = 0;
      activityId = 0L;
      uint tagForSwitch;
      while ((tagForSwitch = reader.ReadTag()) != 0)  {
        switch(tagForSwitch)  {
        case 8: {
          // As elsewhere, the raw int is cast to SeaAreaFlag without checking that the value is a
          // named member.
          seaArea = (SeaAreaFlag)reader.ReadEnum();
          break;
        }
        case 16: {
          unionId = reader.ReadInt64();
          break;
        }
        case 24: {
          classId = reader.ReadInt32();
          break;
        }
        case 32: {
          activityId = reader.ReadInt64();
          break;
        }
        default :{
          reader.SkipLastField();
          break;
        }
        }
      }
    }
    public void Reset()  {
      seaArea = SeaAreaFlag.None;
      unionId = 0L;
      classId = 0;
      activityId = 0L;
    }
  }
}
