namespace alteria
{
  /// <summary>
  /// 勇者之路任务数据
  /// </summary>
  public sealed class BmTaskData : GARBEZO.Google.Protobuf.IMessage
  {

    //int taskCfgID
    /// <summary>
    /// 任务配置ID
    /// </summary>
    public int taskCfgID { get; set; }

    //long progress
    /// <summary>
    /// 任务进度
    /// </summary>
    public long progress { get; set; }

    //enum state
    /// <summary>
    /// 任务状态
    /// </summary>
    public BmTaskState state { get; set; }


    /// <summary>
    /// 将当前对象按 pb 序列化的方法写入目标二进制缓冲流中
    /// </summary>
    /// <param name="writer">目标二进制缓冲流</param>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // int taskCfgID
      if (this.taskCfgID != 0)
      {
        writer.WriteTag(8);
        writer.WriteInt32(this.taskCfgID);
      }
      // long progress
      if (this.progress != 0)
      {
        // Tag 16 is field 2 as a varint: (2 << 3) = 16.
        writer.WriteTag(16);
        writer.WriteInt64(this.progress);
      }
      // enum state
      if (this.state != BmTaskState.CanClaim)
      {
        // Tag 24 is field 3 as a varint. CanClaim is the default and is not written, so Decode and
        // Reset must also fall back to CanClaim, not to a zero value.
        writer.WriteTag(24);
        writer.WriteEnum((int)this.state);
      }
    }

    /// <summary>
    /// 从目标二进制缓冲流中按 pb 序列化的方法读取数据到当前对象
    /// </summary>
    /// <param name="reader">目标二进制缓冲流</param>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.taskCfgID = 0;
      this.progress = 0L;
      // Must match the value Encode leaves out. Otherwise a CanClaim task would decode into some
      // other state.
      this.state = BmTaskState.CanClaim;
      uint tag;
      while ((tag = reader.ReadTag()) != 0)
      {
        switch (tag)
        {
          case 8:
            // int taskCfgID
            this.taskCfgID = reader.ReadInt32();
            break;
          case 16:
            // long progress
            this.progress = reader.ReadInt64();
            break;
          case 24:
            // enum state
            this.state = (BmTaskState)reader.ReadEnum();
            break;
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
      // int taskCfgID
      this.taskCfgID = 0;
      // long progress
      this.progress = 0L;
      // enum state
      this.state = BmTaskState.CanClaim;
    }
  }
}
