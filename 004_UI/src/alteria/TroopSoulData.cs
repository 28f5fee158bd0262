/*
 * Carries a troop's per-scene movement state as a protobuf-style message and derives travel
 * figures from its list of move snapshots. RealArrivedTime, MoveDuration and TotalMoveDistance
 * each walk moveSnapshotDatas and skip null entries. Encode, Decode and Reset follow the same
 * default-omitting pattern as the other messages: Decode and Reset clear the list, zero the
 * scalars and set troopState to Standby.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
    public sealed class TroopSoulData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Finds the first snapshot whose sceneId equals sceneID. It then adds to
        /// curSceneArriveTime, for each later snapshot, its moveDistance divided by curSpeed times
        /// 1000, truncated to long. Example: with curSceneArriveTime 10000, curSpeed 5 and later
        /// distances 20 and 30, the result is 10000 + 4000 + 6000 = 20000. The matching snapshot
        /// itself adds nothing, and with no match curSceneArriveTime comes back unchanged.
        /// </summary>
        public long RealArrivedTime(long curSceneArriveTime, float curSpeed)
        {
            var firstIndex = moveSnapshotDatas.FindIndex(p => p.sceneId == sceneID);
            long totalDuration = curSceneArriveTime;
            if (firstIndex >= 0 && firstIndex < moveSnapshotDatas.Count)
            {
                // A speed of 0 is treated as 1, so the division below yields finite durations.
                if (curSpeed == 0)
                {
                    curSpeed = 1;
                }
                for (int i = firstIndex + 1; i < moveSnapshotDatas.Count; i++)
                {
                    var tmp = moveSnapshotDatas[i];
                    if (tmp != null)
                    {
                        var d = tmp.moveDistance / (curSpeed);
                        totalDuration += (long) (d * 1000f);
                    }
                }
            }
            return totalDuration;
        }

        /// <summary>
        /// Sums each snapshot's moveDuration, skipping nulls; an empty list gives 0. This differs
        /// from the moveDuration property, which is its own field 9 and is not touched here.
        /// </summary>
        public long MoveDuration()
        {
            long totalDuration = 0L;
            foreach (var data in moveSnapshotDatas)
            {
                if (data != null)
                {
                    totalDuration += data.moveDuration;
                }
            }

            return totalDuration;
        }
        
        /// <summary>
        /// Distances are summed as float, and an empty list gives 0.
        /// </summary>
        public float TotalMoveDistance()
        {
            return moveSnapshotDatas.Where(data => data != null).Sum(data => (float)data.moveDistance);
        }

        /// <summary>
        /// Clears only the snapshot list; scene, state, timing and position fields stay as they
        /// are.
        /// </summary>
        public void ResetMoveData()
        {
          moveSnapshotDatas.Clear();  
        }
        
        // 服务器ID
        public int serverID { get; set; }
        // 部队所在场景
        public long sceneID { get; set; }

        // 部队状态结束时间 0为无限，单位毫秒
        public long stateEndTime { get; set; }

        // 部队状态
        public TroopState troopState { get; set; }

        // 无车家环境下，下一个格子动画移动时间
        public List<MoveSnapshotData> moveSnapshotDatas { get; private set; } = new List<MoveSnapshotData>();

        /// <summary>
        /// First snapshot, or null when the list is empty; it is not stored in Bson.
        /// </summary>
        [BsonIgnore]
        public MoveSnapshotData StartSnapshotData
        {
            get { return moveSnapshotDatas.Count > 0 ? moveSnapshotDatas[0] : null; }
        }

        /// <summary>
        /// Last snapshot, or null when the list is empty.
        /// </summary>
        [BsonIgnore]
        public MoveSnapshotData EndSnapshotData
        {
            get { return moveSnapshotDatas.Count > 0 ? moveSnapshotDatas[moveSnapshotDatas.Count - 1] : null; }
        }

        // 驻守/探索时间
        public long stateDuration { get; set; }

        public bool isCrossTroop { get; set; }

        // 驻守/探索时格子坐标
        public Coord statePos { get; set; }

        // 沿途经过格子时间
        public long moveDuration { get; set; }

        /// <summary>
        /// Writes the fields in ascending field-number order, omitting zero scalars, Standby, false
        /// and a null statePos.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (serverID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(serverID);
            }

            if (sceneID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(sceneID);
            }

            if (stateEndTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(stateEndTime);
            }

            if (troopState != TroopState.Standby)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)troopState);
            }

            // Each snapshot gets its own tag 42 block. A null entry still writes an empty block,
            // which Decode turns into a default MoveSnapshotData rather than null.
            foreach (var element in moveSnapshotDatas)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (element != null)
                {
                    element.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            if (stateDuration != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt64(stateDuration);
            }

            if (isCrossTroop != false)
            {
                writer.WriteTag(56);
                writer.WriteBool(isCrossTroop);
            }

            if (statePos != null)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if (statePos != null)
                {
                    statePos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            if (moveDuration != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt64(moveDuration);
            }
        }

        /// <summary>
        /// Clears every field first, then reads tags until ReadTag returns 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            serverID = 0;
            sceneID = 0;
            stateEndTime = 0;
            troopState = TroopState.Standby;
            moveSnapshotDatas.Clear();
            stateDuration = 0;
            isCrossTroop = false;
            statePos = null;
            moveDuration = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            serverID = reader.ReadInt32();

                        }
                        break;

                    case 16:
                        {
                            sceneID = reader.ReadInt64();

                        }
                        break;

                    case 24:
                        {
                            stateEndTime = reader.ReadInt64();

                        }
                        break;

                    case 32:
                        {
                            // The enum is cast without a range check, so unknown numbers are kept
                            // as undefined TroopState values.
                            troopState = (TroopState)reader.ReadEnum();

                        }
                        break;

                    // Created and appended even when the block isn't entered, so each tag 42 adds
                    // exactly one non-null entry in stream order. That order is what
                    // StartSnapshotData and EndSnapshotData see.
                    case 42:
                        {
                            MoveSnapshotData value = null;
                            value = new MoveSnapshotData();
                            if (reader.ReadMessageStart())
                            {
                                value.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            moveSnapshotDatas.Add(value);

                        }
                        break;

                    case 48:
                        {
                            stateDuration = reader.ReadInt64();

                        }
                        break;

                    case 56:
                        {
                            isCrossTroop = reader.ReadBool();

                        }
                        break;

                    // statePos is created on its tag whether or not the nested block is read.
                    case 66:
                        {
                            statePos = new Coord();
                            if (reader.ReadMessageStart())
                            {
                                statePos.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                        }
                        break;

                    case 72:
                        {
                            moveDuration = reader.ReadInt64();

                        }
                        break;

                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same defaults as the start of Decode, and keeps the same list instance.
        /// </summary>
        public void Reset()
        {
            serverID = 0;
            sceneID = 0;
            stateEndTime = 0;
            troopState = TroopState.Standby;
            moveSnapshotDatas.Clear();
            stateDuration = 0;
            isCrossTroop = false;
            statePos = null;
            moveDuration = 0;
        }
    }
}
