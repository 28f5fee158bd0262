/*
 * Keeps server record sections as raw serialized bytes keyed by name and decodes three of them,
 * "basic", "invade" and "kvk", into typed messages on demand. Each typed accessor decodes its
 * entry on first read and keeps the result in a private field, and Decode and Reset clear the
 * dictionary together with those fields. Encode and Decode carry the dictionary as repeated
 * protobuf map entries under field 1, each entry holding a string key and a bytes value.
 */
namespace alteria
{
    public sealed class ServerRecordCacheInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// The private setter means callers change the contents but not the instance, and the same
        /// dictionary is reused across Decode calls.
        /// </summary>
        public System.Collections.Generic.Dictionary<string,byte[]> cacheInfos { get; private set; } = new System.Collections.Generic.Dictionary<string,byte[]>();
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        ServerRecordBasicData mBasicInfo;
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public ServerRecordBasicData BasicInfo
        {
            get
            {
                // The decoded record is cached, so later direct changes to cacheInfos are not
                // reflected here until a new Decode or Reset clears this field.
                if (mBasicInfo != null)
                    return mBasicInfo;
                System.Byte[] bytes;
                // A missing key and a null or empty byte array both give a fresh default message,
                // so those cases never produce null.
                if (!cacheInfos.TryGetValue("basic", out bytes))
                {
                    mBasicInfo = new ServerRecordBasicData();
                }
                else if (bytes == null || bytes.Length == 0)
                {
                    mBasicInfo = new ServerRecordBasicData();
                }
                else
                {
                    // If the decoded object is not a ServerRecordBasicData, the as cast yields
                    // null, nothing is cached, and the next read decodes again.
                    mBasicInfo = GameCommon.ProtoUtility.BytesToMsg(bytes) as ServerRecordBasicData;
                }
                return mBasicInfo;
            }
        }
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        ServerRecordInvadeData mInvadeInfo;
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public ServerRecordInvadeData InvadeInfo
        {
            get
            {
                if (mInvadeInfo != null)
                    return mInvadeInfo;
                System.Byte[] bytes;
                // Reads the "invade" entry under the same rules as BasicInfo: missing or empty
                // bytes give a default message, and a type mismatch leaves nothing cached.
                if (!cacheInfos.TryGetValue("invade", out bytes))
                {
                    mInvadeInfo = new ServerRecordInvadeData();
                }
                else if (bytes == null || bytes.Length == 0)
                {
                    mInvadeInfo = new ServerRecordInvadeData();
                }
                else
                {
                    mInvadeInfo = GameCommon.ProtoUtility.BytesToMsg(bytes) as ServerRecordInvadeData;
                }
                return mInvadeInfo;
            }
        }
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        ServerRecordKvkData mKvkInfo;
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public ServerRecordKvkData KvkInfo
        {
            get
            {
                if (mKvkInfo != null)
                    return mKvkInfo;
                System.Byte[] bytes;
                // Reads the "kvk" entry under the same rules as BasicInfo.
                if (!cacheInfos.TryGetValue("kvk", out bytes))
                {
                    mKvkInfo = new ServerRecordKvkData();
                }
                else if (bytes == null || bytes.Length == 0)
                {
                    mKvkInfo = new ServerRecordKvkData();
                }
                else
                {
                    mKvkInfo = GameCommon.ProtoUtility.BytesToMsg(bytes) as ServerRecordKvkData;
                }
                return mKvkInfo;
            }
        }

        /// <summary>
        /// Each pair becomes one length-delimited entry (tag 10 = field 1, wire type 2) holding the
        /// key as field 1 (tag 10) and the value as field 2 (tag 18). An empty key or a null value
        /// is left out and decodes back as "" or null, while an empty array is still written.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach(var v in cacheInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (!string.IsNullOrEmpty(v.Key))
                {
                    writer.WriteTag(10);
                    writer.WriteString(v.Key);
                }
                if (v.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteBytes(v.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// The caching fields for BasicInfo, InvadeInfo and KvkInfo are cleared here, through
        /// Reset, so the accessors decode the new entries on next use.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            Reset();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 10:
                    {
                        // If ReadMessageStart returns false, the entry is skipped and nothing is
                        // added.
                        if (!reader.ReadMessageStart())
                            break;
                        // These defaults cover entry fields that Encode omitted.
                        System.String v_key = "";
                        System.Byte[] v_value = null;
                        uint tag_;
                        while((tag_ = reader.ReadTag()) != 0)
                        {
                            switch(tag_)
                            {
                                case 10:
                                    v_key = reader.ReadString();
                                    break;
                                case 18:
                                    v_value = reader.ReadBytes();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException when a key appears twice in one
                        // message, for example two entries that both lack a key and so both use
                        // "".
                        cacheInfos.Add(v_key, v_value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// cacheInfos stays the same dictionary instance, now empty.
        /// </summary>
        public void Reset()
        {
            cacheInfos.Clear();
            mBasicInfo = null;
            mInvadeInfo = null;
            mKvkInfo = null;
        }
    }
}
