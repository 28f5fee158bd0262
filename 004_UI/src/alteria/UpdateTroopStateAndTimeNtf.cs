/*
 * Notification of a troop's current state, when that state ends, how long it lasts and the
 * coordinate it is held at. Encode writes the ID, state, end time and duration as varint fields 1
 * to 4 and the position as nested field 5, each only when it differs from its default. Decode
 * restores those defaults first and then reads tags in any order. Reset sets the same defaults.
 */
namespace alteria
{
    //-------------------------------
    //TroopState
    //通知当前部队状态状态
    //--------------------------------
    public sealed class UpdateTroopStateAndTimeNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long troopID { get; set; } //唯一ID
        /// <summary>
        /// Standby is this field's default: Encode omits it, and Decode and Reset restore it, so an
        /// absent field reads as Standby.
        /// </summary>
        public TroopState troopState { get; set; } = TroopState.Standby; //部队运动状态  正常是待机
        public long stateEndTime { get; set; } //当前状态结束的事件
        public long stateDuration { get; set; } //当前状态的持续时间
        public Coord statePos { get; set; } //停滞在的坐标点(战斗或待机的坐标点)
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (troopID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(troopID);
            }
            if (troopState != TroopState.Standby)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int) troopState);
            }
            if (stateEndTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(stateEndTime);
            }
            if (stateDuration != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(stateDuration);
            }
            if (statePos != null)
            {
                // Tag 42 is field 5 with wire type 2, the nested-message form that Coord's own
                // Encode fills.
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (statePos != null)
                {
                    statePos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            troopID = 0L;
            troopState = TroopState.Standby;
            stateEndTime = 0L;
            stateDuration = 0L;
            statePos = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        troopID = reader.ReadInt64();
                        break;
                    case 16:
                        // The enum travels as its int value and is cast back here, so a number
                        // with no named TroopState member is kept as-is.
                        troopState = (TroopState) reader.ReadEnum();
                        break;
                    case 24:
                        stateEndTime = reader.ReadInt64();
                        break;
                    case 32:
                        stateDuration = reader.ReadInt64();
                        break;
                    case 42:
                        // Created before ReadMessageStart, so a false result leaves an empty Coord
                        // rather than null.
                        statePos = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            statePos.Decode(reader);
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
            troopID = default(long);
            troopState = TroopState.Standby;
            stateEndTime = default(long);
            stateDuration = default(long);
            statePos = null;
        }
    }
}
