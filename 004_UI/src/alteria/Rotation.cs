/*
 * Holds a rotation as three Euler angles stored as floats, sent as a protobuf message of fixed
 * 32-bit values. Euler exposes the angles as a Vector3. Quaternion converts through Unity's
 * Quaternion.Euler and eulerAngles. Both read and write the same x, y and z that Encode, Decode
 * and Reset use.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO;
namespace alteria
{
    public sealed class Rotation : GARBEZO.Google.Protobuf.IMessage
    {
        [BsonIgnore]
        public Vector3 Euler
        {
            get
            {
                return new Vector3(x, y, z);
            }
            set
            {
                this.x = value.x;
                this.y = value.y;
                this.z = value.z;
            }
        }
        [BsonIgnore]
        public Quaternion Quaternion
        {
            // Builds a new quaternion from the stored angles on every read. Nothing is cached, so
            // later changes to x, y or z take effect at once.
            get
            {
                return Quaternion.Euler(Euler);
            }
            set
            {
                // eulerAngles returns angles in the 0 to 360 range, so a round trip through this
                // setter can change the stored numbers without changing the rotation. For example,
                // x = -90 stored through Quaternion reads back as about 270.
                this.Euler = value.eulerAngles;
            }
        }

        public System.Single x { get; set; }
        public System.Single y { get; set; }
        public System.Single z { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (x != default)
            {
                // Fixed32 gives tag 1<<3|5 = 13, and y and z follow as 21 and 29, matching the
                // cases in Decode.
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
            // Zeroing first means an angle absent from the input, because it was 0 when encoded,
            // reads back as 0.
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
