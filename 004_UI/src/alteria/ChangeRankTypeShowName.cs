/*
 * Carries a ranking type and a show-name flag as a request and its matching acknowledgement,
 * serialized in the protobuf wire format. Encode writes only fields that differ from 0 or false.
 * Decode first resets every field, then reads tags until the stream yields 0, so a field left out
 * by the sender comes back as 0 or false. The acknowledgement repeats both request fields and adds
 * an error code.
 */
using alteria;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  /// <summary>
  /// ([0] => [4825])排行设置是否显示名字请求
  ///([0] => [4826])排行设置是否显示名字返回
  /// 用于(设置排行上面的名称是否可见)
  /// </summary>
  [ResponseType("ChangeRankTypeShowNameAck")]
  public sealed class ChangeRankTypeShowNameReq : global::GARBEZO.Google.Protobuf.IRequest
  {
    //排名类型
    public int rankType { get; set; }

    //是否显示名字
    public bool isShow { get; set; }

    //https://developers.google.com/protocol-buffers/docs/encoding
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.rankType != (int)0)
      {
        // Tag 8 is field 1 with varint wire type (1 << 3 | 0); a rankType of 0 is never written
        // and decodes back as 0.
        writer.WriteTag((int)8);
        writer.WriteInt32(this.rankType);
      }
      if (this.isShow != false)
      {
        // Tag 16 is field 2 as a varint; false is omitted, so the receiver reads false whether or
        // not it was sent.
        writer.WriteTag((int)16);
        writer.WriteBool(this.isShow);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.rankType = (int)0;
      this.isShow = false;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.rankType = reader.ReadInt32();
            break;
          case 16:
            this.isShow = reader.ReadBool();
            break;
          default:
            // Unknown tags are skipped rather than rejected, so extra fields from the other side
            // do not break decoding.
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.rankType = (int)0;
      this.isShow = false;
    }
  }

  public sealed class ChangeRankTypeShowNameAck : global::GARBEZO.Google.Protobuf.IResponse
  {
    //错误码
    public int errCode { get; set; }

    //排名类型
    public int rankType { get; set; }

    //是否显示名字
    public bool isShow { get; set; }

    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != (int)0)
      {
        // Tag 8032 is field 1004 as a varint (1004 << 3 = 8032), which keeps the error code away
        // from the low field numbers.
        writer.WriteTag((int)8032);
        writer.WriteInt32(this.errCode);
      }
      if (this.rankType != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.rankType);
      }
      if (this.isShow != false)
      {
        writer.WriteTag((int)16);
        writer.WriteBool(this.isShow);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = (int)0;
      this.rankType = (int)0;
      this.isShow = false;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.rankType = reader.ReadInt32();
            break;
          case 16:
            this.isShow = reader.ReadBool();
            break;
          default:
            // The error code is matched here instead of under its own case label, with the same
            // effect as a case 8032.
            if (num == 8032U)
              this.errCode = reader.ReadInt32();
            else
              reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = (int)0;
      this.rankType = (int)0;
      this.isShow = false;
    }
  }
}
