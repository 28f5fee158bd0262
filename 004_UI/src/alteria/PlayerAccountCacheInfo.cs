/*
 * Holds one player's account cache record as a protobuf message. Encode writes each non-default
 * field as a tag followed by its value. Decode first resets every field, then reads tags until
 * ReadTag returns 0. Reset restores the same defaults without reading anything. Because Encode
 * omits empty strings, zero numbers, false and a null ClientInfo, Decode relies on its up-front
 * reset to bring those fields back, so an encode–decode round trip keeps every value.
 */
namespace alteria
{

  public sealed class PlayerAccountCacheInfo : GARBEZO.Google.Protobuf.IMessage
  {

    //string email
    public string email { get; set; } = "";

    //string udid
    public string udid { get; set; } = "";

    //int innerChargePlayer
    public int innerChargePlayer { get; set; }

    //int welfareSalaryPlayer
    public int welfareSalaryPlayer { get; set; }

    //long latestLoginTime
    public long latestLoginTime { get; set; }

    //bool isOnline
    public bool isOnline { get; set; }

    //string accountId
    public string accountId { get; set; } = "";

    //ClientInfo clientInfoLastLogin
    public ClientInfo clientInfoLastLogin { get; set; }

    //long createTime
    public long createTime { get; set; }


    /// <summary>
    /// Field order here fixes the byte order on the wire. Each tag is the field number times 8 plus
    /// the wire type, so 26 is field 3 with wire type 2 (length-delimited) and 40 is field 5 with
    /// wire type 0 (varint).
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // string email
      if (!string.IsNullOrEmpty(this.email))
      {
        writer.WriteTag(26);
        writer.WriteString(this.email);
      }
      // string udid
      if (!string.IsNullOrEmpty(this.udid))
      {
        writer.WriteTag(34);
        writer.WriteString(this.udid);
      }
      // int innerChargePlayer
      if (this.innerChargePlayer != 0)
      {
        writer.WriteTag(40);
        writer.WriteInt32(this.innerChargePlayer);
      }
      // int welfareSalaryPlayer
      if (this.welfareSalaryPlayer != 0)
      {
        writer.WriteTag(48);
        writer.WriteInt32(this.welfareSalaryPlayer);
      }
      // long latestLoginTime
      if (this.latestLoginTime != 0)
      {
        writer.WriteTag(56);
        writer.WriteInt64(this.latestLoginTime);
      }
      // bool isOnline
      if (this.isOnline)
      {
        writer.WriteTag(64);
        writer.WriteBool(this.isOnline);
      }
      // string accountId
      if (!string.IsNullOrEmpty(this.accountId))
      {
        writer.WriteTag(74);
        writer.WriteString(this.accountId);
      }
      // ClientInfo clientInfoLastLogin
      if (this.clientInfoLastLogin != null)
      {
        // Tag 82 is field 10 with wire type 2. WriteMessageStart and WriteMessageEnd frame the
        // nested ClientInfo so its own fields sit inside that field rather than mixing with the
        // outer ones.
        writer.WriteTag(82);
        writer.WriteMessageStart();
        if (this.clientInfoLastLogin != null)
        {
          this.clientInfoLastLogin.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      // long createTime
      if (this.createTime != 0)
      {
        writer.WriteTag(88);
        writer.WriteInt64(this.createTime);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Clearing every field first means a reused instance keeps nothing from an earlier message,
      // and fields absent from the input end at their defaults.
      this.email = "";
      this.udid = "";
      this.innerChargePlayer = 0;
      this.welfareSalaryPlayer = 0;
      this.latestLoginTime = 0L;
      this.isOnline = false;
      this.accountId = "";
      this.clientInfoLastLogin = null;
      this.createTime = 0L;
      uint tag;
      while ((tag = reader.ReadTag()) != 0)
      {
        switch (tag)
        {
          // If a tag appears more than once, each later read overwrites the earlier value.
          case 26:
            // string email
            this.email = reader.ReadString();
            break;
          case 34:
            // string udid
            this.udid = reader.ReadString();
            break;
          case 40:
            // int innerChargePlayer
            this.innerChargePlayer = reader.ReadInt32();
            break;
          case 48:
            // int welfareSalaryPlayer
            this.welfareSalaryPlayer = reader.ReadInt32();
            break;
          case 56:
            // long latestLoginTime
            this.latestLoginTime = reader.ReadInt64();
            break;
          case 64:
            // bool isOnline
            this.isOnline = reader.ReadBool();
            break;
          case 74:
            // string accountId
            this.accountId = reader.ReadString();
            break;
          case 82:
            // ClientInfo clientInfoLastLogin
            this.clientInfoLastLogin = new ClientInfo();
            if (reader.ReadMessageStart())
            {
              this.clientInfoLastLogin.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            break;
          case 88:
            // long createTime
            this.createTime = reader.ReadInt64();
            break;
          // Tags with no case here are skipped, so the rest of the message still decodes.
          default:
            // unknown
            reader.SkipLastField();
            break;
        }
      }
    }

    /// <summary>
    /// Sets the same defaults as the start of Decode, and ClientInfo goes to null rather than an
    /// empty object.
    /// </summary>
    public void Reset()
    {
      // string email
      this.email = "";
      // string udid
      this.udid = "";
      // int innerChargePlayer
      this.innerChargePlayer = 0;
      // int welfareSalaryPlayer
      this.welfareSalaryPlayer = 0;
      // long latestLoginTime
      this.latestLoginTime = 0L;
      // bool isOnline
      this.isOnline = false;
      // string accountId
      this.accountId = "";
      // ClientInfo clientInfoLastLogin
      this.clientInfoLastLogin = null;
      // long createTime
      this.createTime = 0L;
    }
  }
}
