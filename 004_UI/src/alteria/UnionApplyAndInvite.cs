/*
 * Defines the request, response and notification messages for union quick-join, join applications,
 * recruitment and invitations, each serialized by hand through the GARBEZO CodedOutputStream and
 * CodedInputStream. Each Req class carries a ResponseType attribute naming its Ack class, every
 * Ack carries an errCode, and the two Ntf classes implement only IMessage. All classes share one
 * pattern: Encode writes each scalar only when it differs from its default, Decode resets every
 * field and then reads tags until ReadTag returns 0, and Reset restores the same defaults Decode
 * starts from. Tags follow the protobuf rule (field << 3) | wire type, so the case labels, not the
 * 字段 labels, fix the wire layout.
 */
namespace alteria {

	/***
	 * @Desc:待加入的联盟列表申请记录响应
	 */
	public sealed class UnionApplyRecordAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Sent under tag 0x1f60, which is field 1004 with wire type 0 (8032 &gt;&gt; 3 = 1004,
		/// 8032 &amp; 7 = 0). This high number leaves the low field numbers free for the payload. A
		/// value of 0 is never written, so a receiver cannot tell an explicit 0 from an absent
		/// field.
		/// </summary>
		public int errCode { get; set; }
		/// <summary>
		/// Writes errCode first, then one separately tagged, length-delimited entry for each
		/// element of result, in list order.
		/// </summary>
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

		    // 字段 2: result
			foreach(var element in result){
				// Tag 0x0a is field 1 with wire type 2 (10 = 1*8 + 2). Each UnionInfo gets its own
				// tag, so a list of three produces three tagged entries rather than one shared
				// block.
				writer.WriteTag(0x00000000000000au);
					writer.WriteMessageStart();
					// A null element still gets an empty start/end pair. Decode turns that pair
					// into a default-constructed UnionInfo, so a null does not come back as null
					// after a round trip.
					if (element != null)
					{
						element.Encode(writer);
					}
					writer.WriteMessageEnd();
			}

		}

		/// <summary>
		/// Overwrites this instance in place. All fields are reset first so that values from an
		/// earlier use cannot survive into a message that omits them.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			// The list is cleared rather than replaced because its setter is private. A caller
			// holding a reference to result sees the new contents.
			result.Clear();

		    // A tag of 0 ends the loop. Fields may arrive in any order, and each case sets only
		    // its own property.
		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						// Any tag without a case is skipped rather than treated as an error. This
						// includes a known field number sent with a different wire type, because
						// the switch compares the whole tag.
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

				    case 0x00000000000000au:
				    {
				        UnionInfo element = null;
				        // A new UnionInfo is created for every occurrence of tag 0x0a, so repeated
				        // entries are appended in wire order.
				        element = new UnionInfo();
				
				        if (reader.ReadMessageStart())
				        {
				            element.Decode(reader);
					        reader.ReadMessageEnd(false);
				        }
				        // The element is added even when ReadMessageStart returns false. In that
				        // case it stays default-constructed.
				        result.Add(element);
				        break;
				    }

				}
				
				tag = reader.ReadTag();
			}
		}

		/// <summary>
		/// Must clear the same members, to the same defaults, as the start of Decode. A reset
		/// message therefore encodes to errCode being absent and no result entries.
		/// </summary>
		public void Reset()
		{
			errCode = 0;
			result.Clear();
		}

		/// <summary>
		/// Created once by the initializer and never reassigned in this class, so it is never null
		/// and Encode can iterate it without a check.
		/// </summary>
		public global::System.Collections.Generic.List<UnionInfo> result { get; private set; } = new global::System.Collections.Generic.List<UnionInfo>();
	}
}
namespace alteria {

	/***
	 *  @Desc：确认加入工会公会请求
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("QuickJoinUnionAck")]
	public sealed class QuickJoinUnionReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Field 1, varint, tag 0x08. As with every scalar in these classes, 0 is omitted on encode
		/// and comes back as 0 on decode.
		/// </summary>
		public long playerID { get; set; }
		public int serverID { get; set; }
		public long cityID { get; set; }
		public long power { get; set; }
		// @Desc:海域
		public SeaAreaFlag seaArea { get; set; }
		/// <summary>
		/// Writes the five scalars in field order. Each uses a varint tag of field*8: 0x08, 0x10,
		/// 0x18, 0x20 and 0x28. For example, power = 1500 becomes tag 0x20 followed by the varint
		/// 1500, while power = 0 writes nothing.
		/// </summary>
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: playerID
			if (playerID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(playerID);
			}

			// 字段 2: serverID
			if (serverID != 0) {
				writer.WriteTag(0x000000000010u);
				writer.WriteInt32(serverID);
			}

			// 字段 3: cityID
			if (cityID != 0) {
				writer.WriteTag(0x000000000018u);
				writer.WriteInt64(cityID);
			}

			// 字段 4: power
			if (power != 0) {
				writer.WriteTag(0x000000000020u);
				writer.WriteInt64(power);
			}

			// 字段 5: seaArea
			if (seaArea != default(SeaAreaFlag)) {
				// default(SeaAreaFlag) is the enum's zero value. A seaArea equal to that member is
				// never sent, and the receiver restores it from the reset at the start of Decode.
				writer.WriteTag(0x000000000028u);
				writer.WriteEnum((int)seaArea);
			}

		}

		/// <summary>
		/// A scalar tag that appears more than once keeps the last value read.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			playerID = 0;
			serverID = 0;
			cityID = 0;
			power = 0;
			seaArea = default(SeaAreaFlag);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: playerID
						playerID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 2: serverID
						serverID = reader.ReadInt32();
						break;
					}

					case 0x000000000018u:
					{
						// 字段 3: cityID
						cityID = reader.ReadInt64();
						break;
					}

					case 0x000000000020u:
					{
						// 字段 4: power
						power = reader.ReadInt64();
						break;
					}

					// The int from ReadEnum is cast without a range check. A number that names no
					// SeaAreaFlag member is kept as that raw value rather than rejected.
					case 0x000000000028u:
					{
						// 字段 5: seaArea
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		/// <summary>
		/// A reset request encodes to zero bytes, since every field is back at its default.
		/// </summary>
		public void Reset()
		{
			playerID = 0;
			serverID = 0;
			cityID = 0;
			power = 0;
			seaArea = default(SeaAreaFlag);
		}
	}
}
namespace alteria {

	/***
	 *  @Desc：确认加入工会公会回复
	 */
	public sealed class QuickJoinUnionAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Field 1004 (tag 0x1f60), the same tag every errCode in this namespace uses.
		/// </summary>
		public int errCode { get; set; }
		/// <summary>
		/// Field 1 (tag 0x08), even though errCode is declared and written first. The two cannot
		/// collide because errCode sits at field 1004.
		/// </summary>
		public long unionID { get; set; }
		/// <summary>
		/// false is omitted and Decode starts from false, so either value round-trips.
		/// </summary>
		public bool isCreated { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

			// 字段 2: unionID
			if (unionID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(unionID);
			}

			// 字段 3: isCreated
			if (isCreated != default(bool)) {
				writer.WriteTag(0x000000000010u);
				writer.WriteBool(isCreated);
			}

		}

		/// <summary>
		/// Cases are matched by tag, not by position. A reply whose unionID arrives before errCode
		/// decodes to the same result.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			unionID = 0;
			isCreated = default(bool);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

					case 0x000000000008u:
					{
						// 字段 2: unionID
						unionID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 3: isCreated
						isCreated = reader.ReadBool();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			errCode = 0;
			unionID = 0;
			isCreated = default(bool);
		}
	}
}
namespace alteria {

	/***
	 *  @Desc：取消申请加入公会请求
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("CancelApplyJoinUnionAck")]
	public sealed class CancelApplyJoinUnionReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Field 1, varint (0x08). playerID below is field 2 (0x10).
		/// </summary>
		public long unionID { get; set; }
		public long playerID { get; set; }
		/// <summary>
		/// A request with both IDs at 0 encodes to zero bytes.
		/// </summary>
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: unionID
			if (unionID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(unionID);
			}

			// 字段 2: playerID
			if (playerID != 0) {
				writer.WriteTag(0x000000000010u);
				writer.WriteInt64(playerID);
			}

		}

		/// <summary>
		/// Both IDs are zeroed first, so an ID missing from the input reads as 0, not as a leftover
		/// value.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			unionID = 0;
			playerID = 0;

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: unionID
						unionID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 2: playerID
						playerID = reader.ReadInt64();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			unionID = 0;
			playerID = 0;
		}
	}
}
namespace alteria {

	/***
	 *  @Desc：取消加入工会公会回复
	 */
	public sealed class CancelApplyJoinUnionAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		/// <summary>
		/// Tag 0x08 here is the same tag QuickJoinUnionAck uses for its unionID. Each class has its
		/// own switch, so equal tags in different classes do not interact.
		/// </summary>
		public long unionID { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

			// 字段 2: unionID
			if (unionID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(unionID);
			}

		}

		/// <summary>
		/// Decodes errCode from field 1004 and unionID from field 1. Other tags are skipped.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			unionID = 0;

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

					case 0x000000000008u:
					{
						// 字段 2: unionID
						unionID = reader.ReadInt64();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			errCode = 0;
			unionID = 0;
		}
	}
}
namespace alteria {

	/***
	 *  @Desc：处理工会申请请求
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("HandleUnionApplyAck")]
	public sealed class HandleUnionApplyReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Fields 1 to 3 all use varints, with tags 0x08, 0x10 and 0x18.
		/// </summary>
		public long playerID { get; set; }
		public long targetPlayerID { get; set; }
		/// <summary>
		/// Sent as field 3 only when true. A request with isAgree = false carries no field 3 at
		/// all, and the receiver reads false from the reset.
		/// </summary>
		public bool isAgree { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: playerID
			if (playerID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(playerID);
			}

			// 字段 2: targetPlayerID
			if (targetPlayerID != 0) {
				writer.WriteTag(0x000000000010u);
				writer.WriteInt64(targetPlayerID);
			}

			// 字段 3: isAgree
			if (isAgree != default(bool)) {
				writer.WriteTag(0x000000000018u);
				writer.WriteBool(isAgree);
			}

		}

		/// <summary>
		/// Resets all three fields before reading, so isAgree is false unless a 0x18 tag with a
		/// true value arrives.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			playerID = 0;
			targetPlayerID = 0;
			isAgree = default(bool);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: playerID
						playerID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 2: targetPlayerID
						targetPlayerID = reader.ReadInt64();
						break;
					}

					case 0x000000000018u:
					{
						// 字段 3: isAgree
						isAgree = reader.ReadBool();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			playerID = 0;
			targetPlayerID = 0;
			isAgree = default(bool);
		}
	}
}
namespace alteria {

	/***
	 *  @Desc：处理工会申请回复
	 */
	public sealed class HandleUnionApplyAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		/// <summary>
		/// targetPlayerID is field 2 (0x10) in HandleUnionApplyReq but field 1 (0x08) here. Tags
		/// must be matched per class, not by property name.
		/// </summary>
		public long targetPlayerID { get; set; }
		public bool isAgree { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

			// 字段 2: targetPlayerID
			if (targetPlayerID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(targetPlayerID);
			}

			// 字段 3: isAgree
			if (isAgree != default(bool)) {
				writer.WriteTag(0x000000000010u);
				writer.WriteBool(isAgree);
			}

		}

		/// <summary>
		/// isAgree is read from tag 0x10 here, not the 0x18 used in the request.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			targetPlayerID = 0;
			isAgree = default(bool);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

					case 0x000000000008u:
					{
						// 字段 2: targetPlayerID
						targetPlayerID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 3: isAgree
						isAgree = reader.ReadBool();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			errCode = 0;
			targetPlayerID = 0;
			isAgree = default(bool);
		}
	}
}
namespace alteria {

	/***
	 * @Desc:公会推荐玩家请求(目前是邀请界面和推荐界面共用)
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("UnionRecommendPlayerAck")]
	public sealed class UnionRecommendPlayerReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		// @Desc:海域
		public SeaAreaFlag seaArea { get; set; }
		/// <summary>
		/// The single field is optional. With seaArea at its zero value the request body is empty.
		/// </summary>
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: seaArea
			if (seaArea != default(SeaAreaFlag)) {
				writer.WriteTag(0x000000000008u);
				writer.WriteEnum((int)seaArea);
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			seaArea = default(SeaAreaFlag);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: seaArea
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			seaArea = default(SeaAreaFlag);
		}
	}
}
namespace alteria {

	/***
	 * @Desc:公会推荐玩家响应(目前是邀请界面和推荐界面共用)
	 */
	public sealed class UnionRecommendPlayerAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		/// <summary>
		/// Writes errCode, then one block holding all playerIDs, then one tagged entry for each
		/// invite.
		/// </summary>
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

			// 字段 2: playerIDs
			if (playerIDs != null)
			{
				// Field 1, wire type 2 (0x0a). All IDs go inside a single start/end pair as
				// consecutive int64 varints, unlike invites, which tags each element. playerIDs is
				// never null, so this tag and an empty pair are written even when the list is
				// empty.
				writer.WriteTag(0x00000000000000au);
				writer.WriteMessageStart();
				foreach (var element in playerIDs)
				{
					writer.WriteInt64(element);
				}

				writer.WriteMessageEnd();
			}

			// 字段 3: invites
			foreach(var element in invites){
				// Tag 0x12 is field 2 with wire type 2 (18 = 2*8 + 2). A null UnionPlayer still
				// writes an empty pair.
				writer.WriteTag(0x000000000000012u);
					writer.WriteMessageStart();
					if (element != null)
					{
						element.Encode(writer);
					}
					writer.WriteMessageEnd();
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			playerIDs.Clear();
			invites.Clear();

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

				    case 0x00000000000000au:
				    {
				        // Reads int64 values until the nested limit is reached, so an empty block
				        // adds nothing. A second block with the same tag appends to the IDs
				        // already read.
				        if (reader.ReadMessageStart())
				        {
				            while (!reader.ReachedLimit)
				            {
				                var element = reader.ReadInt64();
				                playerIDs.Add(element);
				            }
					        reader.ReadMessageEnd(false);
				        }
				        break;
				    }

				    case 0x000000000000012u:
				    {
				        UnionPlayer element = null;
				        // One UnionPlayer is added for every 0x12 tag, left empty if no body could
				        // be opened.
				        element = new UnionPlayer();
				
				        if (reader.ReadMessageStart())
				        {
				            element.Decode(reader);
					        reader.ReadMessageEnd(false);
				        }
				        invites.Add(element);
				        break;
				    }

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			errCode = 0;
			playerIDs.Clear();
			invites.Clear();
		}

		/// <summary>
		/// Both lists are created once and only cleared, never reassigned. References taken before
		/// Decode still point at the live lists.
		/// </summary>
		public global::System.Collections.Generic.List<long> playerIDs { get; private set; } = new global::System.Collections.Generic.List<long>();
		public global::System.Collections.Generic.List<UnionPlayer> invites { get; private set; } = new global::System.Collections.Generic.List<UnionPlayer>();
	}
}
namespace alteria {

	/***
	 * @Desc:公会开启招募
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("UnionOpenRecruitAck")]
	public sealed class UnionOpenRecruitReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		public long playerID { get; set; }
		// @Desc:海域
		public SeaAreaFlag seaArea { get; set; }
		/// <summary>
		/// Writes playerID as field 1 and seaArea as field 2, each only when non-zero.
		/// </summary>
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: playerID
			if (playerID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(playerID);
			}

			// 字段 2: seaArea
			if (seaArea != default(SeaAreaFlag)) {
				// seaArea is field 2 (0x10) here, but field 5 in QuickJoinUnionReq and field 1 in
				// UnionRecommendPlayerReq. Its tag depends on the class.
				writer.WriteTag(0x000000000010u);
				writer.WriteEnum((int)seaArea);
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			playerID = 0;
			seaArea = default(SeaAreaFlag);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: playerID
						playerID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 2: seaArea
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			playerID = 0;
			seaArea = default(SeaAreaFlag);
		}
	}
}
namespace alteria {

	/***
	 * @Desc:公会开启招募
	 */
	public sealed class UnionOpenRecruitAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Only errCode is carried. A reply with errCode 0 encodes to zero bytes.
		/// </summary>
		public int errCode { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			// Set to 0 before reading, so a reply without tag 0x1f60 decodes as errCode 0.
			errCode = 0;

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			errCode = 0;
		}
	}
}
namespace alteria {

	/***
	 * @Desc:实时拉取联盟邀请 来自UnionQueryPlayerInviteJoinUnionReq
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("PullUnionInvitesAck")]
	public sealed class PullUnionInvitesReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Field 1, varint (0x08). seaArea follows as field 2 (0x10).
		/// </summary>
		public long unionID { get; set; }
		// @Desc:海域
		public SeaAreaFlag seaArea { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: unionID
			if (unionID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(unionID);
			}

			// 字段 2: seaArea
			if (seaArea != default(SeaAreaFlag)) {
				writer.WriteTag(0x000000000010u);
				writer.WriteEnum((int)seaArea);
			}

		}

		/// <summary>
		/// Both fields are reset first. A request carrying only seaArea leaves unionID at 0.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			unionID = 0;
			seaArea = default(SeaAreaFlag);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: unionID
						unionID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 2: seaArea
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			unionID = 0;
			seaArea = default(SeaAreaFlag);
		}
	}
}
namespace alteria {

	/***
	 *  @Desc：邀请加入工会公会请求
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("UnionInviteAck")]
	public sealed class UnionInviteReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Fields 1 to 3 are varints with tags 0x08, 0x10 and 0x18. Field 4 is the targetPlayerIDs
		/// block and field 5 is seaArea.
		/// </summary>
		public long unionID { get; set; }
		public long playerID { get; set; }
		public int serverID { get; set; }
		public SeaAreaFlag seaArea { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: unionID
			if (unionID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(unionID);
			}

			// 字段 2: playerID
			if (playerID != 0) {
				writer.WriteTag(0x000000000010u);
				writer.WriteInt64(playerID);
			}

			// 字段 3: serverID
			if (serverID != 0) {
				writer.WriteTag(0x000000000018u);
				writer.WriteInt32(serverID);
			}

			// 字段 4: targetPlayerIDs
			if (targetPlayerIDs != null)
			{
				// Field 4, wire type 2 (0x22 = 4*8 + 2). All targets go into one block: targets
				// [7, 9] give tag 0x22, the start, the varints 7 and 9, then the end. The block is
				// written even for an empty list.
				writer.WriteTag(0x000000000022u);
				writer.WriteMessageStart();
				foreach (var element in targetPlayerIDs)
				{
					writer.WriteInt64(element);
				}

				writer.WriteMessageEnd();
			}

			// 字段 5: seaArea
			if (seaArea != default(SeaAreaFlag)) {
				writer.WriteTag(0x000000000028u);
				writer.WriteEnum((int)seaArea);
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			unionID = 0;
			playerID = 0;
			serverID = 0;
			// Cleared together with the scalars, so a reused request does not keep target IDs from
			// its previous decode.
			targetPlayerIDs.Clear();
			seaArea = default(SeaAreaFlag);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: unionID
						unionID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 2: playerID
						playerID = reader.ReadInt64();
						break;
					}

					case 0x000000000018u:
					{
						// 字段 3: serverID
						serverID = reader.ReadInt32();
						break;
					}

				    case 0x000000000022u:
				    {
				        // Appends every int64 found before the block's limit. Two 0x22 blocks in
				        // one message give one combined list.
				        if (reader.ReadMessageStart())
				        {
				            while (!reader.ReachedLimit)
				            {
				                var element = reader.ReadInt64();
				                targetPlayerIDs.Add(element);
				            }
					        reader.ReadMessageEnd(false);
				        }
				        break;
				    }

					case 0x000000000028u:
					{
						// 字段 5: seaArea
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			unionID = 0;
			playerID = 0;
			serverID = 0;
			targetPlayerIDs.Clear();
			seaArea = default(SeaAreaFlag);
		}

		/// <summary>
		/// Never null and only cleared, which is why Encode's null check always passes.
		/// </summary>
		public global::System.Collections.Generic.List<long> targetPlayerIDs { get; private set; } = new global::System.Collections.Generic.List<long>();
	}
}
namespace alteria {

	/***
	 *  @Desc：邀请加入工会公会回复
	 */
	public sealed class UnionInviteAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// The only scalar in the reply. The other field is the list of player IDs below.
		/// </summary>
		public int errCode { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

			// 字段 2: targetPlayerIDs
			if (targetPlayerIDs != null)
			{
				// Uses the same one-block int64 layout as UnionInviteReq's targets, but under tag
				// 0x0a (field 1) instead of 0x22.
				writer.WriteTag(0x00000000000000au);
				writer.WriteMessageStart();
				foreach (var element in targetPlayerIDs)
				{
					writer.WriteInt64(element);
				}

				writer.WriteMessageEnd();
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			targetPlayerIDs.Clear();

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

				    case 0x00000000000000au:
				    {
				        if (reader.ReadMessageStart())
				        {
				            // Reads int64 values until the nested limit is reached. An empty block
				            // leaves targetPlayerIDs empty.
				            while (!reader.ReachedLimit)
				            {
				                var element = reader.ReadInt64();
				                targetPlayerIDs.Add(element);
				            }
					        reader.ReadMessageEnd(false);
				        }
				        break;
				    }

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			errCode = 0;
			targetPlayerIDs.Clear();
		}

		public global::System.Collections.Generic.List<long> targetPlayerIDs { get; private set; } = new global::System.Collections.Generic.List<long>();
	}
}
namespace alteria {

	/***
	 *  @Desc：邀请加入工会公会通知
	 */
	public sealed class UnionInviteNtf : global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Field 1, varint (0x08). The class implements only IMessage and has no ResponseType
		/// attribute, so it is not paired with a request the way the Req classes are.
		/// </summary>
		public long unionID { get; set; }
		// @Desc:公会ID集合 当BIJoinType_Recommend时为list
		public BIJoinType bIJoinType { get; set; }
		/// <summary>
		/// Field 4, varint (0x20). It is omitted when 0.
		/// </summary>
		public long invitePlayerId { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: unionID
			if (unionID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(unionID);
			}

			// 字段 2: unionIDs
			if (unionIDs != null)
			{
				// Field 2, wire type 2 (0x12). All union IDs are written as consecutive int64
				// varints inside one pair, and the pair is written even when unionIDs is empty.
				writer.WriteTag(0x000000000012u);
				writer.WriteMessageStart();
				foreach (var element in unionIDs)
				{
					writer.WriteInt64(element);
				}

				writer.WriteMessageEnd();
			}

			// 字段 3: bIJoinType
			if (bIJoinType != default(BIJoinType)) {
				// Field 3, varint (0x18). The enum's zero member is never sent.
				writer.WriteTag(0x000000000018u);
				writer.WriteEnum((int)bIJoinType);
			}

			// 字段 4: invitePlayerId
			if (invitePlayerId != 0) {
				writer.WriteTag(0x000000000020u);
				writer.WriteInt64(invitePlayerId);
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			unionID = 0;
			unionIDs.Clear();
			bIJoinType = default(BIJoinType);
			invitePlayerId = 0;

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: unionID
						unionID = reader.ReadInt64();
						break;
					}

				    case 0x000000000012u:
				    {
				        // Each 0x12 block is read up to its limit and appended to unionIDs. The
				        // list was cleared at the start of Decode.
				        if (reader.ReadMessageStart())
				        {
				            while (!reader.ReachedLimit)
				            {
				                var element = reader.ReadInt64();
				                unionIDs.Add(element);
				            }
					        reader.ReadMessageEnd(false);
				        }
				        break;
				    }

					case 0x000000000018u:
					{
						// 字段 3: bIJoinType
						bIJoinType = (BIJoinType)reader.ReadEnum();
						break;
					}

					case 0x000000000020u:
					{
						// 字段 4: invitePlayerId
						invitePlayerId = reader.ReadInt64();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			unionID = 0;
			unionIDs.Clear();
			bIJoinType = default(BIJoinType);
			invitePlayerId = 0;
		}

		/// <summary>
		/// Created once and never reassigned, so Encode and Decode can use it without a null check.
		/// </summary>
		public global::System.Collections.Generic.List<long> unionIDs { get; private set; } = new global::System.Collections.Generic.List<long>();
	}
}
namespace alteria {

	/***
	 * @Desc:取消邀请入盟
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("UnionCancelInviteAck")]
	public sealed class UnionCancelInviteReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		public long playerID { get; set; }
		public long targetPlayerID { get; set; }
		/// <summary>
		/// Writes playerID as field 1 and targetPlayerID as field 2. An all-zero request is empty
		/// on the wire.
		/// </summary>
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: playerID
			if (playerID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(playerID);
			}

			// 字段 2: targetPlayerID
			if (targetPlayerID != 0) {
				writer.WriteTag(0x000000000010u);
				writer.WriteInt64(targetPlayerID);
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			playerID = 0;
			targetPlayerID = 0;

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: playerID
						playerID = reader.ReadInt64();
						break;
					}

					case 0x000000000010u:
					{
						// 字段 2: targetPlayerID
						targetPlayerID = reader.ReadInt64();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			playerID = 0;
			targetPlayerID = 0;
		}
	}
}
namespace alteria {

	/***
	 * @Desc:取消邀请入盟
	 */
	public sealed class UnionCancelInviteAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		/// <summary>
		/// Field 1 (0x08) in this reply, while UnionCancelInviteReq sends targetPlayerID as field 2
		/// (0x10).
		/// </summary>
		public long targetPlayerID { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

			// 字段 2: targetPlayerID
			if (targetPlayerID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(targetPlayerID);
			}

		}

		/// <summary>
		/// Decodes errCode from 0x1f60 and targetPlayerID from 0x08. Everything else is skipped.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			targetPlayerID = 0;

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

					case 0x000000000008u:
					{
						// 字段 2: targetPlayerID
						targetPlayerID = reader.ReadInt64();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			errCode = 0;
			targetPlayerID = 0;
		}
	}
}
namespace alteria {

	/***
	 * *
	 * @Desc:取消邀请入盟通知
	 */
	public sealed class UnionCancelInviteNtf : global::GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// The only field, varint at tag 0x08. With unionID 0 the notification body is empty.
		/// </summary>
		public long unionID { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: unionID
			if (unionID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(unionID);
			}

		}

		/// <summary>
		/// Decoding empty input leaves unionID at the 0 set here.
		/// </summary>
		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			unionID = 0;

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: unionID
						unionID = reader.ReadInt64();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			unionID = 0;
		}
	}
}
namespace alteria {

	/***
	 * @Desc:玩家主动发起实时拉取工会邀请
	 */
	[global::GARBEZO.Google.Protobuf.ResponseType("QueryPlayerInviteJoinUnionAck")]
	public sealed class QueryPlayerInviteJoinUnionReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
	{
		public long playerID { get; set; }
		/// <summary>
		/// Starts as "" so it is never null after construction, Decode or Reset. Encode skips both
		/// null and "", so a null assigned by a caller comes back as "" after a round trip.
		/// </summary>
		public string name { get; set; } = "";
		// @Desc:海域(保留)
		public SeaAreaFlag seaArea { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: playerID
			if (playerID != 0) {
				writer.WriteTag(0x000000000008u);
				writer.WriteInt64(playerID);
			}

			// 字段 2: name
			if (!global::System.String.IsNullOrEmpty(name)) {
				// Tag 0x12 is field 2 with wire type 2, so the name travels as a length-delimited
				// string.
				writer.WriteTag(0x000000000012u);
				writer.WriteString(name);
			}

			// 字段 3: seaArea
			if (seaArea != default(SeaAreaFlag)) {
				writer.WriteTag(0x000000000018u);
				writer.WriteEnum((int)seaArea);
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			playerID = 0;
			// Reset to "" rather than null, matching the initializer.
			name = "";
			seaArea = default(SeaAreaFlag);

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000000008u:
					{
						// 字段 1: playerID
						playerID = reader.ReadInt64();
						break;
					}

					case 0x000000000012u:
					{
						// 字段 2: name
						name = reader.ReadString();
						break;
					}

					case 0x000000000018u:
					{
						// 字段 3: seaArea
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					}

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			playerID = 0;
			name = "";
			seaArea = default(SeaAreaFlag);
		}
	}
}
namespace alteria {

	/***
	 * @Desc:玩家主动发起实时拉取工会邀请的响应
	 */
	public sealed class QueryPlayerInviteJoinUnionAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 字段 1: errCode
			if (errCode != 0) {
				writer.WriteTag(0x000000001f60u);
				writer.WriteInt32(errCode);
			}

			// 字段 2: playerIDs
			if (playerIDs != null)
			{
				// Field 1, wire type 2. All IDs go in one block that is written even when
				// playerIDs is empty.
				writer.WriteTag(0x00000000000000au);
				writer.WriteMessageStart();
				foreach (var element in playerIDs)
				{
					writer.WriteInt64(element);
				}

				writer.WriteMessageEnd();
			}

		}

		public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			playerIDs.Clear();

		    uint tag = reader.ReadTag();
		    while (tag != 0)
		    {
		        switch(tag)
				{
				    default:
						reader.SkipLastField();
						break;

					case 0x000000001f60u:
					{
						// 字段 1: errCode
						errCode = reader.ReadInt32();
						break;
					}

				    case 0x00000000000000au:
				    {
				        // Appends int64 values until the block's limit. Repeated blocks accumulate
				        // into the same list.
				        if (reader.ReadMessageStart())
				        {
				            while (!reader.ReachedLimit)
				            {
				                var element = reader.ReadInt64();
				                playerIDs.Add(element);
				            }
					        reader.ReadMessageEnd(false);
				        }
				        break;
				    }

				}
				
				tag = reader.ReadTag();
			}
		}

		public void Reset()
		{
			errCode = 0;
			playerIDs.Clear();
		}

		/// <summary>
		/// Initialized once with a private setter and only cleared afterwards, so it is never null.
		/// </summary>
		public global::System.Collections.Generic.List<long> playerIDs { get; private set; } = new global::System.Collections.Generic.List<long>();
	}
}
