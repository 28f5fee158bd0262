/*
 * Defines request, reply and notification messages for map marks, union map marks, memorial cards,
 * a daily reward and NPC lists, each serializing itself to and from a protobuf-style coded stream.
 * Encode writes scalar fields only when they differ from zero or empty. It writes nested messages
 * between WriteMessageStart and WriteMessageEnd, and id lists as one packed block. Decode first
 * resets every field, then reads tags until ReadTag yields 0, dispatching on the full tag value
 * and skipping unknown ones. Requests name their reply class through ResponseTypeAttribute,
 * replies carry errCode under tag 8032, and Reset restores the same defaults Decode starts from.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;


namespace alteria
{
	/// <summary>
	/// Reply holding a list of ids and an error code. Per the protobuf tag rule (field number
	/// shifted left 3, ORed with the wire type), tag 10 is field 1 length-delimited and tag 8032 is
	/// field 1004 varint. A zero errCode therefore never reaches the wire.
	/// </summary>
	public sealed class DelMapMarkAck : IResponse  {

	    public List<long> ids { get; private set; } = new List<long>();
		public int errCode { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			// errCode is written before the ids, but Decode matches by tag rather than position,
			// so wire order does not change the decoded result.
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
 			// Unlike the scalar fields, the id block is written even when the list is empty,
 			// giving a zero-length block; for ids {5, 7} it is tag 10, then a block holding the
 			// int64 values 5 and 7.
 			writer.WriteTag(10);
        	writer.WriteMessageStart();
        	foreach (long value in ids)
        	{
            	writer.WriteInt64(value);
        	}
        	writer.WriteMessageEnd();
		}

		public void Decode(CodedInputStream reader)
		{
			// Clearing the list and zeroing errCode before reading means a reused instance keeps
			// nothing from an earlier decode, and any field the sender skipped because it was zero
			// comes back as its default.
			ids.Clear();
			errCode = 0;
			uint tag;
			// ReadTag yields 0 when nothing is left to read, which is the only exit from this
			// loop.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
						{
							// The block is read value by value until the reader reports its limit
							// reached; if ReadMessageStart returns false, no value is read and
							// ReadMessageEnd is not called.
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									long value = reader.ReadInt64();
									// The list is cleared only before the loop, so if tag 10
									// arrives more than once the values of every block are
									// appended to the same list.
									ids.Add(value);
								}
								reader.ReadMessageEnd();
							}
							break;
						}
						
																		case 8032:
						{
							errCode = reader.ReadInt32();
							break;
						}
										default:
						// Any tag not listed, including a known field number sent with a different
						// wire type, is skipped, so the remaining fields still decode.
						reader.SkipLastField();
						break;
				}
			}
		}

		/// <summary>
		/// These defaults must stay identical to the ones at the top of Decode; a field added to
		/// the class needs resetting in both places.
		/// </summary>
		public void Reset() {
			ids.Clear();
			errCode = 0;
		}
	}






	/// <summary>
	/// The attribute links this request to its reply class by name, and nameof makes a rename of
	/// the reply class a compile error instead of a silent mismatch.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseTypeAttribute(nameof(alteria.UpdateMapMarkNameAndCfgAck))]
	public sealed class UpdateMapMarkNameAndCfgReq : IRequest {

		public long id { get; set; }
		public string name { get; set; } = "";
		public int cfgId { get; set; }
		public long playerID { get; set; }
		public Coord coord { get; set; }

		public void Encode(CodedOutputStream writer)
		{
						// Field layout: id is field 1 (int64), name field 2, cfgId field 3
						// (int32), playerID field 4 (int64), coord field 5. Zero or empty values
						// are omitted, so a receiver cannot tell 0 from absent.
						if (id != 0) {
				writer.WriteTag(8);
				writer.WriteInt64(id);
			}
			if (!string.IsNullOrEmpty(name)) {
				writer.WriteTag(18);
				writer.WriteString(name);
			}
			if (cfgId != 0) {
				writer.WriteTag(24);
				writer.WriteInt32(cfgId);
			}
			if (playerID != 0) {
				writer.WriteTag(32);
				writer.WriteInt64(playerID);
			}
 			// Tag 42 is field 5, length-delimited; the coordinate's own Encode writes inside the
 			// start/end pair, and a null coord leaves no trace on the wire.
 			if (coord != null) {
 				writer.WriteTag(42);
 				writer.WriteMessageStart();
 				if (coord != null) {
 				coord.Encode(writer);
 				}
 				writer.WriteMessageEnd();
 			}
		}

		public void Decode(CodedInputStream reader)
		{
			id = 0;
			name = "";
			cfgId = 0;
			playerID = 0;
			coord = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8:
						{
							id = reader.ReadInt64();
							break;
						}
																		case 18:
						{
							name = reader.ReadString();
							break;
						}
																		case 24:
						{
							cfgId = reader.ReadInt32();
							break;
						}
																		case 32:
						{
							playerID = reader.ReadInt64();
							break;
						}
										case 42:
						{
												// A new Coord is assigned before ReadMessageStart is
												// checked, so once tag 42 is seen coord is non-null
												// even if its block could not be opened, and then it
												// stays at its defaults.
												coord = new Coord();
						if (reader.ReadMessageStart()) {
						   coord.Decode(reader);
						   reader.ReadMessageEnd();
						}
												break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			id = 0;
			name = "";
			cfgId = 0;
			playerID = 0;
			coord = null;
		}
	}






	/// <summary>
	/// Reply with an error code and an optional mark record nested under tag 10; a null markData is
	/// omitted, so decoding leaves it null unless tag 10 was present.
	/// </summary>
	public sealed class UpdateMapMarkNameAndCfgAck : IResponse  {

		public int errCode { get; set; }
		public MapMarkData markData { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
 			if (markData != null) {
 				writer.WriteTag(10);
 				writer.WriteMessageStart();
 				if (markData != null) {
 				markData.Encode(writer);
 				}
 				writer.WriteMessageEnd();
 			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			markData = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
										case 10:
						{
												// As with the coordinate in the requests, markData
												// becomes non-null whenever tag 10 appears, whether
												// or not its block opens.
												markData = new MapMarkData();
						if (reader.ReadMessageStart()) {
						   markData.Decode(reader);
						   reader.ReadMessageEnd();
						}
												break;
						}
																		case 8032:
						{
							errCode = reader.ReadInt32();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			markData = null;
		}
	}






	/// <summary>
	/// Field numbers here skip 3: cfgId is 1, name 2, playerID 4 (tag 32), coord 5, serverId 6,
	/// sceneId 7 and showPos 8 (tag 66, length-delimited). A tag 24 arriving at this class goes to
	/// SkipLastField.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseTypeAttribute(nameof(alteria.CreateUnionMapMarkAck))]
	public sealed class CreateUnionMapMarkReq : IRequest {

		public int cfgId { get; set; }
		public string name { get; set; } = "";
		public long playerID { get; set; }
		public Coord coord { get; set; }
		public int serverId { get; set; }
		public long sceneId { get; set; }
		public string showPos { get; set; } = "";

		public void Encode(CodedOutputStream writer)
		{
						if (cfgId != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(cfgId);
			}
			if (!string.IsNullOrEmpty(name)) {
				writer.WriteTag(18);
				writer.WriteString(name);
			}
			if (playerID != 0) {
				writer.WriteTag(32);
				writer.WriteInt64(playerID);
			}
 			if (coord != null) {
 				writer.WriteTag(42);
 				writer.WriteMessageStart();
 				if (coord != null) {
 				coord.Encode(writer);
 				}
 				writer.WriteMessageEnd();
 			}
			if (serverId != 0) {
				writer.WriteTag(48);
				writer.WriteInt32(serverId);
			}
			if (sceneId != 0) {
				writer.WriteTag(56);
				writer.WriteInt64(sceneId);
			}
			// showPos is compared with IsNullOrEmpty, so null and "" both leave field 8 off the
			// wire and decode back as "".
			if (!string.IsNullOrEmpty(showPos)) {
				writer.WriteTag(66);
				writer.WriteString(showPos);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			cfgId = 0;
			name = "";
			playerID = 0;
			coord = null;
			serverId = 0;
			sceneId = 0;
			showPos = "";
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8:
						{
							cfgId = reader.ReadInt32();
							break;
						}
																		case 18:
						{
							name = reader.ReadString();
							break;
						}
																		case 32:
						{
							playerID = reader.ReadInt64();
							break;
						}
										case 42:
						{
												coord = new Coord();
						if (reader.ReadMessageStart()) {
						   coord.Decode(reader);
						   reader.ReadMessageEnd();
						}
												break;
						}
																		case 48:
						{
							serverId = reader.ReadInt32();
							break;
						}
																		case 56:
						{
							sceneId = reader.ReadInt64();
							break;
						}
																		case 66:
						{
							showPos = reader.ReadString();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			cfgId = 0;
			name = "";
			playerID = 0;
			coord = null;
			serverId = 0;
			sceneId = 0;
			showPos = "";
		}
	}






	/// <summary>
	/// Reply carrying only errCode: a result of 0 encodes to zero bytes, and decoding empty input
	/// leaves errCode at 0.
	/// </summary>
	public sealed class CreateUnionMapMarkAck : IResponse  {

		public int errCode { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8032:
						{
							errCode = reader.ReadInt32();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
		}
	}






	/// <summary>
	/// Notification carrying one mark record under tag 10; with updateMarkData null the encoding is
	/// empty and decoding it yields null again.
	/// </summary>
	public sealed class UpdateUnionMapMarkNtf : IMessage  {

	    public MapMarkData updateMarkData { get; set; }

		public void Encode(CodedOutputStream writer)
		{
 			if (updateMarkData != null) {
 				writer.WriteTag(10);
 				writer.WriteMessageStart();
 				if (updateMarkData != null) {
 				updateMarkData.Encode(writer);
 				}
 				writer.WriteMessageEnd();
 			}
		}

		public void Decode(CodedInputStream reader)
		{
			updateMarkData = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
										case 10:
					{
						updateMarkData = new MapMarkData();
						if (reader.ReadMessageStart()) {
						   updateMarkData.Decode(reader);
						   reader.ReadMessageEnd();
						}
						break;
					}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			updateMarkData = null;
		}
	}






	/// <summary>
	/// Field numbers are 1 for unionID, 2 for playerID and 3 for coord, so coord uses tag 26 here
	/// rather than the 42 used in the request classes; tags cannot be copied between these classes.
	/// </summary>
	public sealed class UpdateExpdUnionMapMarkNtf : IMessage  {

		public long unionID { get; set; }
		public long playerID { get; set; }
		public Coord coord { get; set; }

		public void Encode(CodedOutputStream writer)
		{
						if (unionID != 0) {
				writer.WriteTag(8);
				writer.WriteInt64(unionID);
			}
			if (playerID != 0) {
				writer.WriteTag(16);
				writer.WriteInt64(playerID);
			}
 			if (coord != null) {
 				writer.WriteTag(26);
 				writer.WriteMessageStart();
 				if (coord != null) {
 				coord.Encode(writer);
 				}
 				writer.WriteMessageEnd();
 			}
		}

		public void Decode(CodedInputStream reader)
		{
			unionID = 0;
			playerID = 0;
			coord = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8:
						{
							unionID = reader.ReadInt64();
							break;
						}
																		case 16:
						{
							playerID = reader.ReadInt64();
							break;
						}
										case 26:
						{
												coord = new Coord();
						if (reader.ReadMessageStart()) {
						   coord.Decode(reader);
						   reader.ReadMessageEnd();
						}
												break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			unionID = 0;
			playerID = 0;
			coord = null;
		}
	}






	/// <summary>
	/// The id block is field 1 (tag 10) and playerID is field 2, varint (tag 16). The block is
	/// always written, even for an empty list.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseTypeAttribute(nameof(alteria.DelUnionMapMarkAck))]
	public sealed class DelUnionMapMarkReq : IRequest {

	    public List<long> ids { get; private set; } = new List<long>();
		public long playerID { get; set; }

		public void Encode(CodedOutputStream writer)
		{
 			writer.WriteTag(10);
        	writer.WriteMessageStart();
        	foreach (long value in ids)
        	{
            	writer.WriteInt64(value);
        	}
        	writer.WriteMessageEnd();
			// playerID follows the block on the wire, but the decoder accepts the two fields in
			// either order.
			if (playerID != 0) {
				writer.WriteTag(16);
				writer.WriteInt64(playerID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			ids.Clear();
			playerID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
						{
							if (reader.ReadMessageStart())
							{
								// Each value is read with ReadInt64, so the sender must have
								// written the elements with the matching 64-bit varint call or the
								// values inside the block will not line up.
								while (!reader.ReachedLimit)
								{
									long value = reader.ReadInt64();
									ids.Add(value);
								}
								reader.ReadMessageEnd();
							}
							break;
						}
										case 16:
						{
							playerID = reader.ReadInt64();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			ids.Clear();
			playerID = 0;
		}
	}






	/// <summary>
	/// Reply with only errCode; success (0) encodes to nothing.
	/// </summary>
	public sealed class DelUnionMapMarkAck : IResponse  {

		public int errCode { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8032:
						{
							errCode = reader.ReadInt32();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
		}
	}






	/// <summary>
	/// Notification holding a packed list of ids under tag 10; as in the other packed lists, an
	/// empty list still produces the tag and an empty block.
	/// </summary>
	public sealed class DelUnionMapMarkNtf : IMessage  {

	    public List<long> ids { get; private set; } = new List<long>();

		public void Encode(CodedOutputStream writer)
		{
 			writer.WriteTag(10);
        	writer.WriteMessageStart();
        	foreach (long value in ids)
        	{
            	writer.WriteInt64(value);
        	}
        	writer.WriteMessageEnd();
		}

		public void Decode(CodedInputStream reader)
		{
			ids.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									long value = reader.ReadInt64();
									ids.Add(value);
								}
								reader.ReadMessageEnd();
							}
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			ids.Clear();
		}
	}






	/// <summary>
	/// Here playerID is field 3 (tag 24, int64) and cfgId field 4 (tag 32, int32): the reverse of
	/// UpdateMapMarkNameAndCfgReq, where cfgId is field 3 and playerID field 4, so the two classes'
	/// bytes are not interchangeable.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseTypeAttribute(nameof(alteria.UpdateUnionMapMarkNameAndCfgAck))]
	public sealed class UpdateUnionMapMarkNameAndCfgReq : IRequest {

		public long id { get; set; }
		public string name { get; set; } = "";
		public long playerID { get; set; }
		public int cfgId { get; set; }
		public Coord coord { get; set; }

		public void Encode(CodedOutputStream writer)
		{
						if (id != 0) {
				writer.WriteTag(8);
				writer.WriteInt64(id);
			}
			if (!string.IsNullOrEmpty(name)) {
				writer.WriteTag(18);
				writer.WriteString(name);
			}
			// Zero playerID or cfgId is omitted, so the receiver decodes them as 0 without telling
			// absent from zero.
			if (playerID != 0) {
				writer.WriteTag(24);
				writer.WriteInt64(playerID);
			}
			if (cfgId != 0) {
				writer.WriteTag(32);
				writer.WriteInt32(cfgId);
			}
 			if (coord != null) {
 				writer.WriteTag(42);
 				writer.WriteMessageStart();
 				if (coord != null) {
 				coord.Encode(writer);
 				}
 				writer.WriteMessageEnd();
 			}
		}

		public void Decode(CodedInputStream reader)
		{
			id = 0;
			name = "";
			playerID = 0;
			cfgId = 0;
			coord = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8:
						{
							id = reader.ReadInt64();
							break;
						}
																		case 18:
						{
							name = reader.ReadString();
							break;
						}
																		case 24:
						{
							playerID = reader.ReadInt64();
							break;
						}
																		case 32:
						{
							cfgId = reader.ReadInt32();
							break;
						}
										case 42:
						{
												coord = new Coord();
						if (reader.ReadMessageStart()) {
						   coord.Decode(reader);
						   reader.ReadMessageEnd();
						}
												break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			id = 0;
			name = "";
			playerID = 0;
			cfgId = 0;
			coord = null;
		}
	}






	/// <summary>
	/// Unlike UpdateMapMarkNameAndCfgAck, this reply carries no mark record, only the error code.
	/// </summary>
	public sealed class UpdateUnionMapMarkNameAndCfgAck : IResponse  {

		public int errCode { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8032:
						{
							errCode = reader.ReadInt32();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
		}
	}






	/// <summary>
	/// Notification with id (1), name (2), changeTs (3, int64), cfgId (4), coord (5), serverId (6)
	/// and sceneId (7); its field numbers for coord, serverId and sceneId match
	/// CreateUnionMapMarkReq.
	/// </summary>
	public sealed class UpdateUnionMapMarkInfoNtf : IMessage  {

		public long id { get; set; }
		public string name { get; set; } = "";
		public long changeTs { get; set; }
		public int cfgId { get; set; }
		public Coord coord { get; set; }
		public int serverId { get; set; }
		public long sceneId { get; set; }

		public void Encode(CodedOutputStream writer)
		{
						if (id != 0) {
				writer.WriteTag(8);
				writer.WriteInt64(id);
			}
			if (!string.IsNullOrEmpty(name)) {
				writer.WriteTag(18);
				writer.WriteString(name);
			}
			// changeTs of 0 is not written, so a receiver reads 0 both for a zero timestamp and
			// for one never set.
			if (changeTs != 0) {
				writer.WriteTag(24);
				writer.WriteInt64(changeTs);
			}
			if (cfgId != 0) {
				writer.WriteTag(32);
				writer.WriteInt32(cfgId);
			}
 			if (coord != null) {
 				writer.WriteTag(42);
 				writer.WriteMessageStart();
 				if (coord != null) {
 				coord.Encode(writer);
 				}
 				writer.WriteMessageEnd();
 			}
			if (serverId != 0) {
				writer.WriteTag(48);
				writer.WriteInt32(serverId);
			}
			if (sceneId != 0) {
				writer.WriteTag(56);
				writer.WriteInt64(sceneId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			id = 0;
			name = "";
			changeTs = 0;
			cfgId = 0;
			coord = null;
			serverId = 0;
			sceneId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8:
						{
							id = reader.ReadInt64();
							break;
						}
																		case 18:
						{
							name = reader.ReadString();
							break;
						}
																		case 24:
						{
							changeTs = reader.ReadInt64();
							break;
						}
																		case 32:
						{
							cfgId = reader.ReadInt32();
							break;
						}
										case 42:
						{
												coord = new Coord();
						if (reader.ReadMessageStart()) {
						   coord.Decode(reader);
						   reader.ReadMessageEnd();
						}
												break;
						}
																		case 48:
						{
							serverId = reader.ReadInt32();
							break;
						}
																		case 56:
						{
							sceneId = reader.ReadInt64();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			id = 0;
			name = "";
			changeTs = 0;
			cfgId = 0;
			coord = null;
			serverId = 0;
			sceneId = 0;
		}
	}






	/// <summary>
	/// Cards are written as a repeated field: one tag 10 block per card rather than one packed
	/// block, so an empty list writes nothing at all.
	/// </summary>
	public sealed class GetNewMemorialCardNtf : IMessage  {

	    public List<alteria.MemorialCard> memorialCards { get; private set; } = new List<alteria.MemorialCard>();

		public void Encode(CodedOutputStream writer)
		{
								foreach (MemorialCard memorialCard in memorialCards) {
										writer.WriteTag(10);
						writer.WriteMessageStart();
										// A null entry still gets its tag and an empty block; on
										// decode it comes back as a default MemorialCard, not
										// null, so the list keeps its length but not the null.
										if (memorialCard != null) {
						memorialCard.Encode(writer);
						}
						writer.WriteMessageEnd();
								}
		}

		public void Decode(CodedInputStream reader)
		{
			memorialCards.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
										case 10:
					{
						MemorialCard value = null;
												value = new MemorialCard();
						// The new card is added to the list even when ReadMessageStart returns
						// false, so every tag 10 seen adds exactly one entry.
						if (reader.ReadMessageStart()) {
						   value.Decode(reader);
						   reader.ReadMessageEnd();
						}
						memorialCards.Add(value);
						break;
					}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			memorialCards.Clear();
		}
	}






	/// <summary>
	/// memorialCardId is field 1 and level field 2, both int32; a level of 0 is omitted and decodes
	/// as 0.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseTypeAttribute(nameof(alteria.UpgradeMemorialCardAck))]
	public sealed class UpgradeMemorialCardReq : IRequest {

		public int memorialCardId { get; set; }
		public int level { get; set; }

		public void Encode(CodedOutputStream writer)
		{
						if (memorialCardId != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(memorialCardId);
			}
			if (level != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(level);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			memorialCardId = 0;
			level = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8:
						{
							memorialCardId = reader.ReadInt32();
							break;
						}
																		case 16:
						{
							level = reader.ReadInt32();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			memorialCardId = 0;
			level = 0;
		}
	}






	/// <summary>
	/// Reply fields: errCode 1004, id 1, number 2, level 3, all int32 varints; a successful reply
	/// with all other values zero encodes to nothing.
	/// </summary>
	public sealed class UpgradeMemorialCardAck : IResponse  {

		public int errCode { get; set; }
		public int id { get; set; }
		public int number { get; set; }
		public int level { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
						if (id != 0) {
				writer.WriteTag(8);
				writer.WriteInt32(id);
			}
			if (number != 0) {
				writer.WriteTag(16);
				writer.WriteInt32(number);
			}
			if (level != 0) {
				writer.WriteTag(24);
				writer.WriteInt32(level);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			id = 0;
			number = 0;
			level = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								// The case order in the switch does not matter: each
																								// tag is matched exactly, and a repeated tag
																								// overwrites the earlier value.
																								case 8032:
						{
							errCode = reader.ReadInt32();
							break;
						}
																		case 8:
						{
							id = reader.ReadInt32();
							break;
						}
																		case 16:
						{
							number = reader.ReadInt32();
							break;
						}
																		case 24:
						{
							level = reader.ReadInt32();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			id = 0;
			number = 0;
			level = 0;
		}
	}






	/// <summary>
	/// Card ids travel as one packed block of int32 values under tag 10; the block is written even
	/// for an empty list.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseTypeAttribute(nameof(alteria.UpgradeAllMemorialCardAck))]
	public sealed class UpgradeAllMemorialCardReq : IRequest {

	    public List<int> memorialCardIds { get; private set; } = new List<int>();

		public void Encode(CodedOutputStream writer)
		{
 			writer.WriteTag(10);
        	writer.WriteMessageStart();
        	foreach (int value in memorialCardIds)
        	{
            	writer.WriteInt32(value);
        	}
        	writer.WriteMessageEnd();
		}

		public void Decode(CodedInputStream reader)
		{
			memorialCardIds.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									int value = reader.ReadInt32();
									memorialCardIds.Add(value);
								}
								reader.ReadMessageEnd();
							}
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			memorialCardIds.Clear();
		}
	}






	/// <summary>
	/// Reply with errCode plus a repeated card field; the cards keep their list order on the wire
	/// and are appended in the same order on decode.
	/// </summary>
	public sealed class UpgradeAllMemorialCardAck : IResponse  {

		public int errCode { get; set; }
	    public List<alteria.MemorialCard> memorialCards { get; private set; } = new List<alteria.MemorialCard>();

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
								foreach (MemorialCard memorialCard in memorialCards) {
										writer.WriteTag(10);
						writer.WriteMessageStart();
										if (memorialCard != null) {
						memorialCard.Encode(writer);
						}
						writer.WriteMessageEnd();
								}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			memorialCards.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
										case 10:
					{
						MemorialCard value = null;
												value = new MemorialCard();
						if (reader.ReadMessageStart()) {
						   value.Decode(reader);
						   reader.ReadMessageEnd();
						}
						memorialCards.Add(value);
						break;
					}
																		case 8032:
						{
							errCode = reader.ReadInt32();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			memorialCards.Clear();
		}
	}






	/// <summary>
	/// Request with no fields: Encode writes nothing, Decode consumes and discards whatever
	/// arrives, and Reset has nothing to restore.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseTypeAttribute(nameof(alteria.ReceiveMichelinDailyRewardAck))]
	public sealed class ReceiveMichelinDailyRewardReq : IRequest {

		public void Encode(CodedOutputStream writer)
		{
		}

		public void Decode(CodedInputStream reader)
		{
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
		}
	}






	/// <summary>
	/// receiveDailyRewardTime is field 1, int64 (tag 8); a value of 0 is not written and decodes as
	/// 0.
	/// </summary>
	public sealed class ReceiveMichelinDailyRewardAck : IResponse  {

		public int errCode { get; set; }
		public long receiveDailyRewardTime { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0) {
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
						if (receiveDailyRewardTime != 0) {
				writer.WriteTag(8);
				writer.WriteInt64(receiveDailyRewardTime);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			receiveDailyRewardTime = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
																								case 8032:
						{
							errCode = reader.ReadInt32();
							break;
						}
																		case 8:
						{
							receiveDailyRewardTime = reader.ReadInt64();
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			errCode = 0;
			receiveDailyRewardTime = 0;
		}
	}






	/// <summary>
	/// Notification listing NPC records as a repeated field, one tag 10 block each; null entries
	/// become default NPCData instances after a round trip.
	/// </summary>
	public sealed class CreateNPCNtf : IMessage  {

	    public List<alteria.NPCData> npcs { get; private set; } = new List<alteria.NPCData>();

		public void Encode(CodedOutputStream writer)
		{
								foreach (NPCData npc in npcs) {
										writer.WriteTag(10);
						writer.WriteMessageStart();
										if (npc != null) {
						npc.Encode(writer);
						}
						writer.WriteMessageEnd();
								}
		}

		public void Decode(CodedInputStream reader)
		{
			npcs.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
										case 10:
					{
						// Every tag 10 appends one record, including one whose block could not be
						// opened, which then stays at its defaults.
						NPCData value = null;
												value = new NPCData();
						if (reader.ReadMessageStart()) {
						   value.Decode(reader);
						   reader.ReadMessageEnd();
						}
						npcs.Add(value);
						break;
					}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			npcs.Clear();
		}
	}






	/// <summary>
	/// Notification carrying ids in a single packed int64 block under tag 10, always written even
	/// when empty.
	/// </summary>
	public sealed class DeleteNPCNtf : IMessage  {

	    public List<long> ids { get; private set; } = new List<long>();

		public void Encode(CodedOutputStream writer)
		{
 			writer.WriteTag(10);
        	writer.WriteMessageStart();
        	foreach (long value in ids)
        	{
            	writer.WriteInt64(value);
        	}
        	writer.WriteMessageEnd();
		}

		public void Decode(CodedInputStream reader)
		{
			ids.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
						{
							// If ReadMessageStart returns false the block is skipped without
							// ReadMessageEnd, and ids stays as it was for that tag.
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									long value = reader.ReadInt64();
									ids.Add(value);
								}
								reader.ReadMessageEnd();
							}
							break;
						}
										default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset() {
			ids.Clear();
		}
	}


}
