/*
 * Request and reply messages for hero stickers, sticker boards, the server list and intelligence
 * tasks, each reading and writing itself in protobuf wire format through the GARBEZO coded
 * streams. Every class follows one pattern. Encode writes a tag and value only for fields that
 * differ from their default. Decode resets every field to that default, then reads tags until
 * ReadTag returns 0, skipping any tag it does not handle. Reset restores the same defaults so an
 * instance can be reused. A tag is the field number times eight plus the wire type, so 8 is field
 * 1 varint, 10 is field 1 length-delimited, and 8032 is field 1004 varint, which carries errCode
 * in every IResponse class here.
 */
using System.Collections.Generic;


namespace alteria {
  /// <summary>
  /// Response with an error code and a repeated list of sticker boards. No request in this file
  /// names it through ResponseType.
  /// </summary>
  public sealed class UpdateStickerBoardInfosAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Zero is the default and is never written. Any nonzero value travels as field 1004, tag 8032
    /// (1004 × 8 + 0).
    /// </summary>
    public int errCode { get; set; }
    /// <summary>
    /// The private setter keeps this list instance fixed. Decode and Reset empty it in place, so a
    /// caller holding a reference to the list sees the new contents rather than a stale copy.
    /// </summary>
    public List<StickerBoardInfo> stickerBoardInfos { get; private set; } = new List<StickerBoardInfo>();

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // errCode is written first even though its field number is the highest. Decode accepts
      // fields in any order, so this ordering is not required by the reader.
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      // Writes one field-1 entry per element, in list order. An empty list writes nothing, and the
      // receiver decodes it as an empty list.
      foreach (StickerBoardInfo e1 in this.stickerBoardInfos) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        // A null element still produces an empty nested message between start and end. The
        // receiver decodes it as a StickerBoardInfo with default values, not as null.
        if (e1 != null)
          e1.Encode(writer);
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      // Clearing before the loop keeps a reused instance from holding boards from an earlier
      // decode. Elements are then appended in wire order.
      this.stickerBoardInfos.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 10:
            StickerBoardInfo stickerBoardInfo = null;
            stickerBoardInfo = new StickerBoardInfo();
            // If ReadMessageStart returns false, the element is still added below, left with
            // whatever values a new StickerBoardInfo starts with.
            if (reader.ReadMessageStart()) {
              stickerBoardInfo.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            this.stickerBoardInfos.Add(stickerBoardInfo);
            // In these decoders, continue and break both leave the switch and return to ReadTag.
            // Classes that use either form behave the same.
            continue;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            continue;
          
          default:
            // Any unhandled tag is skipped. This includes a known field number arriving with a
            // different wire type, such as field 1004 as tag 8034.
            reader.SkipLastField();
            continue;
        }
      }
    }

    /// <summary>
    /// Returns the message to the state Decode starts from: zero error code and an empty board
    /// list.
    /// </summary>
    public void Reset()
    {
      this.errCode = 0;
      this.stickerBoardInfos.Clear();
    }
  }

  /// <summary>
  /// The attribute string matches the UnlockHeroStickerAck class below, pairing this request with
  /// that reply type.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("UnlockHeroStickerAck")]
  public sealed class UnlockHeroStickerReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Sent as field 1 varint. An id of 0 equals the default and is left out, so such a request
    /// encodes to zero bytes and decodes back as 0.
    /// </summary>
    public int heroStickerId { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.heroStickerId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.heroStickerId);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.heroStickerId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        // Only tag 8 is read. Everything else is skipped, including field 1 sent length-delimited
        // (tag 10). If tag 8 appears twice, the last value wins.
        if (num != 8U)
          reader.SkipLastField();
        else
          this.heroStickerId = reader.ReadInt32();
      }
    }

    public void Reset() => this.heroStickerId = 0;
  }

  
  /// <summary>
  /// Reply to UnlockHeroStickerReq. It echoes the sticker id as field 1 and carries a point value
  /// as field 2, tag 16, beside the shared errCode.
  /// </summary>
  public sealed class UnlockHeroStickerAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }

    public int heroStickerId { get; set; }

    /// <summary>
    /// Field 2 varint. A point value of 0 is not sent, so the receiver cannot tell 0 apart from an
    /// absent field.
    /// </summary>
    public int heroStickerPoint { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.heroStickerId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.heroStickerId);
      }
      if (this.heroStickerPoint != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(this.heroStickerPoint);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.heroStickerId = 0;
      this.heroStickerPoint = 0;
      uint num;
      // A field repeated in the input overwrites the earlier value, so the last occurrence is the
      // one kept.
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.heroStickerId = reader.ReadInt32();
            break;
          
          case 16:
            this.heroStickerPoint = reader.ReadInt32();
            break;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.heroStickerId = 0;
      this.heroStickerPoint = 0;
    }
  }

  /// <summary>
  /// The attribute string matches ReceiveHeroStickerPointRewardAck, the reply class that follows.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ReceiveHeroStickerPointRewardAck")]
  public sealed class ReceiveHeroStickerPointRewardReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Field 1 varint. Like every scalar here, 0 is omitted on encode and is the value Decode falls
    /// back to.
    /// </summary>
    public int heroStickerPointRewardId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.heroStickerPointRewardId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.heroStickerPointRewardId);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.heroStickerPointRewardId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        if (num != 8U)
          reader.SkipLastField();
        else
          this.heroStickerPointRewardId = reader.ReadInt32();
      }
    }

    public void Reset() => this.heroStickerPointRewardId = 0;
  }

  /// <summary>
  /// Reply that echoes the reward id as field 1 alongside errCode in field 1004.
  /// </summary>
  public sealed class ReceiveHeroStickerPointRewardAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public int heroStickerPointRewardId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.heroStickerPointRewardId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.heroStickerPointRewardId);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.heroStickerPointRewardId = 0;
      uint num;
      // Tags 8 and 8032 fill the two properties. Any other tag is skipped, and the last occurrence
      // of a field wins.
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.heroStickerPointRewardId = reader.ReadInt32();
            continue;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            continue;
          
          default:
            reader.SkipLastField();
            continue;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.heroStickerPointRewardId = 0;
    }
  }

  /// <summary>
  /// The attribute string matches ServerListAck, the reply holding the list of Server entries.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ServerListAck")]
  public sealed class ServerListReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Sent as field 2, tag 16. This request has no field 1, so a tag 8 from a peer falls to
    /// SkipLastField.
    /// </summary>
    public long nowTs { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // A timestamp of 0 is omitted and decodes back as 0.
      if (this.nowTs != 0L) {
        writer.WriteTag(16);
        writer.WriteInt64(this.nowTs);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.nowTs = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        if (num != 16U)
          reader.SkipLastField();
        else
          this.nowTs = reader.ReadInt64();
      }
    }

    public void Reset() => this.nowTs = 0L;
  }

  /// <summary>
  /// Reply holding the server list as repeated field 1, each entry a nested Server message.
  /// </summary>
  public sealed class ServerListAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    /// <summary>
    /// The list instance never changes. Decode and Reset clear it in place, so Decode replaces the
    /// previous list's contents rather than adding to them.
    /// </summary>
    public List<Server> serverList { get; private set; } = new List<Server>();

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      foreach (Server e1 in this.serverList) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        // A null entry is written as an empty nested message. The receiver decodes it as a Server
        // with serverID 0, an empty name and status ServerStatusClosed.
        if (e1 != null)
          e1.Encode(writer);
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.serverList.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 10:
            Server server = null;
            server = new Server();
            // The Server is appended even when ReadMessageStart returns false, keeping its reset
            // defaults.
            if (reader.ReadMessageStart()) {
              server.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            this.serverList.Add(server);
            continue;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            continue;
          
          default:
            reader.SkipLastField();
            continue;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.serverList.Clear();
    }
  }

  /// <summary>
  /// The attribute string matches GetServerAck. The request asks by serverID (field 1) and sends
  /// nowTs as field 3, tag 24. Field 2 is not used.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("GetServerAck")]
  public sealed class GetServerReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public int serverID { get; set; }
    public long nowTs { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.serverID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.serverID);
      }
      if (this.nowTs != 0L) {
        // Tag 24 is 3 × 8 + 0, field 3 varint, written with WriteInt64 for the 64-bit timestamp.
        writer.WriteTag(24);
        writer.WriteInt64(this.nowTs);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.serverID = 0;
      this.nowTs = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.serverID = reader.ReadInt32();
            break;
          
          case 24:
            this.nowTs = reader.ReadInt64();
            break;
          
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset()
    {
      this.serverID = 0;
      this.nowTs = 0L;
    }
  }

  
  /// <summary>
  /// Reply carrying a single Server as field 1 rather than a list.
  /// </summary>
  public sealed class GetServerAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public Server server { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      // A null server writes nothing, so the receiver's Decode leaves server null. A non-null
      // server with all defaults still writes an empty field 1 and decodes as a new Server.
      if (this.server != null) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (this.server != null)
          this.server.Encode(writer);
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      // Starting from null lets a reply with no field 1, such as an error reply, report no server.
      this.server = null;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 10:
            // A later field 1 replaces the earlier Server instead of merging into it. The Server
            // is also created when ReadMessageStart returns false, so server is then non-null with
            // defaults.
            this.server = new Server();
            if (reader.ReadMessageStart()) {
              this.server.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            continue;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            continue;
          
          default:
            reader.SkipLastField();
            continue;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.server = null;
    }
  }

  /// <summary>
  /// The attribute string matches OpenServerAck. serverID is field 1 and openTs is field 2 (tag
  /// 16), both varints.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("OpenServerAck")]
  public sealed class OpenServerReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public int serverID { get; set; }
    public long openTs { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.serverID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.serverID);
      }
      if (this.openTs != 0L) {
        writer.WriteTag(16);
        writer.WriteInt64(this.openTs);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.serverID = 0;
      this.openTs = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.serverID = reader.ReadInt32();
            break;
          
          case 16:
            this.openTs = reader.ReadInt64();
            break;
          
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset()
    {
      this.serverID = 0;
      this.openTs = 0L;
    }
  }

  /// <summary>
  /// Reply that echoes serverID and openTs in the same field numbers as the request, plus a text
  /// message in field 3.
  /// </summary>
  public sealed class OpenServerAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public int serverID { get; set; }
    public long openTs { get; set; }
    /// <summary>
    /// Starts as empty rather than null. Decode and Reset also set it to empty.
    /// </summary>
    public string err { get; set; } = "";
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.serverID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.serverID);
      }
      if (this.openTs != 0L) {
        writer.WriteTag(16);
        writer.WriteInt64(this.openTs);
      }
      // Null and empty both skip field 3, tag 26 (3 × 8 + 2, length-delimited). After a round
      // trip, either one arrives as an empty string.
      if (!string.IsNullOrEmpty(this.err)) {
        writer.WriteTag(26);
        writer.WriteString(this.err);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.serverID = 0;
      this.openTs = 0L;
      // Reset to empty so a reply without field 3 yields an empty string rather than the previous
      // text.
      this.err = "";
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.serverID = reader.ReadInt32();
            break;
          
          case 16:
            this.openTs = reader.ReadInt64();
            break;
          
          case 26:
            this.err = reader.ReadString();
            break;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.serverID = 0;
      this.openTs = 0L;
      this.err = "";
    }
  }

  /// <summary>
  /// The attribute string matches SetRecommendServerAck. The property is spelled ServerID here but
  /// is still field 1 varint on the wire.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("SetRecommendServerAck")]
  public sealed class SetRecommendServerReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public int ServerID { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.ServerID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.ServerID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.ServerID = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        if (num != 8U)
          reader.SkipLastField();
        else
          this.ServerID = reader.ReadInt32();
      }
    }

    public void Reset() => this.ServerID = 0;
  }

  /// <summary>
  /// Reply with errCode and a text message. Here err is field 1, tag 10, not field 3 as in
  /// OpenServerAck.
  /// </summary>
  public sealed class SetRecommendServerAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public string err { get; set; } = "";
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (!string.IsNullOrEmpty(this.err)) {
        writer.WriteTag(10);
        writer.WriteString(this.err);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.err = "";
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 10:
            this.err = reader.ReadString();
            break;
          // This default label comes before case 8032, but C# matches case labels regardless of
          // their order. Tag 8032 still reaches errCode, and only unmatched tags are skipped.
          default:
            reader.SkipLastField();
            break;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.err = "";
    }
  }

  /// <summary>
  /// The attribute string matches DelServerAck. The server to act on is field 1 varint.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("DelServerAck")]
  public sealed class DelServerReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public int serverID { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.serverID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.serverID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.serverID = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        if (num != 8U)
          reader.SkipLastField();
        else
          this.serverID = reader.ReadInt32();
      }
    }

    public void Reset() => this.serverID = 0;
  }

  /// <summary>
  /// Same wire layout as SetRecommendServerAck: errCode in field 1004 and err as field 1 string.
  /// </summary>
  public sealed class DelServerAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public string err { get; set; } = "";
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (!string.IsNullOrEmpty(this.err)) {
        writer.WriteTag(10);
        writer.WriteString(this.err);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.err = "";
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 10:
            this.err = reader.ReadString();
            break;
          // As in SetRecommendServerAck, the position of default does not affect which tags reach
          // errCode.
          default:
            reader.SkipLastField();
            break;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.err = "";
    }
  }

  /// <summary>
  /// The attribute string matches SetIntelligenceTaskPosAck. The request sends a 64-bit id as field
  /// 1 and a nested Coord as field 2, tag 18.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("SetIntelligenceTaskPosAck")]
  public sealed class SetIntelligenceTaskPosReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public long id { get; set; }
    public Coord pos { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
      // A null pos writes nothing, and the receiver's Decode leaves pos null. A Coord with default
      // values still sends an empty field 2.
      if (this.pos != null) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (this.pos != null)
          this.pos.Encode(writer);
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.id = 0L;
      this.pos = null;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.id = reader.ReadInt64();
            break;
          
          case 18:
            // Each field-2 entry builds a fresh Coord, so a repeated entry replaces the previous
            // one rather than merging into it. If ReadMessageStart returns false, pos stays a
            // Coord with default values.
            this.pos = new Coord();
            if (reader.ReadMessageStart()) {
              this.pos.Decode(reader);
              reader.ReadMessageEnd(false);
              break;
            }
            break;
          
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset()
    {
      this.id = 0L;
      this.pos = null;
    }
  }

  /// <summary>
  /// Reply that echoes the id and the nested Coord in the same field numbers as the request, plus
  /// errCode.
  /// </summary>
  public sealed class SetIntelligenceTaskPosAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long id { get; set; }
    public Coord pos { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
      if (this.pos != null) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (this.pos != null)
          this.pos.Encode(writer);
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.id = 0L;
      this.pos = null;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.id = reader.ReadInt64();
            break;
          
          case 18:
            // Same handling as the request: a new Coord per field-2 entry, kept even when
            // ReadMessageStart returns false.
            this.pos = new Coord();
            if (reader.ReadMessageStart()) {
              this.pos.Decode(reader);
              reader.ReadMessageEnd(false);
              break;
            }
            break;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.id = 0L;
      this.pos = null;
    }
  }

  /// <summary>
  /// The attribute string matches BuyIntelligenceStoreNumAck. The amount is field 1 varint.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("BuyIntelligenceStoreNumAck")]
  public sealed class BuyIntelligenceStoreNumReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Inside Decode, a local variable holding the tag shares this name. The property is therefore
    /// reached only through this.num there.
    /// </summary>
    public int num { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.num != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.num);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.num = 0;
      // This local num is the tag just read from the stream. this.num is the property being
      // filled.
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        if (num != 8U)
          reader.SkipLastField();
        else
          this.num = reader.ReadInt32();
      }
    }

    public void Reset() => this.num = 0;
  }

  
  
  /// <summary>
  /// Reply that echoes num as field 1 beside errCode.
  /// </summary>
  public sealed class BuyIntelligenceStoreNumAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public int num { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.num != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(this.num);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.num = 0;
      // As in the request, the local num holds the tag and this.num holds the decoded amount.
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.num = reader.ReadInt32();
            continue;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            continue;
          
          default:
            reader.SkipLastField();
            continue;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.num = 0;
    }
  }

  /// <summary>
  /// The attribute string matches StartIntelligenceTaskAck. The task is identified by a 64-bit id
  /// in field 1.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("StartIntelligenceTaskAck")]
  public sealed class StartIntelligenceTaskReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// 64-bit id written with WriteInt64 under tag 8, the same varint wire type that 32-bit fields
    /// use elsewhere in this file.
    /// </summary>
    public long id { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.id = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        if (num != 8U)
          reader.SkipLastField();
        else
          this.id = reader.ReadInt64();
      }
    }

    public void Reset() => this.id = 0L;
  }

  /// <summary>
  /// Reply that echoes the 64-bit task id as field 1.
  /// </summary>
  public sealed class StartIntelligenceTaskAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long id { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.id = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.id = reader.ReadInt64();
            continue;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            continue;
          
          default:
            reader.SkipLastField();
            continue;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.id = 0L;
    }
  }

  /// <summary>
  /// The attribute string matches FinishIntelligenceTaskAck. It has the same single 64-bit id field
  /// as the start request.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("FinishIntelligenceTaskAck")]
  public sealed class FinishIntelligenceTaskReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public long id { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.id = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        if (num != 8U)
          reader.SkipLastField();
        else
          this.id = reader.ReadInt64();
      }
    }

    public void Reset() => this.id = 0L;
  }

  /// <summary>
  /// Reply that echoes the finished task id as field 1.
  /// </summary>
  public sealed class FinishIntelligenceTaskAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long id { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.id = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.id = reader.ReadInt64();
            break;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.id = 0L;
    }
  }

  /// <summary>
  /// The attribute string matches ReceiveIntelligenceTaskRewardAck. It has the same single 64-bit
  /// id field as the other task requests.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ReceiveIntelligenceTaskRewardAck")]
  public sealed class ReceiveIntelligenceTaskRewardReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public long id { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.id = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        if (num != 8U)
          reader.SkipLastField();
        else
          this.id = reader.ReadInt64();
      }
    }

    public void Reset() => this.id = 0L;
  }

  /// <summary>
  /// Reply that echoes the task id and adds taskCfgID as field 2, tag 16.
  /// </summary>
  public sealed class ReceiveIntelligenceTaskRewardAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long id { get; set; }
    /// <summary>
    /// A 32-bit field 2, separate from the 64-bit id in field 1. A value of 0 is omitted and
    /// decodes as 0.
    /// </summary>
    public int taskCfgID { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.id != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(this.id);
      }
      if (this.taskCfgID != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(this.taskCfgID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.id = 0L;
      this.taskCfgID = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U) {
        switch (num) {
          case 8:
            this.id = reader.ReadInt64();
            break;
          
          case 16:
            this.taskCfgID = reader.ReadInt32();
            break;
          
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset()
    {
      this.errCode = 0;
      this.id = 0L;
      this.taskCfgID = 0;
    }
  }
}
