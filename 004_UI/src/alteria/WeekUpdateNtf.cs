namespace alteria
{
  /// <summary>
  /// 每周次日0点推送(给在线玩家) 
  /// </summary>
  public sealed class WeekUpdateNtf : GARBEZO.Google.Protobuf.IMessage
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
        // Tag 8 is field 1 as a varint. A zero timestamp is left out of the stream and decodes
        // back to zero.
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
      // Resetting before the loop makes Decode give the same result on a fresh or reused object.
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
          // Tags this type does not know are skipped, so extra fields sent by the other side do no
          // harm.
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
