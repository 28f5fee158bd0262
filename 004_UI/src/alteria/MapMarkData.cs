/*
 * Holds one map mark as a protobuf-style message: id, config id, name, change time, coordinate,
 * server id and scene id, plus client-side helpers. GetContentTranslated returns a translation of
 * name from contentTranslated when one exists, and can start a translation request. That request's
 * callback, AfterTranslate, fills contentTranslated and fires OnMapMarkNameTranslateComplete with
 * the mark id. NewServerId derives and caches a server number from serverId, and IsMatched
 * combines it with cfgId and sceneId to test a mark against a config, server and scene. Encode,
 * Decode and Reset cover only the wire fields and leave the translation state and the server cache
 * untouched.
 */
using BsonIgnore = MongoDB.Bson.Serialization.Attributes.BsonIgnoreAttribute;

namespace alteria {
    public sealed class MapMarkData : GARBEZO.Google.Protobuf.IMessage {
        public string name { get; set; } = "";
        /// <summary>
        /// This public map is not part of Encode or Decode; in this class only the translation
        /// callback fills it, and Reset does not clear it.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> contentTranslated = new();
        /// <summary>
        /// Set while a translation request is outstanding so that repeated calls do not start a
        /// second one. AfterTranslate clears it whether or not the request went through.
        /// </summary>
        private bool mInTranslate;
        
        public string GetContentTranslated(bool needTranslate = false)
        {
            var content = Logic.ChatHelper.GetTranslatedContent(contentTranslated);
            // A request starts only when the caller asks for one, none is already running, and no
            // translated text exists yet.
            if (needTranslate && !mInTranslate && string.IsNullOrEmpty(content))
            {
                mInTranslate = true;
                Logic.ChatTranslationManager.TranslateMessageConsiderWhiteList(name, AfterTranslate, true);
            }

            if (!string.IsNullOrEmpty(content))
            {
                return content;
            }
            // Without translated text, the untranslated name is returned; this is also what the
            // call that starts a request receives.
            return name;
        }

        private void AfterTranslate(bool requested, string ori, System.Collections.Generic.IReadOnlyList<TGS.TranslationResponseItem> responseList)
        {
            mInTranslate = false;
            if (requested)
            {
                Logic.ChatTranslationManager.GetTranslationResponseDict(ori, responseList, contentTranslated);
                if (contentTranslated.Count > 0)
                {
                    // The event fires only if the response added at least one entry, and it
                    // carries this mark's id.
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnMapMarkNameTranslateComplete, id);
                }
            }
        }

        /// <summary>
        /// Null until NewServerId is first read; after that the stored value is returned without
        /// recomputing, and neither Reset nor Decode clears it.
        /// </summary>
        private int? mNewServerId;

        [BsonIgnore]
        public int NewServerId
        {
            get
            {
                if (mNewServerId != null)
                {
                    return mNewServerId.Value;
                }
                // A zero serverId is replaced by Logic.G.ServerID and stored back, so after this
                // read Encode writes that value as field 7.
                if(serverId == 0)
                {
                    serverId = Logic.G.ServerID;
                }
                mNewServerId = Utils.M.GetServerId(serverId);
                return mNewServerId.Value;
            }
        }

        public bool IsServerMatched(int serverId)
        {
            return NewServerId == serverId;
        }

        public bool IsMatched(int cfg, int server, long scene)
        {
            // A sceneId of 0 matches any scene. For example, a mark with sceneId 0 matches scene
            // 42, while one with sceneId 7 matches only scene 7.
            return cfgId == cfg && IsServerMatched(server) 
                                && (sceneId == 0 || sceneId == scene);
        }

        public long id { get; set; }
        public int cfgId { get; set; }
        public long changeTs { get; set; }
        public Coord coord { get; set; }
        public int serverId { get; set; }
        public long sceneId { get; set; }

        /// <summary>
        /// Tags 8 and 16 are fields 1 and 2 as varints, 26 is field 3 as a string, and 40 is field
        /// 5. 50 is field 6 as a nested message, and 56 and 64 are fields 7 and 8; field 4 is never
        /// written. An empty name is omitted and decodes back to the empty string that Reset sets.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (id != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(id);
            }
            if (cfgId != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(cfgId);
            }
            if (!string.IsNullOrEmpty(name))
            {
                writer.WriteTag(26u);
                writer.WriteString(name);
            }
            if (changeTs != 0L)
            {
                writer.WriteTag(40u);
                writer.WriteInt64(changeTs);
            }
            if (coord != null)
            {
                writer.WriteTag(50u);
                writer.WriteMessageStart();
                coord.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (serverId != 0)
            {
                writer.WriteTag(56u);
                writer.WriteInt32(serverId);
            }
            if (sceneId != 0L)
            {
                writer.WriteTag(64u);
                writer.WriteInt64(sceneId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        id = reader.ReadInt64();
                        break;
                    case 16:
                        cfgId = reader.ReadInt32();
                        break;
                    case 26:
                        name = reader.ReadString();
                        break;
                    case 40:
                        changeTs = reader.ReadInt64();
                        break;
                    case 50:
                        coord = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            coord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 56:
                        serverId = reader.ReadInt32();
                        break;
                    case 64:
                        sceneId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            id = 0L;
            cfgId = 0;
            name = "";
            changeTs = 0L;
            coord = null;
            serverId = 0;
            sceneId = 0L;
        }
    }
}
