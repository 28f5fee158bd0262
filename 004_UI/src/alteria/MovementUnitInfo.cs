/*
 * Describes a unit's movement as a protobuf-style message: the route as Coord points, plus
 * distance, time, speed, expected time, a speed-up flag, a target position and a followed unit id.
 * Path exposes the route as Unity Vector3 values through a lazily built cache, mPath, kept beside
 * points. The Path setter writes both lists together, while Reset and Decode drop the cache so
 * that the next read rebuilds it from points. Encode and Decode work on points only, so mPath
 * never appears in the wire data.
 */
using System.Collections.Generic;
using UnityEngine;
using BsonIgnore = MongoDB.Bson.Serialization.Attributes.BsonIgnoreAttribute;

namespace alteria {
    public sealed class MovementUnitInfo : GARBEZO.Google.Protobuf.IMessage {
        /// <summary>
        /// Holds the Pos3 value of each point; BsonIgnore keeps this copy out of BSON storage.
        /// </summary>
        [BsonIgnore]
        private List<Vector3> mPath;
        
        [BsonIgnore]
        public System.Collections.Generic.List<UnityEngine.Vector3> Path
        {
            // The cache is built once from points; later changes to points, other than by Reset
            // or Decode, are not shown in Path while mPath stays set.
            get
            {
                if (mPath == null)
                {
                    mPath = new List<Vector3>();
                    if (points.Count > 0)
                    {
                        for (int i = 0; i < points.Count; i++)
                        {
                            mPath.Add(points[i].Pos3);
                        }
                    }
                }

                return mPath;
            }

            // Setting clears both lists first, and a null value leaves both empty. Otherwise each
            // vector goes into mPath and into a new Coord through its Pos3 setter, so three
            // vectors give three points in the same order.
            set
            {
                if (mPath == null)
                {
                    mPath = new List<Vector3>();
                }
                mPath.Clear();
                points.Clear();

                if (value == null)
                {
                    return;
                }
                
                for (int i = 0; i < value.Count; i++)
                {
                    mPath.Add(value[i]);
                    points.Add(new Coord()
                    {
                        Pos3 = value[i],
                    });
                }
            }
        }

        public float moveDistance { get; set; }
        public long moveTime { get; set; }
        public float moveSpeed { get; set; }
        public long expectedTime { get; set; }
        public bool isSpeedUp { get; set; }
        public Coord targetPos { get; set; }
        public long followedUnitId { get; set; }

        /// <summary>
        /// The private setter keeps this one list object, which is only cleared and refilled by
        /// Reset, Decode and the Path setter.
        /// </summary>
        public List<Coord> points { get; private set; } = new List<Coord>();

        /// <summary>
        /// Tag 10 is field 1 as a nested message, repeated once per point. 21 and 37 are fields 2
        /// and 4 with wire type 5, the 32-bit fixed form used for floats. 24 and 40 are fields 3
        /// and 5 as varints, 48 is field 6, 58 is field 7 nested, and 64 is field 8.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (var point in points)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                // A null point is written as an empty nested block, which Decode reads back as a
                // default Coord.
                if (point != null)
                {
                    point.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Floats are skipped when they compare equal to zero, so both 0 and -0 are omitted,
            // while NaN compares unequal and is written.
            if (moveDistance != 0f)
            {
                writer.WriteTag(21u);
                writer.WriteFloat(moveDistance);
            }
            if (moveTime != 0L)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(moveTime);
            }
            if (moveSpeed != 0f)
            {
                writer.WriteTag(37u);
                writer.WriteFloat(moveSpeed);
            }
            if (expectedTime != 0L)
            {
                writer.WriteTag(40u);
                writer.WriteInt64(expectedTime);
            }
            if (isSpeedUp)
            {
                writer.WriteTag(48u);
                writer.WriteBool(isSpeedUp);
            }
            if (targetPos != null)
            {
                writer.WriteTag(58u);
                writer.WriteMessageStart();
                targetPos.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (followedUnitId != 0L)
            {
                writer.WriteTag(64u);
                writer.WriteInt64(followedUnitId);
            }
        }

        /// <summary>
        /// Decode refills points and clears mPath through Reset, so Path is rebuilt on the next
        /// read.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 10:
                    {
                        // A point is appended for every tag-10 block, even when ReadMessageStart
                        // returns false, keeping the count equal to the number of blocks.
                        var point = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            point.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        points.Add(point);
                        break;
                    }
                    case 21:
                        moveDistance = reader.ReadFloat();
                        break;
                    case 24:
                        moveTime = reader.ReadInt64();
                        break;
                    case 37:
                        moveSpeed = reader.ReadFloat();
                        break;
                    case 40:
                        expectedTime = reader.ReadInt64();
                        break;
                    case 48:
                        isSpeedUp = reader.ReadBool();
                        break;
                    case 58:
                        targetPos = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            targetPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 64:
                        followedUnitId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Dropping the cache here is what makes Path follow the points that Decode reads next.
            mPath = null;
            points.Clear();
            moveDistance = 0f;
            moveTime = 0L;
            moveSpeed = 0f;
            expectedTime = 0L;
            isSpeedUp = false;
            targetPos = null;
            followedUnitId = 0L;
        }
    }
}
