/*
 * Defines the wire messages for piece exchange, shop pay points, skins, city skins, chat rooms,
 * cross chat counts, muting, reporting and chat blocking, each with Encode, Decode and Reset over
 * the GARBEZO protobuf streams. Encode writes a protobuf tag, which is the field number shifted
 * left three bits joined with the wire type, then the value, and leaves out any scalar that equals
 * its default. Decode first resets every field, then reads tags until ReadTag returns 0,
 * dispatches each tag through a switch, and skips unknown ones with SkipLastField. Request classes
 * carry a ResponseType attribute that names their reply class as a string. Nested ChatRoom and
 * Content values are written and read by their own Encode and Decode inside a block opened by
 * WriteMessageStart or ReadMessageStart.
 */
namespace alteria
{
    using System.Collections.Generic;


    #region Messages_59585
    /// <summary>
    /// Reply to a piece exchange that carries an error code, the exchange type, a config id and a
    /// count; each of the four scalars is omitted while zero, so an all-zero reply encodes to no
    /// bytes.
    /// </summary>
    public sealed class PieceExchangeAck : global::GARBEZO.Google.Protobuf.IResponse {
        /// <summary>
        /// Field 1004 as a varint: tag 8032 is 1004 &lt;&lt; 3 | 0, the same tag every errCode in
        /// this file uses, kept apart from the payload fields 1 to 3.
        /// </summary>
        public int errCode { get; set; } = default(int);

        public alteria.ExchangeType exchangeType { get; set; } = default(alteria.ExchangeType);

        public int cfgID { get; set; } = default(int);

        public int count { get; set; } = default(int);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // Written first although it has the highest field number; the decoder matches by tag,
            // so field order on the wire does not matter. A zero errCode is never sent and reads
            // back as zero.
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
            // The enum goes out as its int value; a member whose value is 0 is never written and
            // decodes back as the default.
            if (exchangeType != default(alteria.ExchangeType)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteEnum((int)exchangeType);
            }
            if (cfgID != default(int)) {
                // Tag 16 is field 2 as a varint (2 << 3 | 0); tag 24 below is field 3 (3 << 3 |
                // 0).
                writer.WriteTag(16);  // 16/8
                writer.WriteInt32(cfgID);
            }
            if (count != default(int)) {
                writer.WriteTag(24);  // 24/8
                writer.WriteInt32(count);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // Clearing every field before reading lets a reused instance decode cleanly: a field
            // missing from the stream ends at its default instead of keeping the previous value.
            errCode = default(int);
            exchangeType = default(alteria.ExchangeType);
            cfgID = default(int);
            count = default(int);

            uint num;
            // Each case reads exactly the type that was written; a tag with the right field number
            // but a different wire type, such as 10 for field 1 length-delimited, does not match
            // and is skipped.
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    // Casting an int to the enum accepts numbers that have no named member, which
                    // then stay as raw values.
                    exchangeType = ((alteria.ExchangeType)reader.ReadEnum());
                    break;
                case 16:
                    cfgID = reader.ReadInt32();
                    break;
                case 24:
                    count = reader.ReadInt32();
                    break;
                default:
                    // Unknown tags are skipped rather than rejected, so fields this class does not
                    // know leave the known fields intact.
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            // Restores the same defaults Decode starts from, so a reset instance encodes to
            // nothing.
            errCode = default(int);
            exchangeType = default(alteria.ExchangeType);
            cfgID = default(int);
            count = default(int);
        }
    }
    #endregion

    #region Messages_59611
    /// <summary>
    /// Notification with a list of shop ids and a 64-bit pay point; the list is written packed
    /// under field 1.
    /// </summary>
    public sealed class AddShopPayPointNtf : global::GARBEZO.Google.Protobuf.IMessage {
        public List<int> shopIds { get; private set; } = new List<int> {};

        public long payPoint { get; set; } = default(long);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // The list is written even when empty: tag 10 (field 1, length-delimited), then every
            // int32 back to back inside one block. For example, [3, 7] becomes tag 10 and a block
            // holding the varints 3 and 7; [] becomes tag 10 and an empty block.
            writer.WriteTag(10);  // 10/8
            writer.WriteMessageStart();
            foreach (int v in shopIds) {
                writer.WriteInt32(v);
            }
            writer.WriteMessageEnd();

            if (payPoint != default(long)) {
                writer.WriteTag(16);  // 16/8
                writer.WriteInt64(payPoint);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // The setter is private, so Clear keeps the same list instance and callers that hold a
            // reference to it see the decoded contents.
            shopIds.Clear();
            payPoint = default(long);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 10:
                    // Ints are read until ReachedLimit reports the end of the block opened by
                    // ReadMessageStart; if ReadMessageStart returns false, nothing is read and
                    // ReadMessageEnd is not called.
                    if (reader.ReadMessageStart()) {
                        while (!reader.ReachedLimit) {
                            int item = reader.ReadInt32();
                            // Several tag-10 blocks append to the same list, so blocks [1] and [2]
                            // decode to [1, 2].
                            shopIds.Add(item);
                        }
                        reader.ReadMessageEnd();
                    }
                    break;
                case 16:
                    // Field 2, read as a 64-bit varint; a zero pay point is never sent and stays
                    // at its default.
                    payPoint = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            shopIds.Clear();
            payPoint = default(long);
        }
    }
    #endregion

    #region Messages_59685
    /// <summary>
    /// Request that selects a skin by config id; the ResponseType attribute names UseSkinAck as the
    /// reply type, matched by string.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("UseSkinAck")]
    public sealed class UseSkinReq : global::GARBEZO.Google.Protobuf.IRequest {
        public int skinCfgId { get; set; } = default(int);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (skinCfgId != default(int)) {
                // Field 1 as a varint; a config id of 0 is omitted, so such a request encodes to
                // no bytes.
                writer.WriteTag(8);  // 8/8
                writer.WriteInt32(skinCfgId);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // Reset first so that an empty stream yields skinCfgId 0.
            skinCfgId = default(int);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8:
                    skinCfgId = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            skinCfgId = default(int);
        }
    }
    #endregion

    #region Messages_59686
    /// <summary>
    /// Reply to UseSkinReq with the error code on field 1004 and the skin config id on field 1.
    /// </summary>
    public sealed class UseSkinAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        public int skinCfgId { get; set; } = default(int);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // Both fields follow the zero-omission rule; a zero reply is an empty message.
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
            if (skinCfgId != default(int)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt32(skinCfgId);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            errCode = default(int);
            skinCfgId = default(int);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                // Tag 8032 and tag 8 are independent cases, so the two fields can arrive in either
                // order.
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    skinCfgId = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
            skinCfgId = default(int);
        }
    }
    #endregion

    #region Messages_59687
    /// <summary>
    /// Notification mapping int skin ids to 64-bit values; each pair travels as its own nested
    /// entry block under field 1.
    /// </summary>
    public sealed class UnlockSkinNtf : global::GARBEZO.Google.Protobuf.IMessage {
        public Dictionary<int, long> unlockSkins { get; private set; } = new Dictionary<int, long> {};

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // An empty dictionary writes nothing. For example, {5: 100} becomes tag 10 and a block
            // holding tag 8, 5, tag 16, 100.
            foreach (KeyValuePair<int, long> kv in unlockSkins) {
                writer.WriteTag(10);  // 10/8
                writer.WriteMessageStart();
                // A zero key or zero value is left out of the entry; the decoder's per-entry
                // defaults restore it, so {0: 0} is sent as an empty block and decodes back to key
                // 0 with value 0.
                if (kv.Key != default(int)) {
                    writer.WriteTag(8);  // 8/8
                    writer.WriteInt32(kv.Key);
                }
                if (kv.Value != default(long)) {
                    writer.WriteTag(16);  // 16/8
                    writer.WriteInt64(kv.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // The dictionary is cleared rather than replaced, because its setter is private and
            // outside references keep pointing at it.
            unlockSkins.Clear();

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 10:
                    if (reader.ReadMessageStart()) {
                        // k and v start at their defaults for each entry, so a missing key or
                        // value reads as 0 and nothing carries over from the previous entry.
                        int k = default(int);
                        long v = default(long);

                        uint num2;
                        // The inner loop reads the entry's own tags until ReadTag returns 0;
                        // ReadMessageEnd then closes the block and the outer loop goes on.
                        while ((num2 = reader.ReadTag()) != 0) {
                            switch (num2) {
                            case 8:
                                k = reader.ReadInt32();
                                break;
                            case 16:
                                v = reader.ReadInt64();
                                break;
                            default:
                                // Unknown fields inside an entry are skipped without affecting k
                                // or v.
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException when two entries carry the same
                        // key, so a duplicate key stops the decode; Add also runs before
                        // ReadMessageEnd.
                        unlockSkins.Add(k, v);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            unlockSkins.Clear();
        }
    }
    #endregion

    #region Messages_59689
    /// <summary>
    /// Notification mapping an int skin type to the int skin id in use, encoded with the same
    /// per-entry block scheme as UnlockSkinNtf but with an int32 value.
    /// </summary>
    public sealed class UpdateUsedSkinNtf : global::GARBEZO.Google.Protobuf.IMessage {
        public Dictionary<int, int> usedSkinType2Ids { get; private set; } = new Dictionary<int, int> {};

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // One tag-10 block per pair, key on tag 8 and value on tag 16; for example, {2: 9}
            // becomes tag 10 and a block holding tag 8, 2, tag 16, 9.
            foreach (KeyValuePair<int, int> kv in usedSkinType2Ids) {
                writer.WriteTag(10);  // 10/8
                writer.WriteMessageStart();
                if (kv.Key != default(int)) {
                    writer.WriteTag(8);  // 8/8
                    writer.WriteInt32(kv.Key);
                }
                if (kv.Value != default(int)) {
                    writer.WriteTag(16);  // 16/8
                    writer.WriteInt32(kv.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // Cleared in place, because the dictionary's setter is private.
            usedSkinType2Ids.Clear();

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 10:
                    if (reader.ReadMessageStart()) {
                        // Per-entry defaults mean an entry that only carries a key maps that key
                        // to 0.
                        int k = default(int);
                        int v = default(int);

                        uint num2;
                        while ((num2 = reader.ReadTag()) != 0) {
                            switch (num2) {
                            case 8:
                                k = reader.ReadInt32();
                                break;
                            case 16:
                                v = reader.ReadInt32();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // A repeated key in the stream makes Add throw, just as in UnlockSkinNtf.
                        usedSkinType2Ids.Add(k, v);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            usedSkinType2Ids.Clear();
        }
    }
    #endregion

    #region Messages_59704
    /// <summary>
    /// Notification with the current city skin id and a 64-bit expire time, on fields 1 and 2 as
    /// varints.
    /// </summary>
    public sealed class SyncCitySkinInfoNtf : global::GARBEZO.Google.Protobuf.IMessage {
        public int citySkinId { get; set; } = default(int);

        public long citySkinExpireTime { get; set; } = default(long);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (citySkinId != default(int)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt32(citySkinId);
            }
            // An expire time of 0 is not written, so it cannot be told apart from an absent field
            // on the receiving side.
            if (citySkinExpireTime != default(long)) {
                writer.WriteTag(16);  // 16/8
                writer.WriteInt64(citySkinExpireTime);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // Both fields reset so that a partial message leaves the missing one at zero.
            citySkinId = default(int);
            citySkinExpireTime = default(long);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8:
                    citySkinId = reader.ReadInt32();
                    break;
                case 16:
                    citySkinExpireTime = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            citySkinId = default(int);
            citySkinExpireTime = default(long);
        }
    }
    #endregion

    #region Messages_59763
    /// <summary>
    /// Request to join a chat room by name; ResponseType pairs it with JoinChatRoomAck.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("JoinChatRoomAck")]
    public sealed class JoinChatRoomReq : global::GARBEZO.Google.Protobuf.IRequest {
        public string roomName { get; set; } = "";

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // IsNullOrEmpty skips both null and ""; Decode starts from "", so a null name set by a
            // caller comes back as "".
            if (!string.IsNullOrEmpty(roomName)) {
                writer.WriteTag(10);  // 10/8
                writer.WriteString(roomName);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            roomName = "";

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 10:
                    // Tag 10 is field 1, length-delimited (1 << 3 | 2), read as a string.
                    roomName = reader.ReadString();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            roomName = "";
        }
    }
    #endregion

    #region Messages_59764
    /// <summary>
    /// Reply to JoinChatRoomReq with the error code and the room name.
    /// </summary>
    public sealed class JoinChatRoomAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        public string roomName { get; set; } = "";

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
            // An empty room name is not written and decodes to "".
            if (!string.IsNullOrEmpty(roomName)) {
                writer.WriteTag(10);  // 10/8
                writer.WriteString(roomName);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            errCode = default(int);
            // The string default is "" rather than null, matching the property initializer.
            roomName = "";

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 10:
                    roomName = reader.ReadString();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
            roomName = "";
        }
    }
    #endregion

    #region Messages_59765
    /// <summary>
    /// Request that creates a chat room with a 64-bit member id; ResponseType pairs it with
    /// CreateChatRoomAck.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("CreateChatRoomAck")]
    public sealed class CreateChatRoomReq : global::GARBEZO.Google.Protobuf.IRequest {
        public long memberID { get; set; } = default(long);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // A zero member id is omitted, so such a request is an empty message.
            if (memberID != default(long)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt64(memberID);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            memberID = default(long);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8:
                    memberID = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            memberID = default(long);
        }
    }
    #endregion

    #region Messages_59766
    /// <summary>
    /// Reply to CreateChatRoomReq with the error code and an optional nested ChatRoom on field 1.
    /// </summary>
    public sealed class CreateChatRoomAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        /// <summary>
        /// ChatRoom is a reference type, so its default is null, and a reply without field 1
        /// decodes to room == null.
        /// </summary>
        public alteria.ChatRoom room { get; set; } = default(alteria.ChatRoom);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
            // Comparing with default is a null check: the nested block is written only when room
            // is set, and ChatRoom.Encode writes its fields inside it.
            if (room != default(alteria.ChatRoom)) {
                writer.WriteTag(10);  // 10/8
                writer.WriteMessageStart();
                if (room != null) { room.Encode(writer); }
                writer.WriteMessageEnd();
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            errCode = default(int);
            room = default(alteria.ChatRoom);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 10:
                    // The room is created before ReadMessageStart, so any tag-10 field leaves a
                    // non-null ChatRoom, even an empty one when ReadMessageStart returns false. A
                    // second tag-10 field replaces the first.
                    room = new alteria.ChatRoom();
                    if (reader.ReadMessageStart()) {
                        room.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
            room = default(alteria.ChatRoom);
        }
    }
    #endregion

    #region Messages_59767
    /// <summary>
    /// Request to delete a chat room by name; ResponseType pairs it with DeleteChatRoomAck.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("DeleteChatRoomAck")]
    public sealed class DeleteChatRoomReq : global::GARBEZO.Google.Protobuf.IRequest {
        public string roomName { get; set; } = "";

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // A null or empty name is not sent, so the receiver sees "".
            if (!string.IsNullOrEmpty(roomName)) {
                writer.WriteTag(10);  // 10/8
                writer.WriteString(roomName);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            roomName = "";

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 10:
                    roomName = reader.ReadString();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            roomName = "";
        }
    }
    #endregion

    #region Messages_59768
    /// <summary>
    /// Reply to DeleteChatRoomReq with only the error code; a zero code encodes to an empty
    /// message.
    /// </summary>
    public sealed class DeleteChatRoomAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // Reset to 0 so that an empty reply reads as errCode 0.
            errCode = default(int);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
        }
    }
    #endregion

    #region Messages_59769
    /// <summary>
    /// Request with no fields for CrossChatAck; Encode writes nothing, and Reset has nothing to
    /// clear.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("CrossChatAck")]
    public sealed class CrossChatReq : global::GARBEZO.Google.Protobuf.IRequest {

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {

            uint num;
            // Decode still drains the stream, skipping every tag, so any bytes that arrive are
            // consumed rather than left unread.
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
        }
    }
    #endregion

    #region Messages_59770
    /// <summary>
    /// Reply to CrossChatReq with the error code and a chat count on field 1.
    /// </summary>
    public sealed class CrossChatAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        public int chatCount { get; set; } = default(int);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
            // A count of 0 is omitted and reads back as 0.
            if (chatCount != default(int)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt32(chatCount);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            errCode = default(int);
            // Both fields reset before reading so a reused reply does not keep a stale count.
            chatCount = default(int);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    chatCount = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
            chatCount = default(int);
        }
    }
    #endregion

    #region Messages_59771
    /// <summary>
    /// Request with no fields for CrossChatCountAck; it encodes to nothing and skips any tag it is
    /// given.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("CrossChatCountAck")]
    public sealed class CrossChatCountReq : global::GARBEZO.Google.Protobuf.IRequest {

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {

            // Every tag goes to the default branch, because this message defines no fields.
            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
        }
    }
    #endregion

    #region Messages_59772
    /// <summary>
    /// Reply to CrossChatCountReq with the error code, a chat count on field 1 and a 64-bit chat
    /// time on field 2.
    /// </summary>
    public sealed class CrossChatCountAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        public int chatCount { get; set; } = default(int);

        public long chatTime { get; set; } = default(long);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
            if (chatCount != default(int)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt32(chatCount);
            }
            // Tag 16 is field 2 as a varint, read with ReadInt64; zero is omitted.
            if (chatTime != default(long)) {
                writer.WriteTag(16);  // 16/8
                writer.WriteInt64(chatTime);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            errCode = default(int);
            chatCount = default(int);
            // All three fields return to zero first, so only the fields present in the stream are
            // set.
            chatTime = default(long);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    chatCount = reader.ReadInt32();
                    break;
                case 16:
                    chatTime = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
            chatCount = default(int);
            chatTime = default(long);
        }
    }
    #endregion

    #region Messages_59780
    /// <summary>
    /// Notification with a list of chat rooms and a fullUpdate flag; each room travels as its own
    /// tag-10 block.
    /// </summary>
    public sealed class ChatRoomNtf : global::GARBEZO.Google.Protobuf.IMessage {
        public List<alteria.ChatRoom> rooms { get; private set; } = new List<alteria.ChatRoom> {};

        public bool fullUpdate { get; set; } = default(bool);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // The list is not packed: every room repeats tag 10. A null element still writes the
            // tag and an empty block, which decodes back as an empty ChatRoom rather than null.
            foreach (alteria.ChatRoom v in rooms) {
                writer.WriteTag(10);  // 10/8
                writer.WriteMessageStart();
                if (v != null) { v.Encode(writer); }
                writer.WriteMessageEnd();
            }

            // The flag is written only when true, so false and absent look the same.
            if (fullUpdate != default(bool)) {
                writer.WriteTag(16);  // 16/8
                writer.WriteBool(fullUpdate);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // The list is cleared in place, because its setter is private.
            rooms.Clear();
            fullUpdate = default(bool);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 10:
                    // A fresh ChatRoom is made for every tag-10 field and added even when
                    // ReadMessageStart returns false, so the list has one entry per tag-10 field
                    // in the stream.
                    alteria.ChatRoom item = default(alteria.ChatRoom);
                    item = new alteria.ChatRoom();
                    if(reader.ReadMessageStart()) {
                        item.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                    rooms.Add(item);
                    break;
                case 16:
                    // Tag 16 is field 2 as a varint, read as a bool.
                    fullUpdate = reader.ReadBool();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            rooms.Clear();
            fullUpdate = default(bool);
        }
    }
    #endregion

    #region Messages_59781
    /// <summary>
    /// Notification naming a deleted chat room on field 1; an empty name is not sent.
    /// </summary>
    public sealed class ChatRoomDelNtf : global::GARBEZO.Google.Protobuf.IMessage {
        public string roomName { get; set; } = "";

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (!string.IsNullOrEmpty(roomName)) {
                writer.WriteTag(10);  // 10/8
                writer.WriteString(roomName);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // Reset to "" so that an empty notification yields an empty name rather than the
            // previous one.
            roomName = "";

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 10:
                    roomName = reader.ReadString();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            roomName = "";
        }
    }
    #endregion

    #region Messages_59782
    /// <summary>
    /// Notification mapping string keys to nested Content values; each pair is a tag-10 entry block
    /// with the key on field 1 and the value on field 2.
    /// </summary>
    public sealed class BroadcastMapsNtf : global::GARBEZO.Google.Protobuf.IMessage {
        public Dictionary<string, alteria.Content> content { get; private set; } = new Dictionary<string, alteria.Content> {};

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            foreach (KeyValuePair<string, alteria.Content> kv in content) {
                writer.WriteTag(10);  // 10/8
                writer.WriteMessageStart();
                // An empty key is left out of the entry and decodes back as "", since k starts as
                // "".
                if (kv.Key != "") {
                    writer.WriteTag(10);  // 10/8
                    writer.WriteString(kv.Key);
                }
                // A null value is left out; the entry then holds only the key and decodes with a
                // null value.
                if (kv.Value != default(alteria.Content)) {
                    writer.WriteTag(18);  // 18/8
                    // The value is a block inside the entry block, written by Content.Encode.
                    writer.WriteMessageStart();
                    if (kv.Value != null) { kv.Value.Encode(writer); }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            content.Clear();

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 10:
                    if (reader.ReadMessageStart()) {
                        // k starts as "" and v as null, so an entry without field 1 is stored
                        // under "" and one without field 2 stores null.
                        string k = "";
                        alteria.Content v = default(alteria.Content);

                        uint num2;
                        while ((num2 = reader.ReadTag()) != 0) {
                            switch (num2) {
                            case 10:
                                k = reader.ReadString();
                                break;
                            case 18:
                                // Tag 18 is field 2, length-delimited (2 << 3 | 2); the Content is
                                // created before ReadMessageStart, so a tag-18 field always yields
                                // a non-null value.
                                v = new alteria.Content();
                                if(reader.ReadMessageStart()) {
                                    v.Decode(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // Add throws on a repeated key, including two entries that both omit their
                        // key and so both map to "".
                        content.Add(k, v);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            content.Clear();
        }
    }
    #endregion

    #region Messages_59783
    /// <summary>
    /// Notification carrying a 64-bit unmute time on field 1; a zero time is omitted and reads back
    /// as 0.
    /// </summary>
    public sealed class ChatMuteNtf : global::GARBEZO.Google.Protobuf.IMessage {
        public long unmuteTime { get; set; } = default(long);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (unmuteTime != default(long)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt64(unmuteTime);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // Reset to 0 before reading so that an empty notification gives unmuteTime 0.
            unmuteTime = default(long);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8:
                    unmuteTime = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            unmuteTime = default(long);
        }
    }
    #endregion

    #region Messages_59827
    /// <summary>
    /// Request that reports the head of a target player given as a 64-bit id; ResponseType pairs it
    /// with AccuseHeadAck.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("AccuseHeadAck")]
    public sealed class AccuseHeadReq : global::GARBEZO.Google.Protobuf.IRequest {
        public long targetPlayer { get; set; } = default(long);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // A zero target id is omitted, so such a request encodes to nothing.
            if (targetPlayer != default(long)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt64(targetPlayer);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            targetPlayer = default(long);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8:
                    targetPlayer = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            targetPlayer = default(long);
        }
    }
    #endregion

    #region Messages_59828
    /// <summary>
    /// Reply to AccuseHeadReq with only the error code on field 1004.
    /// </summary>
    public sealed class AccuseHeadAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            // Only a non-zero code is sent; an empty reply decodes to errCode 0.
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            errCode = default(int);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
        }
    }
    #endregion

    #region Messages_59829
    /// <summary>
    /// Request to mute the player with the given 64-bit id; ResponseType pairs it with
    /// PlayerMuteAck.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("PlayerMuteAck")]
    public sealed class PlayerMuteReq : global::GARBEZO.Google.Protobuf.IRequest {
        public long targetID { get; set; } = default(long);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (targetID != default(long)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt64(targetID);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            // Reset first so that an empty stream leaves targetID at 0.
            targetID = default(long);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8:
                    targetID = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            targetID = default(long);
        }
    }
    #endregion

    #region Messages_59830
    /// <summary>
    /// Reply to PlayerMuteReq with the error code and the target id on field 1.
    /// </summary>
    public sealed class PlayerMuteAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        public long targetID { get; set; } = default(long);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
            // Field 1 as a 64-bit varint, omitted when zero.
            if (targetID != default(long)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt64(targetID);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            errCode = default(int);
            targetID = default(long);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    targetID = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
            targetID = default(long);
        }
    }
    #endregion

    #region Messages_59832
    /// <summary>
    /// Request with no fields for PlayerChatBlockListAck; it writes nothing and skips any tag it
    /// decodes.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("PlayerChatBlockListAck")]
    public sealed class PlayerChatBlockListReq : global::GARBEZO.Google.Protobuf.IRequest {

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
        }
    }
    #endregion

    #region Messages_59833
    /// <summary>
    /// Reply with the error code and a packed list of 64-bit player ids on field 1.
    /// </summary>
    public sealed class PlayerChatBlockListAck : global::GARBEZO.Google.Protobuf.IResponse {
        public int errCode { get; set; } = default(int);

        public List<long> players { get; private set; } = new List<long> {};

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (errCode != default(int)) {
                writer.WriteTag(8032);  // 8032/8
                writer.WriteInt32(errCode);
            }
            // As with shopIds, the list block is written even when empty, after errCode; for
            // example, [11, 12] becomes tag 10 and a block holding the varints 11 and 12.
            writer.WriteTag(10);  // 10/8
            writer.WriteMessageStart();
            foreach (long v in players) {
                writer.WriteInt64(v);
            }
            writer.WriteMessageEnd();
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            errCode = default(int);
            // Cleared in place, because the setter is private; several tag-10 blocks append to the
            // same list.
            players.Clear();

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 10:
                    if (reader.ReadMessageStart()) {
                        // Ids are read until the block's limit is reached; if ReadMessageStart
                        // returns false, no ids are read.
                        while (!reader.ReachedLimit) {
                            long item = reader.ReadInt64();
                            players.Add(item);
                        }
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            errCode = default(int);
            players.Clear();
        }
    }
    #endregion

    #region Messages_59834
    /// <summary>
    /// Request to apply a block action to a target player; ResponseType pairs it with
    /// PlayerChatBlockAck.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("PlayerChatBlockAck")]
    public sealed class PlayerChatBlockReq : global::GARBEZO.Google.Protobuf.IRequest {
        public long targetID { get; set; } = default(long);

        public alteria.ChatBlockAction action { get; set; } = default(alteria.ChatBlockAction);

        // 编码
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer) {
            if (targetID != default(long)) {
                writer.WriteTag(8);  // 8/8
                writer.WriteInt64(targetID);
            }
            // The action goes out as its int value on field 2; an action whose value is 0 is not
            // written and decodes as the default.
            if (action != default(alteria.ChatBlockAction)) {
                writer.WriteTag(16);  // 16/8
                writer.WriteEnum((int)action);
            }
        }
        // 解码
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader) {
            targetID = default(long);
            action = default(alteria.ChatBlockAction);

            uint num;
            while ((num = reader.ReadTag()) != 0) {
                switch (num) {
                case 8:
                    targetID = reader.ReadInt64();
                    break;
                case 16:
                    // Any int read here is cast to ChatBlockAction, including values without a
                    // named member.
                    action = ((alteria.ChatBlockAction)reader.ReadEnum());
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        // 重置为初始状态
        public void Reset() {
            targetID = default(long);
            action = default(alteria.ChatBlockAction);
        }
    }
    #endregion
}
