/*
 * Describes the client device and session as a flat protobuf message of forty fields under field
 * numbers 1 to 40, holding strings, Int32, Int64 and double values. Encode writes each field that
 * differs from its default, in field-number order. Decode resets every field and then fills those
 * whose tags appear, and Reset restores the same defaults without reading. Strings default to the
 * empty string rather than null, and both Decode and Reset keep that rule. Code reading a decoded
 * or reset instance therefore gets empty strings, not nulls, for fields the sender omitted.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
namespace alteria
{
    [global::Bson.BsonModelAttribute]
    public sealed class ClientInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Every string property starts as an empty string, so a new instance can be encoded or
        /// read without null checks. Assigning null later is still allowed, and Encode treats it
        /// the same as empty.
        /// </summary>
        public System.String payType { get; set; } = "";
        public System.String openUDID { get; set; } = "";
        public System.String platform { get; set; } = "";
        public System.String bundleID { get; set; } = "";
        public System.String version { get; set; } = "";
        public System.String osVersion { get; set; } = "";
        public System.String deviceName { get; set; } = "";
        public System.String publisherChannel { get; set; } = "";
        public System.String localCountry { get; set; } = "";
        public System.String localLanguage { get; set; } = "";
        public System.String deviceState { get; set; } = "";
        /// <summary>
        /// Sent as an Int32 on the wire rather than a bool. Any non-zero value is encoded, and
        /// Decode keeps whatever number was sent.
        /// </summary>
        public System.Int32 isSimulator { get; set; }
        public System.String IP { get; set; } = "";
        public System.String idfa { get; set; } = "";
        public System.String idfv { get; set; } = "";
        public System.String googleAid { get; set; } = "";
        public System.String androidID { get; set; } = "";
        public System.String deviceID { get; set; } = "";
        public System.String macAddr { get; set; } = "";
        /// <summary>
        /// latitude, longitude and altitude are doubles sent as fixed 8-byte values, so their
        /// encoded size does not depend on their magnitude.
        /// </summary>
        public System.Double latitude { get; set; }
        public System.Double longitude { get; set; }
        public System.Double altitude { get; set; }
        public System.String networkType { get; set; } = "";
        public System.String thirdPartDeviceID { get; set; } = "";
        public System.String build { get; set; } = "";
        public System.String newOpenUDID { get; set; } = "";
        public System.String v1OpenUDID { get; set; } = "";
        public System.String deviceType { get; set; } = "";
        public System.String deviceToken { get; set; } = "";
        public System.String cDate { get; set; } = "";
        public System.String sessionID { get; set; } = "";
        public System.String flagSecret { get; set; } = "";
        /// <summary>
        /// flags, accountID and loginPlayerId are Int64 varints, while the version counters between
        /// them are Int32.
        /// </summary>
        public System.Int64 flags { get; set; }
        public System.Int32 scriptVer { get; set; }
        public System.Int32 msgVer { get; set; }
        public System.Int32 tableDataVer { get; set; }
        public System.Int64 accountID { get; set; }
        public System.Int32 patchVer { get; set; }
        public System.Int64 loginPlayerId { get; set; }
        public System.String firebaseInstanceID { get; set; } = "";
        /// <summary>
        /// A string field is written only when string.IsNullOrEmpty is false, so null and "" both
        /// produce no bytes and both decode back as "". Numeric fields are written only when
        /// non-zero.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(this.payType))
            {
                // With LengthDelimited, the string's UTF-8 byte length is written before its
                // bytes. Field 1 with wire type 2 gives tag 1<<3|2 = 10, which case 10 in Decode
                // matches.
                writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(payType);
            }
            if (!string.IsNullOrEmpty(this.openUDID))
            {
                writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(openUDID);
            }
            if (!string.IsNullOrEmpty(this.platform))
            {
                writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(platform);
            }
            if (!string.IsNullOrEmpty(this.bundleID))
            {
                writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(bundleID);
            }
            if (!string.IsNullOrEmpty(this.version))
            {
                writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(version);
            }
            if (!string.IsNullOrEmpty(this.osVersion))
            {
                writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(osVersion);
            }
            if (!string.IsNullOrEmpty(this.deviceName))
            {
                writer.WriteTag(7, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(deviceName);
            }
            if (!string.IsNullOrEmpty(this.publisherChannel))
            {
                writer.WriteTag(8, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(publisherChannel);
            }
            if (!string.IsNullOrEmpty(this.localCountry))
            {
                writer.WriteTag(9, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(localCountry);
            }
            if (!string.IsNullOrEmpty(this.localLanguage))
            {
                writer.WriteTag(10, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(localLanguage);
            }
            if (!string.IsNullOrEmpty(this.deviceState))
            {
                writer.WriteTag(11, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(deviceState);
            }
            if (this.isSimulator != 0)
            {
                writer.WriteTag(12, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                // A negative value is sign-extended to a ten-byte varint, as protobuf does for
                // int32. Negative isSimulator values therefore take more space than positive ones.
                writer.WriteInt32(isSimulator);
            }
            if (!string.IsNullOrEmpty(this.IP))
            {
                writer.WriteTag(13, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(IP);
            }
            if (!string.IsNullOrEmpty(this.idfa))
            {
                writer.WriteTag(14, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(idfa);
            }
            if (!string.IsNullOrEmpty(this.idfv))
            {
                writer.WriteTag(15, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(idfv);
            }
            if (!string.IsNullOrEmpty(this.googleAid))
            {
                // Field 16 is the first whose tag, 16<<3|2 = 130, exceeds 127. From here on, every
                // tag takes two bytes on the wire.
                writer.WriteTag(16, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(googleAid);
            }
            if (!string.IsNullOrEmpty(this.androidID))
            {
                writer.WriteTag(17, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(androidID);
            }
            if (!string.IsNullOrEmpty(this.deviceID))
            {
                writer.WriteTag(18, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(deviceID);
            }
            if (!string.IsNullOrEmpty(this.macAddr))
            {
                writer.WriteTag(19, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(macAddr);
            }
            // Comparing with default (0.0) skips both 0.0 and -0.0, while NaN compares unequal and
            // is written. An omitted coordinate decodes as 0.0.
            if (this.latitude != default)
            {
                // Fixed64 is wire type 1, so field 20 has tag 20<<3|1 = 161, which is the case
                // Decode uses for latitude.
                writer.WriteTag(20, GARBEZO.Google.Protobuf.WireFormat.WireType.Fixed64);
                writer.WriteDouble(latitude);
            }
            if (this.longitude != default)
            {
                writer.WriteTag(21, GARBEZO.Google.Protobuf.WireFormat.WireType.Fixed64);
                writer.WriteDouble(longitude);
            }
            if (this.altitude != default)
            {
                writer.WriteTag(22, GARBEZO.Google.Protobuf.WireFormat.WireType.Fixed64);
                writer.WriteDouble(altitude);
            }
            if (!string.IsNullOrEmpty(this.networkType))
            {
                writer.WriteTag(23, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(networkType);
            }
            if (!string.IsNullOrEmpty(this.thirdPartDeviceID))
            {
                writer.WriteTag(24, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(thirdPartDeviceID);
            }
            if (!string.IsNullOrEmpty(this.build))
            {
                writer.WriteTag(25, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(build);
            }
            if (!string.IsNullOrEmpty(this.newOpenUDID))
            {
                writer.WriteTag(26, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(newOpenUDID);
            }
            if (!string.IsNullOrEmpty(this.v1OpenUDID))
            {
                writer.WriteTag(27, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(v1OpenUDID);
            }
            if (!string.IsNullOrEmpty(this.deviceType))
            {
                writer.WriteTag(28, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(deviceType);
            }
            if (!string.IsNullOrEmpty(this.deviceToken))
            {
                writer.WriteTag(29, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(deviceToken);
            }
            if (!string.IsNullOrEmpty(this.cDate))
            {
                writer.WriteTag(30, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(cDate);
            }
            if (!string.IsNullOrEmpty(this.sessionID))
            {
                writer.WriteTag(31, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(sessionID);
            }
            if (!string.IsNullOrEmpty(this.flagSecret))
            {
                writer.WriteTag(32, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(flagSecret);
            }
            // flags is written with WriteInt64, so values beyond the Int32 range are kept. Decode
            // reads it back with ReadInt64 under tag 264.
            if (this.flags != 0)
            {
                writer.WriteTag(33, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt64(flags);
            }
            if (this.scriptVer != 0)
            {
                writer.WriteTag(34, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(scriptVer);
            }
            if (this.msgVer != 0)
            {
                writer.WriteTag(35, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(msgVer);
            }
            if (this.tableDataVer != 0)
            {
                writer.WriteTag(36, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(tableDataVer);
            }
            if (this.accountID != 0)
            {
                writer.WriteTag(37, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt64(accountID);
            }
            if (this.patchVer != 0)
            {
                writer.WriteTag(38, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(patchVer);
            }
            if (this.loginPlayerId != 0)
            {
                writer.WriteTag(39, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt64(loginPlayerId);
            }
            // Field 40 is the last field. Its tag, 40<<3|2 = 322, is the final case in Decode.
            if (!string.IsNullOrEmpty(this.firebaseInstanceID))
            {
                writer.WriteTag(40, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
                writer.WriteString(firebaseInstanceID);
            }
        }

        /// <summary>
        /// Resets all forty fields first, then reads tags until ReadTag returns 0 at the end of the
        /// input. The result depends only on the bytes read, not on the earlier contents of a
        /// reused instance.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Restores empty strings, not null, matching the property initializers and what Encode
            // skips.
            payType = "";
            openUDID = "";
            platform = "";
            bundleID = "";
            version = "";
            osVersion = "";
            deviceName = "";
            publisherChannel = "";
            localCountry = "";
            localLanguage = "";
            deviceState = "";
            isSimulator = 0;
            IP = "";
            idfa = "";
            idfv = "";
            googleAid = "";
            androidID = "";
            deviceID = "";
            macAddr = "";
            // Doubles go back to 0.0, the same value Encode leaves out.
            latitude = 0.0;
            longitude = 0.0;
            altitude = 0.0;
            networkType = "";
            thirdPartDeviceID = "";
            build = "";
            newOpenUDID = "";
            v1OpenUDID = "";
            deviceType = "";
            deviceToken = "";
            cDate = "";
            sessionID = "";
            flagSecret = "";
            flags = 0L;
            scriptVer = 0;
            msgVer = 0;
            tableDataVer = 0;
            accountID = 0L;
            patchVer = 0;
            loginPlayerId = 0L;
            firebaseInstanceID = "";
            uint tag;
            // Fields may arrive in any order. Each tag overwrites its property, so for a tag seen
            // twice the later value is kept.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Each case is the field number shifted left three bits, plus the wire type.
                    // Strings use wire type 2, so payType at field 1 is 10 and openUDID at field 2
                    // is 18. Int32 and Int64 fields use wire type 0, so isSimulator at field 12 is
                    // 96.
                    case 10:
                        payType = reader.ReadString();
                        break;
                    case 18:
                        openUDID = reader.ReadString();
                        break;
                    case 26:
                        platform = reader.ReadString();
                        break;
                    case 34:
                        bundleID = reader.ReadString();
                        break;
                    case 42:
                        version = reader.ReadString();
                        break;
                    case 50:
                        osVersion = reader.ReadString();
                        break;
                    case 58:
                        deviceName = reader.ReadString();
                        break;
                    case 66:
                        publisherChannel = reader.ReadString();
                        break;
                    case 74:
                        localCountry = reader.ReadString();
                        break;
                    case 82:
                        localLanguage = reader.ReadString();
                        break;
                    case 90:
                        deviceState = reader.ReadString();
                        break;
                    case 96:
                        isSimulator = reader.ReadInt32();
                        break;
                    case 106:
                        IP = reader.ReadString();
                        break;
                    case 114:
                        idfa = reader.ReadString();
                        break;
                    case 122:
                        idfv = reader.ReadString();
                        break;
                    case 130:
                        googleAid = reader.ReadString();
                        break;
                    case 138:
                        androidID = reader.ReadString();
                        break;
                    case 146:
                        deviceID = reader.ReadString();
                        break;
                    case 154:
                        macAddr = reader.ReadString();
                        break;
                    // Doubles use wire type 1, giving tags 161, 169 and 177 for fields 20 to 22.
                    case 161:
                        latitude = reader.ReadDouble();
                        break;
                    case 169:
                        longitude = reader.ReadDouble();
                        break;
                    case 177:
                        altitude = reader.ReadDouble();
                        break;
                    case 186:
                        networkType = reader.ReadString();
                        break;
                    case 194:
                        thirdPartDeviceID = reader.ReadString();
                        break;
                    case 202:
                        build = reader.ReadString();
                        break;
                    case 210:
                        newOpenUDID = reader.ReadString();
                        break;
                    case 218:
                        v1OpenUDID = reader.ReadString();
                        break;
                    case 226:
                        deviceType = reader.ReadString();
                        break;
                    case 234:
                        deviceToken = reader.ReadString();
                        break;
                    case 242:
                        cDate = reader.ReadString();
                        break;
                    case 250:
                        sessionID = reader.ReadString();
                        break;
                    case 258:
                        flagSecret = reader.ReadString();
                        break;
                    // Numeric fields resume here with varint tags 264 through 312 for fields 33 to
                    // 39. The tags step by 8 because the wire-type bits stay 0.
                    case 264:
                        flags = reader.ReadInt64();
                        break;
                    case 272:
                        scriptVer = reader.ReadInt32();
                        break;
                    case 280:
                        msgVer = reader.ReadInt32();
                        break;
                    case 288:
                        tableDataVer = reader.ReadInt32();
                        break;
                    case 296:
                        accountID = reader.ReadInt64();
                        break;
                    case 304:
                        patchVer = reader.ReadInt32();
                        break;
                    case 312:
                        loginPlayerId = reader.ReadInt64();
                        break;
                    case 322:
                        firebaseInstanceID = reader.ReadString();
                        break;

                    default:
                        // An unknown tag is skipped as a whole field and the loop continues with
                        // the next tag. This also covers a known field number arriving with a
                        // different wire type, since that gives a different tag.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Restores the same values that Decode assigns before its loop. When a field is added,
        /// both lists and both Encode and Decode need the new entry.
        /// </summary>
        public void Reset()
        {
            this.payType = "";
            this.openUDID = "";
            this.platform = "";
            this.bundleID = "";
            this.version = "";
            this.osVersion = "";
            this.deviceName = "";
            this.publisherChannel = "";
            this.localCountry = "";
            this.localLanguage = "";
            this.deviceState = "";
            this.isSimulator = 0;
            this.IP = "";
            this.idfa = "";
            this.idfv = "";
            this.googleAid = "";
            this.androidID = "";
            this.deviceID = "";
            this.macAddr = "";
            this.latitude = 0.0;
            this.longitude = 0.0;
            this.altitude = 0.0;
            this.networkType = "";
            this.thirdPartDeviceID = "";
            this.build = "";
            this.newOpenUDID = "";
            this.v1OpenUDID = "";
            this.deviceType = "";
            this.deviceToken = "";
            this.cDate = "";
            this.sessionID = "";
            this.flagSecret = "";
            this.flags = 0L;
            this.scriptVer = 0;
            this.msgVer = 0;
            this.tableDataVer = 0;
            this.accountID = 0L;
            this.patchVer = 0;
            this.loginPlayerId = 0L;
            this.firebaseInstanceID = "";
        }
    }
}
