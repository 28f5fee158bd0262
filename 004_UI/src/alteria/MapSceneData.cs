/*
 * Defines the wire messages that describe a map scene. MapSceneData is the root and holds optional
 * sub-messages for basic identity, owner, cross-server, expedition, log, tile and monster data;
 * two notification messages carry sea-area unlock counts and scene load figures. Every class pairs
 * an Encode that writes tagged fields to a CodedOutputStream with a Decode that first restores
 * defaults and then reads tags until ReadTag returns 0, and a Reset that restores the same
 * defaults. Nested messages are written between WriteMessageStart and WriteMessageEnd and read
 * back between ReadMessageStart and ReadMessageEnd, so parent and child Decode calls share one
 * reader. Unknown tags go to SkipLastField, and zero scalars and null sub-messages are not
 * written, while the three lists are framed even when empty.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	/// <summary>
	/// Root scene message: each property is an optional sub-message under its own tag, and a null
	/// property means the field is absent both on the wire and after Decode. The BsonModel
	/// attribute and the BsonIgnore on enterPos govern the Bson form separately from what Encode
	/// sends.
	/// </summary>
	[Bson.BsonModel]
	public sealed class MapSceneData : IMessage
	{
		public MapSceneBasicData basicData { get; set; }
		/// <summary>
		/// BsonIgnore keeps this out of the Bson form, yet Encode still writes it under tag 18 and
		/// Decode reads it back, so it travels over the wire without being part of the Bson model.
		/// </summary>
		[BsonIgnore]
		public Vec3 enterPos { get; set; }
		public MapSceneOwnerInfo ownerInfo { get; set; }
		public MapSceneCrossData crossData { get; set; }
		public MapSceneExpdData expdData { get; set; }
		public MapSceneExpdLogData expdLogData { get; set; }
		public MapSceneExpdTileData expdTileData { get; set; }
		public MapSceneExpdMonsterData monsterData { get; set; }
		
		/// <summary>
		/// Writes the present sub-messages in field order, each as its tag followed by a framed
		/// child Encode; a null property writes nothing, so an instance with every property null
		/// encodes to zero bytes.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (basicData != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (basicData != null)
				{
					basicData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (enterPos != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (enterPos != null)
				{
					enterPos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (ownerInfo != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (ownerInfo != null)
				{
					ownerInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (crossData != null)
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				if (crossData != null)
				{
					crossData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (expdData != null)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (expdData != null)
				{
					expdData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (expdLogData != null)
			{
				writer.WriteTag(50);
				writer.WriteMessageStart();
				if (expdLogData != null)
				{
					expdLogData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (expdTileData != null)
			{
				writer.WriteTag(58);
				writer.WriteMessageStart();
				if (expdTileData != null)
				{
					expdTileData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (monsterData != null)
			{
				writer.WriteTag(66);
				writer.WriteMessageStart();
				if (monsterData != null)
				{
					monsterData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		
		/// <summary>
		/// Clears every property before reading so that fields absent from the input end up null
		/// instead of keeping values from an earlier Decode on the same instance.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			basicData = null;
			enterPos = null;
			ownerInfo = null;
			crossData = null;
			expdData = null;
			expdLogData = null;
			expdTileData = null;
			monsterData = null;
			uint tag;
			// ReadTag returning 0 ends the loop; when this Decode runs as a child, that happens at
			// the end of the parent's frame.
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 10:
						// A new object is created as soon as the tag is seen, so a repeated tag
						// replaces the earlier object, and if ReadMessageStart returns false the
						// property is left as an undecoded, non-null object.
						basicData = new MapSceneBasicData();
						if (reader.ReadMessageStart())
						{
							basicData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 18:
						enterPos = new Vec3();
						if (reader.ReadMessageStart())
						{
							enterPos.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 26:
						ownerInfo = new MapSceneOwnerInfo();
						if (reader.ReadMessageStart())
						{
							ownerInfo.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 34:
						crossData = new MapSceneCrossData();
						if (reader.ReadMessageStart())
						{
							crossData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 42:
						expdData = new MapSceneExpdData();
						if (reader.ReadMessageStart())
						{
							expdData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 50:
						expdLogData = new MapSceneExpdLogData();
						if (reader.ReadMessageStart())
						{
							expdLogData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 58:
						expdTileData = new MapSceneExpdTileData();
						if (reader.ReadMessageStart())
						{
							expdTileData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 66:
						monsterData = new MapSceneExpdMonsterData();
						if (reader.ReadMessageStart())
						{
							monsterData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					// Any other tag is passed to SkipLastField, so extra fields in the input do
					// not stop decoding.
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Restores the all-null state Decode starts from; the child objects are dropped rather
		/// than reset themselves.
		/// </summary>
		public void Reset()
		{
			this.basicData = null;
			this.enterPos = null;
			this.ownerInfo = null;
			this.crossData = null;
			this.expdData = null;
			this.expdLogData = null;
			this.expdTileData = null;
			this.monsterData = null;
		}
	}

	/// <summary>
	/// Scene identity as four scalar fields. Example: with mapServiceID = 5 and the rest zero,
	/// Encode writes only tag 8 followed by 5, and Decode of those bytes yields mapServiceID 5,
	/// sceneCID and serverID 0, and sceneMode Unknown.
	/// </summary>
	public sealed class MapSceneBasicData : IMessage
	{
		public long mapServiceID { get; set; }
		public int sceneCID { get; set; }
		public SceneMode sceneMode { get; set; }
		public int serverID { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			// A zero value is left out entirely; Decode restores 0 for any missing numeric field,
			// so omitting it does not change the round-tripped value.
			if (mapServiceID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(mapServiceID);
			}
			if (sceneCID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(sceneCID);
			}
			if (sceneMode != 0)
			{
				writer.WriteTag(24);
				writer.WriteEnum((int)sceneMode);
			}
			if (serverID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(serverID);
			}
		}
		
		/// <summary>
		/// Starts from defaults, then overwrites each field whose tag appears; if a tag repeats,
		/// the last value read wins.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			mapServiceID = 0;
			sceneCID = 0;
			sceneMode = SceneMode.Unknown;
			serverID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 8:
						mapServiceID = reader.ReadInt64();
						break;
					case 16:
						sceneCID = reader.ReadInt32();
						break;
					case 24:
						sceneMode = (SceneMode) reader.ReadEnum();
						break;
					case 32:
						serverID = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Same defaults as the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.mapServiceID = 0;
			this.sceneCID = 0;
			this.sceneMode = SceneMode.Unknown;
			this.serverID = 0;
		}
	}

	/// <summary>
	/// Holds the owner's mailbox as one optional framed sub-message under tag 10; null means no
	/// owner entry is written.
	/// </summary>
	[Bson.BsonModel]
	public sealed class MapSceneOwnerInfo : IMessage
	{
		public EntityUnitMailBox mailBox { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (mailBox != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (mailBox != null)
				{
					mailBox.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		
		/// <summary>
		/// mailBox stays null unless tag 10 appears; if it appears but ReadMessageStart returns
		/// false, an undecoded object is still stored.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			mailBox = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 10:
						mailBox = new EntityUnitMailBox();
						if (reader.ReadMessageStart())
						{
							mailBox.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Drops the mailbox, matching the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.mailBox = null;
		}
	}

	/// <summary>
	/// Two lists of player ids. Unlike the scalar messages, both lists are always written, each as
	/// one tag followed by a frame of back-to-back Int64 values with no per-item tags.
	/// </summary>
	public sealed class MapSceneInvasionData : IMessage
	{
		public List<long> invadeHunterPlayerIds { get; private set; } = new List<long>();
		public List<long> defendHunterPlayerIds { get; private set; } = new List<long>();
		
		/// <summary>
		/// An empty list still produces its tag and an empty frame, so this Encode never writes
		/// zero bytes; decoding such a frame leaves the list empty.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			writer.WriteTag(10);
			writer.WriteMessageStart();
			foreach (var k in invadeHunterPlayerIds)
			{
				writer.WriteInt64(k);
			}
			writer.WriteMessageEnd();
			writer.WriteTag(18);
			writer.WriteMessageStart();
			foreach (var k in defendHunterPlayerIds)
			{
				writer.WriteInt64(k);
			}
			writer.WriteMessageEnd();
		}
		
		/// <summary>
		/// The lists are cleared in place rather than replaced, since their setters are private;
		/// callers holding the list references see the decoded contents.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			invadeHunterPlayerIds.Clear();
			defendHunterPlayerIds.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 10:
						if (reader.ReadMessageStart())
						{
							// Values are read one after another until the frame limit; a second
							// occurrence of the same tag appends to the list instead of replacing
							// it, because the list is only cleared at the start of Decode.
							while (!reader.ReachedLimit)
							{
								var k = reader.ReadInt64();
								this.invadeHunterPlayerIds.Add(k);
							}
							reader.ReadMessageEnd();
						}
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var k = reader.ReadInt64();
								this.defendHunterPlayerIds.Add(k);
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
		
		/// <summary>
		/// Clears both lists in place, matching the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.invadeHunterPlayerIds.Clear();
			this.defendHunterPlayerIds.Clear();
		}
	}

	/// <summary>
	/// Cross-server battle state: a status enum, an opening time, an optional wonder sub-message
	/// and an activity id.
	/// </summary>
	public sealed class MapSceneKvkData : IMessage
	{
		public KvkBattleState status { get; set; }
		public long openTime { get; set; }
		public MapSceneKvkWonderData kvkWonderData { get; set; }
		public long relativeScoreActivityID { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			// status is omitted when its integer value is 0; when the tag is absent, Decode and
			// Reset set KvkBattleState.Preview.
			if (status != 0)
			{
				writer.WriteTag(8);
				writer.WriteEnum((int)status);
			}
			if (openTime != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(openTime);
			}
			if (kvkWonderData != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (kvkWonderData != null)
				{
					kvkWonderData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (relativeScoreActivityID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt64(relativeScoreActivityID);
			}
		}
		
		/// <summary>
		/// Missing tags leave status at Preview, the two longs at 0 and kvkWonderData null; a
		/// repeated tag 26 replaces the wonder object.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			status = KvkBattleState.Preview;
			openTime = 0;
			kvkWonderData = null;
			relativeScoreActivityID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 8:
						status = (KvkBattleState) reader.ReadEnum();
						break;
					case 16:
						openTime = reader.ReadInt64();
						break;
					case 26:
						kvkWonderData = new MapSceneKvkWonderData();
						if (reader.ReadMessageStart())
						{
							kvkWonderData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 32:
						relativeScoreActivityID = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Same defaults as the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.status = KvkBattleState.Preview;
			this.openTime = 0;
			this.kvkWonderData = null;
			this.relativeScoreActivityID = 0;
		}
	}

	/// <summary>
	/// Six scalar fields, each written only when nonzero and restored to 0 when absent; endTime and
	/// wonderID use Int64, the rest Int32.
	/// </summary>
	public sealed class MapSceneKvkWonderData : IMessage
	{
		public int wonderCfgID { get; set; }
		public long endTime { get; set; }
		public int unitType { get; set; }
		public int typeID { get; set; }
		public int expdSeasonCfgID { get; set; }
		public long wonderID { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (wonderCfgID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(wonderCfgID);
			}
			if (endTime != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(endTime);
			}
			if (unitType != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(unitType);
			}
			if (typeID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(typeID);
			}
			if (expdSeasonCfgID != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(expdSeasonCfgID);
			}
			if (wonderID != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt64(wonderID);
			}
		}
		
		/// <summary>
		/// The last value wins for a repeated tag, as in the other scalar messages.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			wonderCfgID = 0;
			endTime = 0;
			unitType = 0;
			typeID = 0;
			expdSeasonCfgID = 0;
			wonderID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 8:
						wonderCfgID = reader.ReadInt32();
						break;
					case 16:
						endTime = reader.ReadInt64();
						break;
					case 24:
						unitType = reader.ReadInt32();
						break;
					case 32:
						typeID = reader.ReadInt32();
						break;
					case 40:
						expdSeasonCfgID = reader.ReadInt32();
						break;
					case 48:
						wonderID = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Same zeros as the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.wonderCfgID = 0;
			this.endTime = 0;
			this.unitType = 0;
			this.typeID = 0;
			this.expdSeasonCfgID = 0;
			this.wonderID = 0;
		}
	}

	/// <summary>
	/// Groups the two cross-server sub-messages; either may be null and is then not written.
	/// </summary>
	[Bson.BsonModel]
	public sealed class MapSceneCrossData : IMessage
	{
		public MapSceneInvasionData invasionData { get; set; }
		public MapSceneKvkData kvkData { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (invasionData != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (invasionData != null)
				{
					invasionData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (kvkData != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (kvkData != null)
				{
					kvkData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		
		/// <summary>
		/// Each sub-message is created fresh per occurrence of its tag, so a repeated tag discards
		/// the earlier one.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			invasionData = null;
			kvkData = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 10:
						invasionData = new MapSceneInvasionData();
						if (reader.ReadMessageStart())
						{
							invasionData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					case 18:
						kvkData = new MapSceneKvkData();
						if (reader.ReadMessageStart())
						{
							kvkData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Drops both sub-messages, matching the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.invasionData = null;
			this.kvkData = null;
		}
	}

	/// <summary>
	/// Expedition scene data mixing scalars, a map and a list. Encode writes the scalars first,
	/// then one framed entry per map pair under tag 66, then the list under tag 146; Decode
	/// switches on each tag as it arrives, so it does not depend on that order.
	/// </summary>
	[Bson.BsonModel]
	public sealed class MapSceneExpdData : IMessage
	{
		public long sceneID { get; set; }
		/// <summary>
		/// Map from long keys to int values; each pair travels as its own framed entry with the key
		/// under tag 8 and the value under tag 16.
		/// </summary>
		public Dictionary<long, int> unionBaseCreateIdx { get; private set; } = new Dictionary<long, int>();
		public int activityCfgID { get; set; }
		public long startTime { get; set; }
		public long endTime { get; set; }
		public int seasonCfgID { get; set; }
		/// <summary>
		/// Always written as a single tag-146 frame of untagged Int32 values, even when empty.
		/// </summary>
		public List<int> matchServerIds { get; private set; } = new List<int>();
		
		public void Encode(CodedOutputStream writer)
		{
			if (sceneID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(sceneID);
			}
			if (activityCfgID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(activityCfgID);
			}
			if (startTime != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt64(startTime);
			}
			if (endTime != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt64(endTime);
			}
			if (seasonCfgID != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt32(seasonCfgID);
			}
			// Entries follow the dictionary's enumeration order. A zero key or zero value is left
			// out of its entry, so the pair (0, 0) is sent as an empty frame and still decodes as
			// key 0 with value 0.
			foreach (var kHashValue in unionBaseCreateIdx)
			{
				writer.WriteTag(66);
				writer.WriteMessageStart();
				if (kHashValue.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt64(kHashValue.Key);
				}
				if (kHashValue.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(kHashValue.Value);
				}
				writer.WriteMessageEnd();
			}
			writer.WriteTag(146);
			writer.WriteMessageStart();
			foreach (var k in matchServerIds)
			{
				writer.WriteInt32(k);
			}
			writer.WriteMessageEnd();
		}
		
		/// <summary>
		/// Scalars are reset to 0 and both collections cleared in place before reading.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			sceneID = 0;
			activityCfgID = 0;
			startTime = 0;
			endTime = 0;
			seasonCfgID = 0;
			unionBaseCreateIdx.Clear();
			matchServerIds.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 8:
						sceneID = reader.ReadInt64();
						break;
					case 24:
						activityCfgID = reader.ReadInt32();
						break;
					case 32:
						startTime = reader.ReadInt64();
						break;
					case 40:
						endTime = reader.ReadInt64();
						break;
					case 48:
						seasonCfgID = reader.ReadInt32();
						break;
					case 66:
						if (reader.ReadMessageStart())
						{
							// k and hashValue start at 0 for each entry, so an entry lacking tag 8
							// or tag 16 stores 0 for that part.
							long k = 0;
							int hashValue = 0;
							uint tag404;
							while ((tag404 = reader.ReadTag()) != 0) 
							{
								switch (tag404)
								{
									case 8:
										k = reader.ReadInt64();
										break;
									case 16:
										hashValue = reader.ReadInt32();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// Dictionary.Add throws ArgumentException if the key is already
							// present, so two entries with the same key in one input make Decode
							// fail instead of keeping either value.
							this.unionBaseCreateIdx.Add(k, hashValue);
							reader.ReadMessageEnd();
						}
						break;
					case 146:
						if (reader.ReadMessageStart())
						{
							// Reads Int32 values until the frame limit; a repeated tag 146 appends
							// to the same list.
							while (!reader.ReachedLimit)
							{
								var k = reader.ReadInt32();
								this.matchServerIds.Add(k);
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
		
		/// <summary>
		/// Same state as the start of Decode, with both collections cleared in place.
		/// </summary>
		public void Reset()
		{
			this.sceneID = 0;
			this.activityCfgID = 0;
			this.startTime = 0;
			this.endTime = 0;
			this.seasonCfgID = 0;
			this.unionBaseCreateIdx.Clear();
			this.matchServerIds.Clear();
		}
	}

	/// <summary>
	/// Two monster power tables keyed by int: min entries go under tag 10 and max entries under tag
	/// 18, each entry framed with its key under tag 8 and its value under tag 16.
	/// </summary>
	[Bson.BsonModel]
	public sealed class MapSceneExpdMonsterData : IMessage
	{
		/// <summary>
		/// BsonIgnore on both dictionaries keeps them out of the Bson form while Encode and Decode
		/// still carry them.
		/// </summary>
		[BsonIgnore]
		public Dictionary<int, long> expdMonsterMinPower { get; private set; } = new Dictionary<int, long>();
		[BsonIgnore]
		public Dictionary<int, long> expdMonsterMaxPower { get; private set; } = new Dictionary<int, long>();
		
		/// <summary>
		/// An empty dictionary writes nothing, so with both tables empty this message encodes to
		/// zero bytes.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			foreach (var kHashValue in expdMonsterMinPower)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (kHashValue.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(kHashValue.Key);
				}
				if (kHashValue.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt64(kHashValue.Value);
				}
				writer.WriteMessageEnd();
			}
			foreach (var kHashValue in expdMonsterMaxPower)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (kHashValue.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(kHashValue.Key);
				}
				if (kHashValue.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt64(kHashValue.Value);
				}
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			expdMonsterMinPower.Clear();
			expdMonsterMaxPower.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 10:
						if (reader.ReadMessageStart())
						{
							int k = 0;
							long hashValue = 0;
							uint tag366;
							while ((tag366 = reader.ReadTag()) != 0) 
							{
								switch (tag366)
								{
									case 8:
										k = reader.ReadInt32();
										break;
									case 16:
										hashValue = reader.ReadInt64();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// A missing key or value becomes 0, and a key seen twice in one table
							// makes Add throw.
							this.expdMonsterMinPower.Add(k, hashValue);
							reader.ReadMessageEnd();
						}
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							int k = 0;
							long hashValue = 0;
							uint tag376;
							while ((tag376 = reader.ReadTag()) != 0) 
							{
								switch (tag376)
								{
									case 8:
										k = reader.ReadInt32();
										break;
									case 16:
										hashValue = reader.ReadInt64();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							this.expdMonsterMaxPower.Add(k, hashValue);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			this.expdMonsterMinPower.Clear();
			this.expdMonsterMaxPower.Clear();
		}
	}

	/// <summary>
	/// 玩家深海区域任务解锁信息
	/// </summary>
	public sealed class SeaAreaPlayerUnlockQuestInfo : IMessage
	{
		/// <summary>
		/// Int-to-int map encoded like the other int-keyed maps: one framed entry per pair with key
		/// under tag 8 and value under tag 16, zero parts omitted.
		/// </summary>
		public Dictionary<int, int> playerUnlockNums { get; private set; } = new Dictionary<int, int>();
		
		public void Encode(CodedOutputStream writer)
		{
			foreach (var kHashValue in playerUnlockNums)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (kHashValue.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(kHashValue.Key);
				}
				if (kHashValue.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(kHashValue.Value);
				}
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			// Cleared in place first; each tag-10 entry then adds one pair, and a duplicate key
			// makes Dictionary.Add throw.
			playerUnlockNums.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 10:
						if (reader.ReadMessageStart())
						{
							int k = 0;
							int hashValue = 0;
							uint tag9;
							while ((tag9 = reader.ReadTag()) != 0) 
							{
								switch (tag9)
								{
									case 8:
										k = reader.ReadInt32();
										break;
									case 16:
										hashValue = reader.ReadInt32();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							this.playerUnlockNums.Add(k, hashValue);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Clears the map in place, matching the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.playerUnlockNums.Clear();
		}
	}

	/// <summary>
	/// 更新深海区域解锁任务信息
	/// S --> C
	/// </summary>
	public sealed class UpdateSeaAreaUnlockQuestInfoNtf : IMessage
	{
		/// <summary>
		/// Map from int key to a nested SeaAreaPlayerUnlockQuestInfo. Each pair is a frame holding
		/// the key under tag 8 and, inside it, a second frame for the value under tag 18.
		/// </summary>
		public Dictionary<int, SeaAreaPlayerUnlockQuestInfo> infos { get; private set; } = new Dictionary<int, SeaAreaPlayerUnlockQuestInfo>();
		
		public void Encode(CodedOutputStream writer)
		{
			foreach (var kHashValue in infos)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (kHashValue.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(kHashValue.Key);
				}
				// A null value writes no tag 18, and Decode then adds the key with a null value,
				// so null entries survive a round trip.
				if (kHashValue.Value != null)
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if (kHashValue.Value != null)
					{
						kHashValue.Value.Encode(writer);
					}
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			infos.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 10:
						if (reader.ReadMessageStart())
						{
							int k = 0;
							// Starts as null so an entry without tag 18 stores null; when tag 18
							// appears, the nested Decode reads from the same reader inside the
							// inner frame, after which control returns to this entry's loop.
							SeaAreaPlayerUnlockQuestInfo hashValue = null;
							uint tag10;
							while ((tag10 = reader.ReadTag()) != 0) 
							{
								switch (tag10)
								{
									case 8:
										k = reader.ReadInt32();
										break;
									case 18:
										hashValue = new SeaAreaPlayerUnlockQuestInfo();
										if (reader.ReadMessageStart())
										{
											hashValue.Decode(reader);
											reader.ReadMessageEnd();
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// Add runs before the outer entry frame is closed and throws if the
							// key already exists in infos.
							this.infos.Add(k, hashValue);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Clears the map in place, matching the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.infos.Clear();
		}
	}

	/// <summary>
	/// Wraps one optional SceneLoadData under tag 10; a null loadData encodes to nothing and
	/// decodes back to null.
	/// </summary>
	public sealed class UpdateSceneLoadNtf : IMessage
	{
		public SceneLoadData loadData { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (loadData != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (loadData != null)
				{
					loadData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			loadData = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 10:
						loadData = new SceneLoadData();
						if (reader.ReadMessageStart())
						{
							loadData.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Drops loadData, matching the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.loadData = null;
		}
	}

	/// <summary>
	/// Three int counters written only when nonzero and restored to 0 when absent. Example:
	/// mapNodeID 3, sceneCount 0 and unitCount 7 write tags 8 and 24 only, and Decode returns 3, 0
	/// and 7.
	/// </summary>
	public sealed class SceneLoadData : IMessage
	{
		public int mapNodeID { get; set; }
		public int sceneCount { get; set; }
		public int unitCount { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (mapNodeID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(mapNodeID);
			}
			if (sceneCount != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(sceneCount);
			}
			if (unitCount != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(unitCount);
			}
		}
		
		/// <summary>
		/// Restores zeros before reading; a repeated tag keeps the last value.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			mapNodeID = 0;
			sceneCount = 0;
			unitCount = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) 
			{
				switch (tag)
				{
					case 8:
						mapNodeID = reader.ReadInt32();
						break;
					case 16:
						sceneCount = reader.ReadInt32();
						break;
					case 24:
						unitCount = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		/// <summary>
		/// Same zeros as the start of Decode.
		/// </summary>
		public void Reset()
		{
			this.mapNodeID = 0;
			this.sceneCount = 0;
			this.unitCount = 0;
		}
	}

}
