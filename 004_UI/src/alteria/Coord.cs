/*
 * Stores a 3D position as three integers counting thousandths of a unit and sends them as protobuf
 * varints. Pos3 converts between this fixed-point form and a Unity Vector3. Encode, Decode and
 * Reset work only on the integer fields.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO;
namespace alteria
{
    public sealed class Coord : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Excluded from BSON and JSON, so only x, y and z are stored. It has no backing field of
        /// its own.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public Vector3 Pos3
        {
            get
            {
                // Dividing by 1000 turns the stored integers back into units, so x = 1500 reads as
                // 1.5.
                float scale = 1000f;
                return new Vector3(x/scale, y/scale, z/scale);
            }
            set
            {

                float scale = 1000f;
                // The cast truncates toward zero, so precision below 0.001 is lost: 1.2347 becomes
                // 1234 and reads back as 1.234, and -0.0009 becomes 0. The result fits only while
                // the scaled value stays within the Int32 range, about ±2,147,483 units.
                x = (int)(value.x * scale);
                y = (int)(value.y * scale);
                z = (int)(value.z * scale);
            }
        }

        public System.Int32 x { get; set; }
        public System.Int32 y { get; set; }
        public System.Int32 z { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (x != default)
            {
                // Negative coordinates are written as ten-byte varints, as protobuf does for
                // int32. Zero components cost nothing.
                writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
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
