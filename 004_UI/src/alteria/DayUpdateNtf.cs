namespace alteria
{
  /// <summary>
  /// 每日次日0点推送(给在线玩家)
  /// </summary>
  public sealed class DayUpdateNtf : GARBEZO.Google.Protobuf.IMessage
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
        // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8. A zero timestamp is not
        // written, so the receiver cannot tell zero from absent.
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
      // Clear first so a reused instance keeps no stale value when the stream omits the field.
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
          // Unknown tags are skipped, so a newer sender with extra fields still decodes here.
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
