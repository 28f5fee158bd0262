namespace alteria
{
  /// <summary>
  /// 勇者之路道具信息
  /// </summary>
  public sealed class BmItemInfo : GARBEZO.Google.Protobuf.IMessage
  {

    //int bmItemType
    /// <summary>
    /// 道具类型(BmItemType)
    /// </summary>
    public int bmItemType { get; set; }

    //int id
    /// <summary>
    /// 带进入配置ID或者兑换类型
    /// </summary>
    public int id { get; set; }

    //int price
    /// <summary>
    /// 兑换价格
    /// </summary>
    public int price { get; set; }


    /// <summary>
    /// 将当前对象按 pb 序列化的方法写入目标二进制缓冲流中
    /// </summary>
    /// <param name="writer">目标二进制缓冲流</param>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // int bmItemType
      if (this.bmItemType != 0)
      {
        // Tags 8, 16 and 24 are fields 1 to 3, all varints. Zero values are left out and decode
        // back to zero.
        writer.WriteTag(8);
        writer.WriteInt32(this.bmItemType);
      }
      // int id
      if (this.id != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.id);
      }
      // int price
      if (this.price != 0)
      {
        writer.WriteTag(24);
        writer.WriteInt32(this.price);
      }
    }

    /// <summary>
    /// 从目标二进制缓冲流中按 pb 序列化的方法读取数据到当前对象
    /// </summary>
    /// <param name="reader">目标二进制缓冲流</param>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Each field is set back to zero before reading, because any field missing from the stream
      // means zero.
      this.bmItemType = 0;
      this.id = 0;
      this.price = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0)
      {
        switch (tag)
        {
          case 8:
            // int bmItemType
            this.bmItemType = reader.ReadInt32();
            break;
          case 16:
            // int id
            this.id = reader.ReadInt32();
            break;
          case 24:
            // int price
            this.price = reader.ReadInt32();
            break;
          // Unknown fields are skipped, not rejected, so tolerance goes both ways between schema
          // versions.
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
      // int bmItemType
      this.bmItemType = 0;
      // int id
      this.id = 0;
      // int price
      this.price = 0;
    }
  }
}
