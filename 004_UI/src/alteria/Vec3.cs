/*
 * Holds a float 3D vector for the protobuf wire format. V3 converts it to and from a Unity
 * Vector3, and ShowVec3 formats it for display. Encode writes non-zero components as fixed 32-bit
 * floats, and Decode clears all three before reading tags.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using MongoDB.Bson.Serialization.Attributes;
namespace alteria
{
    public sealed class Vec3 : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Excluded from BSON and JSON. It copies values in and out with no scaling, unlike Coord's
        /// thousandths.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public Vector3 V3
        {
            get
            {
                return new Vector3(x, y, z);
            }
            set
            {
                x = value.x;
                y = value.y;
                z = value.z;
            }
        }
        [BsonIgnore]
        [JsonIgnore]
        public string ShowVec3 => $"(X: {Mathf.CeilToInt(x)}, Y: {Mathf.CeilToInt(z)})";

        public System.Single x { get; set; }
        public System.Single y { get; set; }
        public System.Single z { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (x != default)
            {
                // Tags are 13, 21 and 29 for fields 1 to 3 with wire type 5. A component of 0
                // writes nothing.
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
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clearing first lets an omitted component read back as 0 instead of a stale value.
            x = default;
            y = default;
            z = default;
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


                    default:
                        // Unknown tags are skipped as whole fields.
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
        }
    }
}
