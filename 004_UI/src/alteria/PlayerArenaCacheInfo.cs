namespace alteria
{

  /// <summary>
  /// Arena cache record. arenaFightInfo is nested and stays null unless it is present on the wire.
  /// </summary>
  public sealed class PlayerArenaCacheInfo : GARBEZO.Google.Protobuf.IMessage
  {

    //long arenaCombatPower
    /// <summary>
    /// 竞技场战力
    /// </summary>
    public long arenaCombatPower { get; set; }

    //ReplayFightInfo arenaFightInfo
    /// <summary>
    /// 竞技场战斗信息
    /// </summary>
    public ReplayFightInfo arenaFightInfo { get; set; }

    //long score
    /// <summary>
    /// 当前的能量（积分）
    /// </summary>
    public long score { get; set; }

    //int seasonNum
    public int seasonNum { get; set; }


    /// <summary>
    /// 将当前对象按 pb 序列化的方法写入目标二进制缓冲流中
    /// </summary>
    /// <param name="writer">目标二进制缓冲流</param>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // long arenaCombatPower
      if (this.arenaCombatPower != 0)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.arenaCombatPower);
      }
      // ReplayFightInfo arenaFightInfo
      if (this.arenaFightInfo != null)
      {
        // Tag 18 is field 2 as length-delimited. It is written only when not null, so null and an
        // empty replay can be told apart.
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (this.arenaFightInfo != null)
        {
          this.arenaFightInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      // long score
      if (this.score != 0)
      {
        writer.WriteTag(24);
        writer.WriteInt64(this.score);
      }
      // int seasonNum
      if (this.seasonNum != 0)
      {
        writer.WriteTag(32);
        writer.WriteInt32(this.seasonNum);
      }
    }

    /// <summary>
    /// 从目标二进制缓冲流中按 pb 序列化的方法读取数据到当前对象
    /// </summary>
    /// <param name="reader">目标二进制缓冲流</param>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Resetting first keeps a reused instance from carrying over an old replay or score.
      this.arenaCombatPower = 0L;
      this.arenaFightInfo = null;
      this.score = 0L;
      this.seasonNum = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0)
      {
        switch (tag)
        {
          case 8:
            // long arenaCombatPower
            this.arenaCombatPower = reader.ReadInt64();
            break;
          case 18:
            // ReplayFightInfo arenaFightInfo
            this.arenaFightInfo = new ReplayFightInfo();
            if (reader.ReadMessageStart())
            {
              this.arenaFightInfo.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            break;
          case 24:
            // long score
            this.score = reader.ReadInt64();
            break;
          case 32:
            // int seasonNum
            this.seasonNum = reader.ReadInt32();
            break;
          // Unknown tags are skipped so the reader stays compatible with senders that have more
          // fields.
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
      // long arenaCombatPower
      this.arenaCombatPower = 0L;
      // ReplayFightInfo arenaFightInfo
      this.arenaFightInfo = null;
      // long score
      this.score = 0L;
      // int seasonNum
      this.seasonNum = 0;
    }
  }
}
