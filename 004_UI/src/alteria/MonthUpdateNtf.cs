namespace alteria
{
  /// <summary>
  /// 每月08点推送(给在线玩家) 
  /// </summary>
  public sealed class MonthUpdateNtf : GARBEZO.Google.Protobuf.IMessage
  {

    //long updateTs
    /// <summary>
    /// 更新时间戳
    /// </summary>
    public long updateTs { get; set; }


    /// <summary>
    /// 将当前对象按 pb 序列化的方法写入目标二进制缓冲流中
    /// </summary>
    /// <param name="writer">目标二进制缓冲流</param>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // long updateTs
      if (this.updateTs != 0)
      {
        // Tag 8 is field 1 as a varint. A zero value is never written, which matches the default
        // that Decode restores.
        writer.WriteTag(8);
        writer.WriteInt64(this.updateTs);
      }
    }

    /// <summary>
    /// 从目标二进制缓冲流中按 pb 序列化的方法读取数据到当前对象
    /// </summary>
    /// <param name="reader">目标二进制缓冲流</param>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Reset first, because an absent field means zero and the loop only sets fields that appear.
      this.updateTs = 0L;
      uint tag;
      while ((tag = reader.ReadTag()) != 0)
      {
        switch (tag)
        {
          case 8:
            // long updateTs
            this.updateTs = reader.ReadInt64();
            break;
          // Skipping unknown tags keeps decoding going when the sender's schema has more fields.
          default:
            // unknown
            reader.SkipLastField();
            break;
        }
      }
    }

    /// <summary>
    /// 重置当前数据对象中各成员的取值为默认值
    /// </summary>
    public void Reset()
    {
      // long updateTs
      this.updateTs = 0L;
    }
  }
}
