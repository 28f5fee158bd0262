/*
 * Defines the wire messages exchanged with a union service. Request classes are paired with their
 * acknowledgement classes through the ResponseType attribute, and the notification classes carry
 * no such pairing. Every class serializes by hand in protobuf format, where each tag is the field
 * number shifted left three bits plus a wire type: 8 is field 1 as a varint, and 42 is field 5 as
 * a length-delimited value. Encode writes a field only when it differs from its default. Decode
 * first resets every field and then assigns whatever tags arrive, so an omitted field and a zero,
 * false or empty value read back the same. Reset restores the same defaults Decode starts from, so
 * one instance can be reused between messages.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GARBEZO;

namespace alteria
{
  //*******************************************玩家操作请求*******************************************
  [GARBEZO.Google.Protobuf.ResponseType("PlayerHandleUnionInviteAck")]
  public sealed class PlayerHandleUnionInviteReq : GARBEZO.Google.Protobuf.IRequest
  {
    /// <summary>
    /// Field numbers 1 to 6 do not follow declaration order: playerName is field 5 (tag 42) and
    /// isAgree is field 3 (tag 24). Encode writes the fields in field-number order. unionID is
    /// field 1, so tag 8 (1 &lt;&lt; 3 | varint) marks it on the wire.
    /// </summary>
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
    /// Starts as an empty string rather than null. Encode treats null and empty alike as absent,
    /// and Decode and Reset both put the empty string back, so readers see no null after those
    /// calls.
    /// </summary>
    public string playerName
    {
      get;
      set;
    } = "";

    public bool isAgree
    {
      get;
      set;
    }

    /// <summary>
    /// Sent as the enum's integer value. The underlying value 0 is never written, so a receiver
    /// decoding this message gets default(SeaAreaFlag) in that case.
    /// </summary>
    public SeaAreaFlag seaArea
    {
      get; set;
    }

    /// <summary>
    /// Nested message that stays null when absent; Encode writes nothing for field 6 in that case.
    /// </summary>
    public InviteUnionInfo inviteUnionInfo
    {
      get; set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // A zero ID is skipped entirely, so it costs no bytes and decodes back to zero on the other
      // side.
      if (unionID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(unionID);
      }

      if (playerID != default(long))
      {
        writer.WriteTag(16);
        writer.WriteInt64(playerID);
      }

      // A false isAgree is not written, so false and a missing field both decode as false.
      if (isAgree != default(bool))
      {
        writer.WriteTag(24);
        writer.WriteBool(isAgree);
      }

      // Cast to int because WriteEnum takes the numeric value. Comparing with 0 matches the
      // default the decoder restores.
      if ((int)seaArea != 0)
      {
        writer.WriteTag(32);
        writer.WriteEnum((int)seaArea);
      }

      if (!string.IsNullOrEmpty(playerName))
      {
        // 42 is field 5 with wire type 2 (5 << 3 | 2), the length-delimited type used for strings
        // and nested messages.
        writer.WriteTag(42);
        writer.WriteString(playerName);
      }

      // The nested message is framed between WriteMessageStart and WriteMessageEnd under tag 50
      // (field 6, length-delimited).
      if (inviteUnionInfo != null)
      {
        writer.WriteTag(50);
        writer.WriteMessageStart();
        if (inviteUnionInfo != null)
        {
          inviteUnionInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Clearing every field before the loop makes the result independent of whatever the instance
      // held before. Fields absent from the input keep these defaults.
      unionID = default(long);
      playerID = default(long);
      isAgree = default(bool);
      seaArea = default(SeaAreaFlag);
      playerName = "";
      inviteUnionInfo = null;
      uint num;
      // Reads tags until ReadTag returns 0, which ends the loop. A field that appears twice is
      // assigned twice, so the last occurrence wins, and that includes the nested message.
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            {
              unionID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              playerID = reader.ReadInt64();
              break;
            }
          case 24:
            {
              isAgree = reader.ReadBool();
              break;
            }
          case 32:
            {
              // The cast keeps any integer it is given, including one not named in SeaAreaFlag.
              seaArea = (SeaAreaFlag)reader.ReadEnum();
              break;
            }
          case 42:
            {
              playerName = reader.ReadString();
              break;
            }
          case 50:
            {
              // A fresh instance is assigned before ReadMessageStart is checked. If that call
              // returns false, the property holds an empty InviteUnionInfo rather than null.
              inviteUnionInfo = new InviteUnionInfo();
              if (reader.ReadMessageStart())
              {
                inviteUnionInfo.Decode(reader);
                reader.ReadMessageEnd();
              }
              break;
            }
          default:
            {
              // Unrecognized tags are skipped rather than rejected, so a sender that adds new
              // field numbers does not break this decoder.
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    /// <summary>
    /// Mirrors the defaults set at the top of Decode; keep the two lists in step when adding a
    /// field.
    /// </summary>
    public void Reset()
    {
      unionID = default(long);
      playerID = default(long);
      isAgree = default(bool);
      seaArea = default(SeaAreaFlag);
      playerName = "";
      inviteUnionInfo = null;
    }
  }

  /// <summary>
  /// Acknowledgement named by the request's ResponseType attribute. Its errCode sits at field 1004,
  /// tag 8032 (1004 &lt;&lt; 3 | varint), well away from the low numbers the payload fields use.
  /// Every Ack class in this document places errCode the same way.
  /// </summary>
  public sealed class PlayerHandleUnionInviteAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode
    {
      get;
      set;
    }

    public long unionID
    {
      get;
      set;
    }

    public bool isAgree
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // An errCode of 0 is not written, so a receiver reads 0 both when the sender set 0 and when
      // it left the field out.
      if (errCode != default(int))
      {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      if (unionID != default(long))
      {
        // Field numbering is independent of the request's. unionID is field 1 in both, but isAgree
        // is field 2 (tag 16) here and field 3 (tag 24) in the request.
        writer.WriteTag(8);
        writer.WriteInt64(unionID);
      }

      if (isAgree != default(bool))
      {
        writer.WriteTag(16);
        writer.WriteBool(isAgree);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = default(int);
      unionID = default(long);
      isAgree = default(bool);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          // Placing the default label first changes nothing, because C# does not match cases by
          // their order. The default branch checks for tag 8032 itself and skips every other
          // unknown tag.
          default:
            {
              if (num == 8032)
              {
                errCode = reader.ReadInt32();
                break;
              }
              else
              {
                reader.SkipLastField();
                break;
              }
            }
          case 8:
            {
              unionID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              isAgree = reader.ReadBool();
              break;
            }
        }
      }
    }

    /// <summary>
    /// Same defaults as the start of Decode, so a reset instance encodes to no bytes at all.
    /// </summary>
    public void Reset()
    {
      errCode = default(int);
      unionID = default(long);
      isAgree = default(bool);
    }
  }

  //*******************************************长老操作请求*******************************************
  //职位变动
  [GARBEZO.Google.Protobuf.ResponseType("UnionMemberClassAdjustAck")]
  public sealed class UnionMemberClassAdjustReq : GARBEZO.Google.Protobuf.IRequest
  {
    /// <summary>
    /// Field numbers 1 to 4 follow declaration order, giving tags 8, 16, 24 and 32, all varints.
    /// </summary>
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

    public long targetPlayerID
    {
      get;
      set;
    }

    public int targetClassID
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (unionID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(unionID);
      }

      if (playerID != default(long))
      {
        writer.WriteTag(16);
        writer.WriteInt64(playerID);
      }

      if (targetPlayerID != default(long))
      {
        writer.WriteTag(24);
        writer.WriteInt64(targetPlayerID);
      }

      // A targetClassID of 0 is not sent and decodes as 0, so it cannot be told apart from an
      // omitted value.
      if (targetClassID != default(int))
      {
        writer.WriteTag(32);
        writer.WriteInt32(targetClassID);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      unionID = default(long);
      playerID = default(long);
      targetPlayerID = default(long);
      targetClassID = default(int);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            {
              unionID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              playerID = reader.ReadInt64();
              break;
            }
          case 24:
            {
              targetPlayerID = reader.ReadInt64();
              break;
            }
          case 32:
            {
              targetClassID = reader.ReadInt32();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      unionID = default(long);
      playerID = default(long);
      targetPlayerID = default(long);
      targetClassID = default(int);
    }
  }

  /// <summary>
  /// The reply carries targetPlayerID and targetClassID as fields 1 and 2, renumbered from the
  /// request's fields 3 and 4. The same value therefore travels under tag 8 here and tag 24 in the
  /// request.
  /// </summary>
  public sealed class UnionMemberClassAdjustAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode
    {
      get;
      set;
    }

    public long targetPlayerID
    {
      get;
      set;
    }

    public int targetClassID
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      if (targetPlayerID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(targetPlayerID);
      }

      if (targetClassID != default(int))
      {
        writer.WriteTag(16);
        writer.WriteInt32(targetClassID);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = default(int);
      targetPlayerID = default(long);
      targetClassID = default(int);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          // Same arrangement as the other acknowledgements: tag 8032 is handled inside the default
          // branch, and anything else unrecognized is skipped.
          default:
            {
              if (num == 8032)
              {
                errCode = reader.ReadInt32();
                break;
              }
              else
              {
                reader.SkipLastField();
                break;
              }
            }
          case 8:
            {
              targetPlayerID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              targetClassID = reader.ReadInt32();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      errCode = default(int);
      targetPlayerID = default(long);
      targetClassID = default(int);
    }
  }

  //*******************************************盟主操作请求*******************************************
  //转让
  [GARBEZO.Google.Protobuf.ResponseType("UnionLeaderTransferAck")]
  public sealed class UnionLeaderTransferReq : GARBEZO.Google.Protobuf.IRequest
  {
    /// <summary>
    /// Two varint fields: playerID is field 1 (tag 8) and targetPlayerID is field 2 (tag 16).
    /// </summary>
    public long playerID
    {
      get;
      set;
    }

    public long targetPlayerID
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (playerID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }

      if (targetPlayerID != default(long))
      {
        writer.WriteTag(16);
        writer.WriteInt64(targetPlayerID);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      playerID = default(long);
      targetPlayerID = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            {
              playerID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              targetPlayerID = reader.ReadInt64();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      playerID = default(long);
      targetPlayerID = default(long);
    }
  }

  /// <summary>
  /// Reply to the transfer. It reports an ID and a class for each of two players in fields 1 to 4,
  /// beside errCode at field 1004.
  /// </summary>
  public sealed class UnionLeaderTransferAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode
    {
      get;
      set;
    }

    public long playerID
    {
      get;
      set;
    }

    public int playerClassID
    {
      get;
      set;
    }

    public long targetPlayerID
    {
      get;
      set;
    }

    public int targetPlayerClassID
    {
      get;
      set;
    }


    /// <summary>
    /// Writes errCode first and then fields 1 to 4; a receiver decoding by tag does not depend on
    /// this order.
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      if (playerID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }

      if (playerClassID != default(int))
      {
        writer.WriteTag(16);
        writer.WriteInt32(playerClassID);
      }

      if (targetPlayerID != default(long))
      {
        writer.WriteTag(24);
        writer.WriteInt64(targetPlayerID);
      }

      if (targetPlayerClassID != default(int))
      {
        writer.WriteTag(32);
        writer.WriteInt32(targetPlayerClassID);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = default(int);
      playerID = default(long);
      playerClassID = default(int);
      targetPlayerID = default(long);
      targetPlayerClassID = default(int);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          // Here tag 8032 has its own case label instead of being tested inside default; decoding
          // comes out the same.
          case 8032:
            {
              errCode = reader.ReadInt32();
              break;
            }
          case 8:
            {
              playerID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              playerClassID = reader.ReadInt32();
              break;
            }
          case 24:
            {
              targetPlayerID = reader.ReadInt64();
              break;
            }
          case 32:
            {
              targetPlayerClassID = reader.ReadInt32();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      errCode = default(int);
      playerID = default(long);
      playerClassID = default(int);
      targetPlayerID = default(long);
      targetPlayerClassID = default(int);
    }
  }

  //*********************************************推送*********************************************
  //申请完成
  public sealed class UnionApplyResponseNtf : GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Fields are ID at 1, isAgree at 2 and name at 3 (tag 26 = 3 &lt;&lt; 3 | 2). Declaration
    /// order puts name second, but Encode writes by field number.
    /// </summary>
    public long ID
    {
      get;
      set;
    }

    public string name
    {
      get;
      set;
    } = "";

    public bool isAgree
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (ID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(ID);
      }

      if (isAgree != default(bool))
      {
        writer.WriteTag(16);
        writer.WriteBool(isAgree);
      }

      if (!string.IsNullOrEmpty(name))
      {
        writer.WriteTag(26);
        writer.WriteString(name);
      }

    }

    /// <summary>
    /// Resets all three fields first, so a message without a name tag leaves name as an empty
    /// string, not null.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      ID = default(long);
      isAgree = default(bool);
      name = "";
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            {
              ID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              isAgree = reader.ReadBool();
              break;
            }
          case 26:
            {
              name = reader.ReadString();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      ID = default(long);
      isAgree = default(bool);
      name = "";
    }
  }
  //接收邀请
  public sealed class UnionInvitedNtf : GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Five fields numbered 1 to 5. The two strings, name and nickName, are length-delimited fields
    /// 3 and 4, with tags 26 and 34.
    /// </summary>
    public long ID
    {
      get;
      set;
    }

    public string name
    {
      get;
      set;
    } = "";

    public bool isInvite
    {
      get;
      set;
    }

    public string nickName
    {
      get;
      set;
    } = "";

    /// <summary>
    /// An int32 sent as field 5 (tag 40). This code does not give it any meaning, and 0 is never
    /// written.
    /// </summary>
    public int flag
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (ID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(ID);
      }

      if (isInvite != default(bool))
      {
        writer.WriteTag(16);
        writer.WriteBool(isInvite);
      }

      if (!string.IsNullOrEmpty(name))
      {
        writer.WriteTag(26);
        writer.WriteString(name);
      }

      if (!string.IsNullOrEmpty(nickName))
      {
        writer.WriteTag(34);
        writer.WriteString(nickName);
      }

      if (flag != default(int))
      {
        writer.WriteTag(40);
        writer.WriteInt32(flag);
      }

    }

    /// <summary>
    /// The same reset-then-assign pattern as the other messages: absent strings become empty, and
    /// absent numbers and bools become 0 and false.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      ID = default(long);
      isInvite = default(bool);
      name = "";
      nickName = "";
      flag = default(int);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            {
              ID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              isInvite = reader.ReadBool();
              break;
            }
          case 26:
            {
              name = reader.ReadString();
              break;
            }
          case 34:
            {
              nickName = reader.ReadString();
              break;
            }
          case 40:
            {
              flag = reader.ReadInt32();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      ID = default(long);
      isInvite = default(bool);
      name = "";
      nickName = "";
      flag = default(int);
    }
  }
  //同意入队
  public sealed class JoinUnionNtf : GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Single field. Decode uses an if instead of a switch, with the same outcome: tag 8 sets ID
    /// and anything else is skipped.
    /// </summary>
    public long ID
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (ID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(ID);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      ID = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        if (num == 8)
        {
          ID = reader.ReadInt64();
        }
        else
        {
          reader.SkipLastField();
        }
      }
    }

    public void Reset()
    {
      ID = default(long);
    }
  }
	//退出联盟
	public sealed class QuitUnionNtf : GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// nickName is field 2 (tag 18), while name is field 32. 32 &lt;&lt; 3 | 2 gives 258, which
		/// takes two bytes as a varint, one more than the other tags here.
		/// </summary>
		public long ID
		{
			get;
			set;
		}

		public string nickName
		{
			get;
			set;
		} = "";

		public string name
		{
			get;
			set;
		} = "";

		/// <summary>
		/// Writes fields 1, 2 and 32 in that order, each only when it is non-zero or non-empty.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (ID != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(ID);
			}

			if (!string.IsNullOrEmpty(nickName))
			{
				writer.WriteTag(18);
				writer.WriteString(nickName);
			}

			if (!string.IsNullOrEmpty(name))
			{
				// Tag 258 must match the case label in Decode. Changing one without the other
				// sends name into SkipLastField, and it decodes as empty.
				writer.WriteTag(258);
				writer.WriteString(name);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = default(long);
			nickName = "";
			name = "";
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
						{
							ID = reader.ReadInt64();
							break;
						}
					case 18:
						{
							nickName = reader.ReadString();
							break;
						}
					case 258:
						{
							name = reader.ReadString();
							break;
						}
					default:
						{
							reader.SkipLastField();
							break;
						}
				}
			}
		}

		public void Reset()
		{
			ID = default(long);
			nickName = "";
			name = "";
		}
	}

	//根据名字查询联盟信息
	[GARBEZO.Google.Protobuf.ResponseType("UnionQueryByNameAck")]
  public sealed class UnionQueryByNameReq : GARBEZO.Google.Protobuf.IRequest
  {
    /// <summary>
    /// name is field 1 (tag 10, length-delimited) and seaArea is field 2 (tag 16, varint).
    /// </summary>
    public string name
    {
      get;
      set;
    } = "";

    public SeaAreaFlag seaArea
    {
      get; set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // An empty name is not written, so a query with an empty name and one with no name look
      // identical on the wire.
      if (!string.IsNullOrEmpty(name))
      {
        writer.WriteTag(10);
        writer.WriteString(name);
      }

      if ((int)seaArea != 0)
      {
        writer.WriteTag(16);
        writer.WriteEnum((int)seaArea);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      name = "";
      seaArea = default(SeaAreaFlag);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 10:
            {
              name = reader.ReadString();
              break;
            }
          case 16:
            {
              seaArea = (SeaAreaFlag)reader.ReadEnum();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      name = "";
      seaArea = default(SeaAreaFlag);
    }
  }

  /// <summary>
  /// Reply carrying a repeated list of UnionInfo under field 1, beside errCode at field 1004.
  /// </summary>
  public sealed class UnionQueryByNameAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode
    {
      get;
      set;
    }

    /// <summary>
    /// The setter is private, so the list object stays the same for the life of the instance.
    /// Decode and Reset clear it in place, and a caller holding a reference to it sees those
    /// changes.
    /// </summary>
    public List<UnionInfo> result
    {
      get;
      private set;
    } = new List<UnionInfo>();


    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      // Each element is written as its own tag 10 entry, with no count prefix, and Decode rebuilds
      // the list by appending one element per tag 10. A list of 3 entries emits tag 10 three
      // times. A null element still writes the tag and an empty frame, which decodes as an empty
      // UnionInfo.
      var result_ = result;
      for (int i = 0; i < result_.Count; i++)
      {
        var v = result_[i];
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (v != null)
        {
          v.Encode(writer);
        }
        writer.WriteMessageEnd();
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = default(int);
      // Decode only appends, so the list is cleared first. Without this, decoding twice into the
      // same instance would keep the earlier elements.
      result.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 10:
            {
              // The element is added even when ReadMessageStart returns false; in that case it
              // stays an empty UnionInfo.
              UnionInfo unionInfo = new UnionInfo();
              if (reader.ReadMessageStart())
              {
                unionInfo.Decode(reader);
                reader.ReadMessageEnd();
              }
              result.Add(unionInfo);
              break;
            }
          case 8032:
            {
              errCode = reader.ReadInt32();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      errCode = default(int);
      result.Clear();
    }
  }

  //解散联盟
  [GARBEZO.Google.Protobuf.ResponseType("UnionLeaderDismissAck")]
  public sealed class UnionLeaderDismissReq : GARBEZO.Google.Protobuf.IRequest
  {
    /// <summary>
    /// Carries only field 1 (tag 8), and skips every other tag on decode.
    /// </summary>
    public long playerID
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (playerID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      playerID = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        if (num == 8)
        {
          playerID = reader.ReadInt64();
        }
        else
        {
          reader.SkipLastField();
        }
      }
    }

    public void Reset()
    {
      playerID = default(long);
    }
  }

  /// <summary>
  /// Holds only errCode at tag 8032. A reply with errCode 0 therefore encodes to no bytes at all.
  /// </summary>
  public sealed class UnionLeaderDismissAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = default(int);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        // Any tag other than 8032 is skipped, so payload fields added by a sender are ignored
        // here.
        if (num == 8032)
        {
          errCode = reader.ReadInt32();
        }
        else
        {
          reader.SkipLastField();
        }
      }
    }

    public void Reset()
    {
      errCode = default(int);
    }
  }

  //快速加入随机联盟
  [GARBEZO.Google.Protobuf.ResponseType("UnionQuickRecommendAck")]
  public sealed class UnionQuickRecommendReq : GARBEZO.Google.Protobuf.IRequest
  {
    /// <summary>
    /// seaArea is field 1 here (tag 8), not field 2 as in UnionQueryByNameReq; each message numbers
    /// its fields on its own.
    /// </summary>
    public SeaAreaFlag seaArea
    {
      get; set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if ((int)seaArea != 0)
      {
        writer.WriteTag(8);
        writer.WriteEnum((int)seaArea);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      seaArea = default(SeaAreaFlag);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        if (num == 8)
        {
          seaArea = (SeaAreaFlag)reader.ReadEnum();
        }
        else
        {
          reader.SkipLastField();
        }
      }
    }

    public void Reset()
    {
      seaArea = default(SeaAreaFlag);
    }
  }

  /// <summary>
  /// Returns one UnionInfo as field 1 (tag 10), or none when union is null.
  /// </summary>
  public sealed class UnionQuickRecommendAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode
    {
      get;
      set;
    }

    public UnionInfo union
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      // When union is null, nothing is written for field 1 and Decode leaves union null. A
      // non-null union always produces a framed entry, even if all of its own fields are defaults.
      if (union != null)
      {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (union != null)
        {
          union.Encode(writer);
        }
        writer.WriteMessageEnd();
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = default(int);
      union = null;
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 10:
            {
              // As elsewhere, a new UnionInfo is assigned before ReadMessageStart is tested, so a
              // false result leaves an empty object rather than null.
              union = new UnionInfo();
              if (reader.ReadMessageStart())
              {
                union.Decode(reader);
                reader.ReadMessageEnd();
              }
              break;
            }
          case 8032:
            {
              errCode = reader.ReadInt32();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      errCode = default(int);
      union = null;
    }
  } 

  //*********************************************通用*********************************************
  //玩家上下线（上线前推送，下线后推送）
  public sealed class UnionPlayerOfflineNtf : GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Four varint fields numbered 1 to 4. The two bools are written only when true, so false and
    /// absent decode the same.
    /// </summary>
    public long playerID
    {
      get;
      set;
    }

    public bool isLoseClient
    {
      get;
      set;
    }

    /// <summary>
    /// An int64 passed through unchanged; this code does not fix its unit, and 0 is not sent.
    /// </summary>
    public long lastLogoutTime
    {
      get;
      set;
    }

    public bool isPlayerDestroyed
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (playerID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }

      if (isLoseClient != default(bool))
      {
        writer.WriteTag(16);
        writer.WriteBool(isLoseClient);
      }

      if (lastLogoutTime != default(long))
      {
        writer.WriteTag(24);
        writer.WriteInt64(lastLogoutTime);
      }

      if (isPlayerDestroyed != default(bool))
      {
        writer.WriteTag(32);
        writer.WriteBool(isPlayerDestroyed);
      }

    }

    /// <summary>
    /// Defaults come first, so a message that carries only playerID decodes with both flags false
    /// and lastLogoutTime 0.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      playerID = default(long);
      isLoseClient = default(bool);
      lastLogoutTime = default(long);
      isPlayerDestroyed = default(bool);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            {
              playerID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              isLoseClient = reader.ReadBool();
              break;
            }
          case 24:
            {
              lastLogoutTime = reader.ReadInt64();
              break;
            }
          case 32:
            {
              isPlayerDestroyed = reader.ReadBool();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    public void Reset()
    {
      playerID = default(long);
      isLoseClient = default(bool);
      lastLogoutTime = default(long);
      isPlayerDestroyed = default(bool);
    }
  }

  /// <summary>
  /// Carries only playerID as field 1 (tag 8).
  /// </summary>
  public sealed class UnionPlayerOnlineNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long playerID
    {
      get;
      set;
    }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (playerID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }

    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      playerID = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        if (num == 8)
        {
          playerID = reader.ReadInt64();
        }
        else
        {
          reader.SkipLastField();
        }
      }
    }

    public void Reset()
    {
      playerID = default(long);
    }
  }

  //玩家在线时向联盟服发包(连接成功后第一个包)
  [GARBEZO.Google.Protobuf.ResponseType("UnionPlayerOnlineRegisterAck")]
  public sealed class UnionPlayerOnlineRegisterReq : GARBEZO.Google.Protobuf.IRequest
  {
    /// <summary>
    /// Twelve fields numbered 1 to 12 in declaration order, so each tag is the field number times 8
    /// plus the wire type. Every field is a varint (tags 8 to 96 in steps of 8) except playerName,
    /// field 8, which uses tag 66 = 8 × 8 + 2.
    /// </summary>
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

    public int serverID
    {
      get;
      set;
    }

    public long cityID
    {
      get;
      set;
    }

    public long power
    {
      get;
      set;
    }

    public bool isOnline
    {
      get;
      set;
    }

    public long pvpKilledNums
    {
      get;
      set;
    }

    public string playerName
    {
      get;
      set;
    } = "";

    public bool showBuyPlayerName
    {
      get;
      set;
    }

    public int crossServerID
    {
      get;
      set;
    }

    public long crossSceneID
    {
      get;
      set;
    }

    public long totalPayMoney
    {
      get;
      set;
    }

    /// <summary>
    /// Every field is optional on the wire: zero, false and empty values are dropped, so a message
    /// with all defaults encodes to nothing.
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (unionID != default(long))
      {
        writer.WriteTag(8);
        writer.WriteInt64(unionID);
      }

      if (playerID != default(long))
      {
        writer.WriteTag(16);
        writer.WriteInt64(playerID);
      }

      if (serverID != default(int))
      {
        writer.WriteTag(24);
        writer.WriteInt32(serverID);
      }

      if (cityID != default(long))
      {
        writer.WriteTag(32);
        writer.WriteInt64(cityID);
      }

      if (power != default(long))
      {
        writer.WriteTag(40);
        writer.WriteInt64(power);
      }

      if (isOnline != default(bool))
      {
        writer.WriteTag(48);
        writer.WriteBool(isOnline);
      }

      if (pvpKilledNums != default(long))
      {
        writer.WriteTag(56);
        writer.WriteInt64(pvpKilledNums);
      }

      if (!string.IsNullOrEmpty(playerName))
      {
        writer.WriteTag(66);
        writer.WriteString(playerName);
      }

      if (showBuyPlayerName != default(bool))
      {
        writer.WriteTag(72);
        writer.WriteBool(showBuyPlayerName);
      }

      if (crossServerID != default(int))
      {
        writer.WriteTag(80);
        writer.WriteInt32(crossServerID);
      }

      if (crossSceneID != default(long))
      {
        writer.WriteTag(88);
        writer.WriteInt64(crossSceneID);
      }

      if (totalPayMoney != default(long))
      {
        writer.WriteTag(96);
        writer.WriteInt64(totalPayMoney);
      }

    }

    /// <summary>
    /// Twelve resets come before the loop. A new field needs a line here, a case below, a block in
    /// Encode and a line in Reset; otherwise it keeps stale data or is skipped.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      unionID = default(long);
      playerID = default(long);
      serverID = default(int);
      cityID = default(long);
      power = default(long);
      isOnline = default(bool);
      pvpKilledNums = default(long);
      playerName = "";
      showBuyPlayerName = default(bool);
      crossServerID = default(int);
      crossSceneID = default(long);
      totalPayMoney = default(long);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            {
              unionID = reader.ReadInt64();
              break;
            }
          case 16:
            {
              playerID = reader.ReadInt64();
              break;
            }
          case 24:
            {
              serverID = reader.ReadInt32();
              break;
            }
          case 32:
            {
              cityID = reader.ReadInt64();
              break;
            }
          case 40:
            {
              power = reader.ReadInt64();
              break;
            }
          case 48:
            {
              isOnline = reader.ReadBool();
              break;
            }
          case 56:
            {
              pvpKilledNums = reader.ReadInt64();
              break;
            }
          case 66:
            {
              playerName = reader.ReadString();
              break;
            }
          case 72:
            {
              showBuyPlayerName = reader.ReadBool();
              break;
            }
          case 80:
            {
              crossServerID = reader.ReadInt32();
              break;
            }
          case 88:
            {
              crossSceneID = reader.ReadInt64();
              break;
            }
          case 96:
            {
              totalPayMoney = reader.ReadInt64();
              break;
            }
          default:
            {
              reader.SkipLastField();
              break;
            }
        }
      }
    }

    /// <summary>
    /// Same defaults as the start of Decode, keeping a reused instance from leaking values into the
    /// next message.
    /// </summary>
    public void Reset()
    {
      unionID = default(long);
      playerID = default(long);
      serverID = default(int);
      cityID = default(long);
      power = default(long);
      isOnline = default(bool);
      pvpKilledNums = default(long);
      playerName = "";
      showBuyPlayerName = default(bool);
      crossServerID = default(int);
      crossSceneID = default(long);
      totalPayMoney = default(long);
    }
  }
}
