/*
 * Describes a chat room by name, group type, owner id, creation time and member ids, with protobuf
 * encode and decode. It also keeps marks for the newest message: UpdateFinalMsgMark raises them,
 * and FinalMsgDBId and CreateTimeOrLastMsgTime read them back. Decode and Reset leave these marks
 * and RoomStartTicks untouched.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using System.Linq;
using GameCommon;
using Logic;

namespace alteria
{
	public sealed class ChatRoom : IMessage
	{
		public string RoomName {get; set;} = "";

		public string GroupType {get; set;} = "";

		public long OwnerID {get; set;}

		public long CreateTime {get; set;}

		public List<long> members {get; private set;} = new List<long>();

		public long RoomStartTicks;
		private long mFinalMsgDBId;
		private long mFinalMsgTimeStamp;
		/// <summary>
		/// Both marks only grow, because a smaller dbid or an older time is ignored, so calls may
		/// come in any order. The time arrives as DateTime ticks and is stored after conversion by
		/// GameTime.GetUtcTimestamp.
		/// </summary>
		public void UpdateFinalMsgMark(long dbid, long finalMsgTimeTicks)
		{
		    if (dbid > mFinalMsgDBId)
		    {
		    	mFinalMsgDBId = dbid;
		    }
		    var finalMsgTimeStamp = GameCommon.GameTime.GetUtcTimestamp(new System.DateTime(finalMsgTimeTicks));
		    if (finalMsgTimeStamp > mFinalMsgTimeStamp)
		    {
		    	mFinalMsgTimeStamp = finalMsgTimeStamp;
		    }
		}
		public long FinalMsgDBId 
		{
			get { return mFinalMsgDBId; }
		}
		public long CreateTimeOrLastMsgTime
		{
			get
			{
				// The fallbacks run in order: the newest message time, then CreateTime if it is
				// positive, then a point three months before the current UTC time.
				if (mFinalMsgTimeStamp > 0)
				{
					return mFinalMsgTimeStamp;
				}
				else if (CreateTime <= 0)
				{
					return GameCommon.GameTime.GetUtcTimestamp(GameCommon.GameTime.GetUtcDateTime().AddMonths(-3));
				}
				else
				{
					return CreateTime;
				}
			}
		}
		public long GetTarget()
		{
			long ownPlayerID = Logic.G.PlayerID;
			// FirstOrDefault yields 0 when no member differs from Logic.G.PlayerID. For example,
			// members [7] with own id 7 gives 0 here, so the final line returns 7. An empty list
			// returns 0.
			long anotherPlayerID = members.FirstOrDefault(id => id != ownPlayerID);
			if (anotherPlayerID > 0)
			{
				return anotherPlayerID;
			}
			return members.FirstOrDefault();
		}
		public void Encode(CodedOutputStream writer)
		{
			if (!string.IsNullOrEmpty(RoomName))
			{
				writer.WriteTag(10);
				writer.WriteString(RoomName);
			}
			if (!string.IsNullOrEmpty(GroupType))
			{
				writer.WriteTag(18);
				writer.WriteString(GroupType);
			}
			if (OwnerID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(OwnerID);
			}
			if (CreateTime != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt64(CreateTime);
			}
			// Members are written as one packed block under field 5 (tag 42), even when the list
			// is empty.
			writer.WriteTag(42);
			writer.WriteMessageStart();
			foreach (var item in members)
			{
				writer.WriteInt64(item);
			}
			writer.WriteMessageEnd();
		}

		public void Decode(CodedInputStream reader)
		{
			RoomName = "";
			GroupType = "";
			OwnerID = 0;
			CreateTime = 0;
			members.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 10: {
					RoomName = reader.ReadString();
					break;
				}
				case 18: {
					GroupType = reader.ReadString();
					break;
				}
				case 24: {
					OwnerID = reader.ReadInt64();
					break;
				}
				case 32: {
					CreateTime = reader.ReadInt64();
					break;
				}
				case 42: {
					if (reader.ReadMessageStart())
					{
						// Reads raw int64 values until the block's limit, matching the packed form
						// that Encode writes.
						while (!reader.ReachedLimit)
						{
							long key = 0;
							key = reader.ReadInt64();
							members.Add(key);
						}
						reader.ReadMessageEnd();
					}
					break;
				}
				default: {
					reader.SkipLastField();
					break;
				}
				}
			}
		}

		public void Reset()
		{
			RoomName = "";
			GroupType = "";
			OwnerID = 0;
			CreateTime = 0;
			members.Clear();
		}
	}
}
