/*
 * Holds an integer 3D vector as three Int32 varint fields. V3 converts it to and from a Unity
 * Vector3. Encode skips zero components, and Decode zeroes all three before reading, so a zero
 * vector encodes to no bytes.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
    public sealed class Vec3Int : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Unlike Vec3 and Coord, this property has no JsonIgnore, so Newtonsoft serialization may
        /// include V3 alongside x, y and z.
        /// </summary>
        [BsonIgnore]
        public Vector3 V3
        {
            get
            {
                return new Vector3(x, y, z);
            }
            set
            {
                // The cast truncates toward zero with no rounding, so 2.7 becomes 2 and -2.7
                // becomes -2.
                x = (int)value.x;
                y = (int)value.y;
                z = (int)value.z;
            }
        }

        public System.Int32 x { get; set; }
        public System.Int32 y { get; set; }
        public System.Int32 z { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (x != default)
            {
                writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                // Negative components are written as ten-byte varints, as protobuf does for int32.
                writer.WriteInt32(x);
            }
            if (y != default)
            {
                writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(y);
            }
            if (z != default)
            {
                writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(z);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            x = default;
            y = default;
            z = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Tags 8, 16 and 24 are fields 1 to 3 with varint wire type 0. Any other tag
                    // falls to SkipLastField.
                    case 8:
                        x = reader.ReadInt32();
                        break;
                    case 16:
                        y = reader.ReadInt32();
                        break;
                    case 24:
                        z = reader.ReadInt32();
                        break;


                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.x = 0;
            this.y = 0;
            this.z = 0;
        }
    }
}
