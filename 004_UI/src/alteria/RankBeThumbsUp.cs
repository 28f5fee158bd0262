/*
 * Defines the messages for likes on a ranking. There is a request carrying a ranking type and a
 * like count, and an acknowledgement that carries only an error code. Two server notifications
 * follow: one updates a like count for a ranking type and the other removes like information for a
 * ranking type. All four share one protobuf pattern: Encode writes non-zero fields under fixed
 * tags, and Decode resets the fields, reads tags until 0 and skips unknown ones. Reset restores
 * the same defaults Decode starts from, so an instance can be reused between messages.
 */
using alteria;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  /// <summary>
  /// ([0] => [4829])排行总赞数请求
  ///([0] => [4830])排行总赞数返回
  /// 用于(玩家对排行上玩家进行总赞)
  /// </summary>
  [ResponseType("RankBeThumbsUpAck")]
  public sealed class RankBeThumbsUpReq : global::GARBEZO.Google.Protobuf.IRequest
  {
    //排名类型
    public int rankType { get; set; }

    //点赞数量
    public int count { get; set; }

    //https://developers.google.com/protocol-buffers/docs/encoding
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.rankType != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.rankType);
      }
      // A count of 0 is not written, so a request for zero likes arrives with no count field and
      // still decodes as 0.
      if (this.count != (int)0)
      {
        writer.WriteTag((int)16);
        writer.WriteInt32(this.count);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Clearing first matters when one instance is decoded more than once: a field missing from
      // the new message must not keep the previous value.
      this.rankType = (int)0;
      this.count = (int)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.rankType = reader.ReadInt32();
            break;
          case 16:
            this.count = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.rankType = (int)0;
      this.count = (int)0;
    }
  }

  public sealed class RankBeThumbsUpAck : global::GARBEZO.Google.Protobuf.IResponse
  {
    //错误码
    public int errCode { get; set; }

    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // An errCode of 0 is not sent, so an acknowledgement with no error encodes to zero bytes and
      // decodes to errCode 0.
      if (this.errCode != (int)0)
      {
        writer.WriteTag((int)8032);
        writer.WriteInt32(this.errCode);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = (int)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          // Here the error code has its own case label; tag 8032 is field 1004 with varint wire
          // type.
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
      this.errCode = (int)0;
    }
  }
  /// <summary>
  /// ([0] => [4812])更新被点赞数
  /// 用于(某玩家被点赞的数量更新)
  /// </summary>
  public sealed class UpdateBeThumbsUpNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    //排名类型
    public int rankType { get; set; }

    //点赞数量
    public int count { get; set; }

    //https://developers.google.com/protocol-buffers/docs/encoding
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // The field numbers and types match RankBeThumbsUpReq (rankType as field 1, count as field
      // 2), so both messages produce the same bytes for the same values.
      if (this.rankType != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.rankType);
      }
      if (this.count != (int)0)
      {
        writer.WriteTag((int)16);
        writer.WriteInt32(this.count);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.rankType = (int)0;
      this.count = (int)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.rankType = reader.ReadInt32();
            break;
          case 16:
            this.count = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.rankType = (int)0;
      this.count = (int)0;
    }
  }
  /// <summary>
  /// ([0] => [4813])移除点赞信息
  /// 用于(服务器移除点赞)
  /// </summary>
  public sealed class RemoveBeThumbsUpNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    //排名类型
    public int rankType { get; set; }

    //https://developers.google.com/protocol-buffers/docs/encoding
    //编码 
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.rankType != (int)0)
      {
        writer.WriteTag((int)8);
        writer.WriteInt32(this.rankType);
      }
    }

    /// <summary>
    /// With only one known field, every other tag is skipped, including tag 16, which carries count
    /// in the update notification.
    /// </summary>
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.rankType = (int)0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            this.rankType = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    public void Reset()
    {
      this.rankType = (int)0;
    }
  }
}
