/*
 * Defines wire messages for the GvG feature: a client notice that adds a score to a union, a
 * request and response that list union IDs for an activity, and two server notices carrying a
 * player's gift buff and a keyed affix table. Each type writes its non-zero fields as tag/value
 * pairs in Encode, rebuilds itself in Decode after clearing every field, and returns to that
 * cleared state in Reset. The ResponseType attribute links the request to its response class by
 * name. Nested data is framed between WriteMessageStart and WriteMessageEnd, and read back between
 * ReadMessageStart and ReadMessageEnd.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	// C->S
	public sealed class AddGvGStarContNtf : IMessage
	{
		/// <summary>
		/// Two varint fields: unionID is field 1 (tag 8) and addScore is field 2 (tag 16). Each tag
		/// is the field number shifted left three bits plus wire type 0, so 2&lt;&lt;3|0 gives 16.
		/// </summary>
		public long unionID { get; set; }
		public Int32 addScore { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			// Zero values are not written, so the receiver cannot tell an explicit 0 from a
			// missing field; Decode's resets make both read as 0.
			if(unionID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(unionID);
			}
			if(addScore != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(addScore);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			// Clearing first lets a reused instance decode a new payload without keeping values
			// from the last one, since the loop assigns only the fields that are present.
			unionID = 0;
			addScore = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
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
						addScore = reader.ReadInt32();
						break;
					}
					default:
					{
						// Unknown tags are skipped, so a payload with extra fields still decodes.
						reader.SkipLastField();
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			unionID = 0;
			addScore = 0;
		}
	}
	
	// C->S
	[ResponseType("PullGvGAccessUnionIDsAck")]
	public sealed class PullGvGAccessUnionIDsReq : IRequest
	{
		public long activityID { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(activityID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityID);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			activityID = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityID = reader.ReadInt64();
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			activityID = 0;
		}
	}
	
	// S->C
	public sealed class PullGvGAccessUnionIDsAck : IResponse
	{
		/// <summary>
		/// errCode travels as field 1004 (1004&lt;&lt;3 = 8032), apart from the payload's own field
		/// numbers, and Decode picks it out in the default branch before skipping anything else.
		/// </summary>
		public Int32 errCode { get; set; }
		public long activityID { get; set; }
		public List<long> unionIDs { get; private set; } = new List<long>();
		
		public void Encode(CodedOutputStream writer)
		{
			if(errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if(activityID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityID);
			}
			// The list is always written as one length-delimited field 2 holding the IDs back to
			// back, even when it is empty, so an empty list still costs a tag and an empty body.
			writer.WriteTag(18);
			writer.WriteMessageStart();
			foreach(var v in unionIDs)
			{
				writer.WriteInt64(v);
			}
			writer.WriteMessageEnd();
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityID = 0;
			unionIDs.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityID = reader.ReadInt64();
						break;
					}
					case 18:
					{
						// When ReadMessageStart reports false, nothing is read and the list stays
						// cleared. Otherwise IDs are read until the nested limit, so a body of
						// three varints appends three entries in order.
						if(!reader.ReadMessageStart()) break;
						while(!reader.ReachedLimit)
						{
							long msg_unionIDs = reader.ReadInt64();
							unionIDs.Add(msg_unionIDs);
						}
						reader.ReadMessageEnd();
						break;
					}
					default:
					{
						if(tag == 8032)
						{
							errCode = reader.ReadInt32();
						}
						else
						{
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
			activityID = 0;
			unionIDs.Clear();
		}
	}
	
	// S->C
	public sealed class UpdatePlayerGvGTroopGiftBuffNtf : IMessage
	{
		public long playerID { get; set; }
		/// <summary>
		/// giftBuff stays null when absent. Encode writes field 2 only for a non-null value, and
		/// Decode creates a MapNumericData whenever tag 18 appears, even if the nested start fails
		/// and no content is decoded.
		/// </summary>
		public MapNumericData giftBuff { get; set; }
		public Int32 troopCount { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(playerID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(playerID);
			}
			if(giftBuff != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (giftBuff != null) giftBuff.Encode(writer);
				writer.WriteMessageEnd();
			}
			if(troopCount != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(troopCount);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			playerID = 0;
			giftBuff = null;
			troopCount = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						playerID = reader.ReadInt64();
						break;
					}
					case 18:
					{
						giftBuff = new MapNumericData();
						if(reader.ReadMessageStart())
						{
							giftBuff.Decode(reader);
							reader.ReadMessageEnd();
						}
						break;
					}
					case 24:
					{
						troopCount = reader.ReadInt32();
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			playerID = 0;
			giftBuff = null;
			troopCount = 0;
		}
	}
	
	// S->C
	public sealed class UpdatePlayerGvGBuffsNtf : IMessage
	{
		public long activityID { get; set; }
		/// <summary>
		/// Each entry goes out as its own field 2 message, with the key as field 1 and the value as
		/// field 2, and zero keys or values omitted.
		/// </summary>
		public Dictionary<Int32, long> affixInfos { get; private set; } = new Dictionary<Int32, long>();
		
		public void Encode(CodedOutputStream writer)
		{
			if(activityID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityID);
			}
			foreach(var v in affixInfos)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (v.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(v.Key);
				}
				if (v.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt64(v.Value);
				}
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			activityID = 0;
			affixInfos.Clear();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityID = reader.ReadInt64();
						break;
					}
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							int msg_key = 0;
							long msg_value = 0;
							// The inner loop reuses tag. The outer while assigns it from ReadTag
							// again before testing, so the 0 left here does not end the outer
							// loop.
							while((tag = reader.ReadTag()) != 0)
							{
								switch(tag)
								{
									case 8:
									{
										msg_key = reader.ReadInt32();
										break;
									}
									case 16:
									{
										msg_value = reader.ReadInt64();
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}
							// An omitted key or value falls back to 0, and Dictionary.Add throws
							// if the same key arrives twice in one payload.
							affixInfos.Add(msg_key, msg_value);
							reader.ReadMessageEnd();
						}
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			activityID = 0;
			affixInfos.Clear();
		}
	}
}
