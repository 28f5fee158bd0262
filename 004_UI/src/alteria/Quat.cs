/*
 * Holds a rotation quaternion as four floats and converts it to and from the protobuf wire format.
 * Rot converts to and from a Unity Quaternion. Encode writes each non-zero component as a fixed
 * 32-bit float, Decode zeroes all four before reading, and Reset zeroes them without reading.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using MongoDB.Bson.Serialization.Attributes;
namespace alteria
{
    public sealed class Quat : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Copies the four components directly, with no normalization. A new or reset instance
        /// therefore yields (0,0,0,0), not the identity rotation (0,0,0,1).
        /// </summary>
        [BsonIgnore]
        public Quaternion Rot
        {
            get
            {
                return new Quaternion(x, y, z,w);
            }
            set
            {
                x = value.x;
                y = value.y;
                z = value.z;
                w = value.w;
            }
        }

        public System.Single x { get; set; }
        public System.Single y { get; set; }
        public System.Single z { get; set; }
        public System.Single w { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (x != default)
            {
                // Fixed32 is wire type 5, so field 1 has tag 1<<3|5 = 13 and w at field 4 has 37,
                // the values Decode switches on. A component equal to 0 or -0 is omitted and
                // decodes as 0.
                writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Fixed32);
                writer.WriteFloat(x);
            }
            if (y != default)
            {
                writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Fixed32);
                writer.WriteFloat(y);
            }
            if (z != default)
            {
                writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Fixed32);
                writer.WriteFloat(z);
            }
            if (w != default)
            {
                writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.Fixed32);
                writer.WriteFloat(w);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Zeroing first lets an omitted component read back as 0 instead of a value left from
            // an earlier decode.
            x = default;
            y = default;
            z = default;
            w = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 13:
                        x = reader.ReadFloat();
                        break;
                    case 21:
                        y = reader.ReadFloat();
                        break;
                    case 29:
                        z = reader.ReadFloat();
                        break;
                    case 37:
                        w = reader.ReadFloat();
                        break;

                    default:
                        // Unknown tags are skipped as whole fields, so extra fields in the input
                        // don't stop decoding.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.x = 0f;
            this.y = 0f;
            this.z = 0f;
            this.w = 0f;
        }
    }
}
