namespace alteria
{
  /// <summary>
  /// 夸服信息
  /// </summary>
  public sealed class PlayerCacheCrossSceneInfo : GARBEZO.Google.Protobuf.IMessage
  {

    //long crossActivityID
    /// <summary>
    /// 跨服活动对应的活动ID
    /// </summary>
    public long crossActivityID { get; set; }

    //int crossServerID
    /// <summary>
    /// 跨服活动对应的服务器ID
    /// </summary>
    public int crossServerID { get; set; }

    //long crossSceneID
    /// <summary>
    /// 跨服活动对应的场景ID
    /// </summary>
    public long crossSceneID { get; set; }

    //long crossEndTime
    /// <summary>
    /// 跨服活动对应的结束时间
    /// </summary>
    public long crossEndTime { get; set; }


    /// <summary>
    /// 将当前对象按 pb 序列化的方法写入目标二进制缓冲流中
    /// </summary>
    /// <param name="writer">目标二进制缓冲流</param>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // long crossActivityID
      if (this.crossActivityID != 0)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.crossActivityID);
      }
      // int crossServerID
      if (this.crossServerID != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.crossServerID);
      }
      // long crossSceneID
      if (this.crossSceneID != 0)
      {
        writer.WriteTag(24);
        writer.WriteInt64(this.crossSceneID);
      }
      // long crossEndTime
      if (this.crossEndTime != 0)
      {
        // Tag 32 is field 4 as a varint: (4 << 3) = 32. Fields are written in field-number order,
        // but Decode accepts them in any order.
        writer.WriteTag(32);
        writer.WriteInt64(this.crossEndTime);
      }
    }

    /// <summary>
    /// 从目标二进制缓冲流中按 pb 序列化的方法读取数据到当前对象
    /// </summary>
    /// <param name="reader">目标二进制缓冲流</param>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Defaults are restored first so fields left out by Encode, because they were zero, come
      // back as zero.
      this.crossActivityID = 0L;
      this.crossServerID = 0;
      this.crossSceneID = 0L;
      this.crossEndTime = 0L;
      uint tag;
      while ((tag = reader.ReadTag()) != 0)
      {
        switch (tag)
        {
          // Tag 8 is crossActivityID, field 1. The field numbers here must stay in step with the
          // sender, because tags alone identify the fields.
          case 8:
            // long crossActivityID
            this.crossActivityID = reader.ReadInt64();
            break;
          case 16:
            // int crossServerID
            this.crossServerID = reader.ReadInt32();
            break;
          case 24:
            // long crossSceneID
            this.crossSceneID = reader.ReadInt64();
            break;
          case 32:
            // long crossEndTime
            this.crossEndTime = reader.ReadInt64();
            break;
          // Unrecognised tags are skipped, so the nested message can gain fields without breaking
          // this reader.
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
      // long crossActivityID
      this.crossActivityID = 0L;
      // int crossServerID
      this.crossServerID = 0;
      // long crossSceneID
      this.crossSceneID = 0L;
      // long crossEndTime
      this.crossEndTime = 0L;
    }
  }
}
