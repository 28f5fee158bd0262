/*
 * Defines three troop notifications: one pairs a nested TargetInfoData with a TroopState, one
 * wraps a TroopPlayerInfo, and one carries a lone TroopState. Each writes only non-default fields
 * as tag and value pairs, resets every field before decoding, and skips tags it does not
 * recognise.
 */
namespace alteria
{
    /// <summary>
    /// 更新坐标信息
    /// </summary>
    public sealed class UpdateTroopUnitInfosNtf : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// targetInfo is field 1 (tag 10), a nested message. When it is null nothing is written for
        /// it, and it decodes as null if absent.
        /// </summary>
        public TargetInfoData targetInfo { get; set; }
        public TroopState battleState { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.targetInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.targetInfo != null)
                {
                    this.targetInfo.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
            // The enum is sent as its int under tag 16 and omitted whenever that int is 0.
            if ((int)this.battleState != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.battleState);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.targetInfo = null;
           this.battleState = 0;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 10: 
                        // The TargetInfoData is created before ReadMessageStart is checked, so a
                        // false result leaves an empty instance in targetInfo.
                        this.targetInfo = new TargetInfoData(); 
                        if (reader.ReadMessageStart())
                        {
                            this.targetInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16: 
                        this.battleState = (TroopState)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.targetInfo = null;
            // Reset assigns the named member Standby, while Decode assigns the numeric 0. Encode
            // decides omission only from the numeric value.
            this.battleState = TroopState.Standby;
        }
    }

    /// <summary>
    /// 更新玩家基础信息
    /// </summary>
    public sealed class UpdateTroopPlayerInfoNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public TroopPlayerInfo playerInfo { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerInfo != null)
            {
                // playerInfo uses field 2 (tag 18 = (2 << 3) | 2) even though it is the only
                // field. The decoder matches tag 18 alone, so the same data under tag 10 would be
                // skipped.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.playerInfo != null)
                {
                    this.playerInfo.Encode(writer) ;
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.playerInfo = null;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 18: 
                        this.playerInfo = new TroopPlayerInfo(); 
                        if (reader.ReadMessageStart())
                        {
                            this.playerInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.playerInfo = null;
        }
    }

    /// <summary>
    /// 集结部队到达后解散
    /// </summary>
    public sealed class UpdateBodyTroopArrivedDisbandSpecialRallyNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public TroopState troopState { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // troopState is field 1 (tag 8). Its zero-valued member is never written, and an empty
            // message decodes to that member.
            if ((int)this.troopState != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.troopState);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
           this.troopState = 0;
            while (reader.ReadTag() is uint tag and > 0)
            {
                switch (tag)
                {
                    case 8: 
                        this.troopState = (TroopState)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Reset uses Standby, while Decode sets the numeric 0. Encode compares only the int
            // value with 0.
            this.troopState = TroopState.Standby;
        }
    }
}
