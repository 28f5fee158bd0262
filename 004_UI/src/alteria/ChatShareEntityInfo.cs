/*
 * Carries a chat-shared entity record (coordinates, unit type and ID, skin, server, scene, combat
 * power and optional extra info) and converts it to and from the protobuf wire format. Encode
 * writes each field only when it differs from its default. Decode first resets every field, then
 * fills fields from matching tags and skips unknown ones, and Reset restores the same defaults.
 * The Content property builds display text from extraInfo and falls back to the unit name when
 * extraInfo gives no content.
 */
using GARBEZO;

namespace alteria
{
    public sealed class ChatShareEntityInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// BsonIgnore keeps this computed text out of BSON serialization, and Encode does not write
        /// it either.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        { 
            get
            {
                // With no extraInfo the text starts as null and takes the unit-name fallback
                // below.
                var content = extraInfo?.content;
                if (string.IsNullOrEmpty(content))
                {
                    content = UI.UIHelper.GetUnitName(unitType, typeID);
                }

                // When extraInfo is null, the lifted comparison null > 0 is false, so formatting
                // is skipped. Example: a content key with two args gets both args localized
                // separately and passed positionally to Format.
                if (extraInfo?.contentArgs.Count > 0)
                {
                    try
                    {
                        var contentArgs = extraInfo.contentArgs;
                        object[] argsArray = new object[contentArgs.Count];
                        for (int i = 0; i < contentArgs.Count; ++i)
                        {
                            // Each argument is itself treated as a localization key and resolved
                            // before formatting.
                            argsArray[i] = GARBEZO.Localization.LocalizationMgr.Get(contentArgs[i]);
                        }
                    
                        // The formatted result is returned as is, and on this path the template is
                        // not passed through Get the way it is at the final return.
                        content = GARBEZO.Localization.LocalizationMgr.Format(content, argsArray);
                        return content;
                    }
                    catch (System.Exception ex)
                    {
                        // Any failure in lookup or formatting is logged with the unit type, type
                        // ID and exception. Control then falls through to return the localized
                        // text without arguments.
                        D.I?.Error($"ChatShareEntityInfo Content: {unitType}, {typeID} {ex}", true);
                    }
                }

                // This is reached when there are no args or formatting threw: the content key, or
                // the unit name, is localized with no arguments.
                return GARBEZO.Localization.LocalizationMgr.Get(content);
            }
        }
        public int x { get; set; } = 0;
        public int y { get; set; } = 0;
        public int unitType { get; set; } = 0;
        public int typeID { get; set; } = 0;
        public long unitID { get; set; } = 0;
        public ChatShareEntityExtraInfo extraInfo { get; set; } = null;
        public int skinId { get; set; } = 0;
        public int serverId { get; set; } = 0;
        public long sceneId { get; set; } = 0;
        public bool isExpdScene { get; set; } = false;
        public long combatPower { get; set; } = 0;

        /// <summary>
        /// A field equal to its default (0, false, null) is omitted, so Decode's opening reset is
        /// what restores it. Each tag is the field number shifted left by 3, OR the wire type: for
        /// example, 8 is field 1 varint and 50 is field 6 length-delimited.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(x != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(x);
            }
            if(y != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(y);
            }
            if(unitType != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(unitType);
            }
            if(typeID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(typeID);
            }
            if(unitID != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(unitID);
            }
            // extraInfo goes out as a length-delimited nested message framed by WriteMessageStart
            // and WriteMessageEnd.
            if(extraInfo != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if(extraInfo != null)
                {
                    extraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(skinId != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(skinId);
            }
            if(serverId != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt32(serverId);
            }
            if(sceneId != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt64(sceneId);
            }
            if(isExpdScene)
            {
                writer.WriteTag(80);
                writer.WriteBool(isExpdScene);
            }
            if(combatPower != 0)
            {
                writer.WriteTag(88);
                writer.WriteInt64(combatPower);
            }
        }

        /// <summary>
        /// Defaults are set first because omitted fields carry no tag, and the loop ends when
        /// ReadTag returns 0 at the end of the input.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            x = 0;
            y = 0;
            unitType = 0;
            typeID = 0;
            unitID = 0;
            extraInfo = null;
            skinId = 0;
            serverId = 0;
            sceneId = 0;
            isExpdScene = false;
            combatPower = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                        x = reader.ReadInt32();
                        break;
                    case 16:
                        y = reader.ReadInt32();
                        break;
                    case 24:
                        unitType = reader.ReadInt32();
                        break;
                    case 32:
                        typeID = reader.ReadInt32();
                        break;
                    case 40:
                        unitID = reader.ReadInt64();
                        break;
                    case 50:
                        // A new extraInfo is created even when ReadMessageStart returns false,
                        // which leaves an empty object rather than null.
                        extraInfo = new ChatShareEntityExtraInfo();
                        if(reader.ReadMessageStart())
                        {
                            extraInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 56:
                        skinId = reader.ReadInt32();
                        break;
                    case 64:
                        serverId = reader.ReadInt32();
                        break;
                    case 72:
                        sceneId = reader.ReadInt64();
                        break;
                    case 80:
                        isExpdScene = reader.ReadBool();
                        break;
                    case 88:
                        combatPower = reader.ReadInt64();
                        break;
                    default:
                        // Unknown tags are skipped, so data carrying extra fields still decodes.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults as the start of Decode, so keep both lists in step when adding a
        /// field.
        /// </summary>
        public void Reset()
        {
            x = 0;
            y = 0;
            unitType = 0;
            typeID = 0;
            unitID = 0;
            extraInfo = null;
            skinId = 0;
            serverId = 0;
            sceneId = 0;
            isExpdScene = false;
            combatPower = 0;
        }
    }
}
