/*
 * Requests a wonder battle start with the unit and type ids, a start and end time, a sea area, a
 * season number, and the unions that signed up. The attribute pairs it with WonderBattleStartAck.
 * Scalars are fields 1 to 6 and are omitted when zero. The union ids are always written as one
 * packed block at field 7. Decode and Reset set seaArea back to SeaAreaFlag.None instead of a
 * numeric zero.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType(nameof( WonderBattleStartAck ))]
	public sealed class WonderBattleStartReq : IRequest, IMessage
	{
		// 发起认领的ID
		public long wonderUnitID{ get; set; }
		// 玩法ID
		public int wonderTypeID{ get; set; }
		// 开启时间
		public long startTime{ get; set; }
		// 结算时间
		public long endTime{ get; set; }
		// 大洋区
		public SeaAreaFlag seaArea{ get; set; }
		// 赛季第几届
		public int seasonNum{ get; set; }
		// 报名的联盟ID
		public List<long> signUpUnionIds{ get; private set; } = new List<long>();

		public void Encode(CodedOutputStream writer)
		{
			if( wonderUnitID != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(wonderUnitID);
			}
			if( wonderTypeID != 0 )
			{
				writer.WriteTag(16);
				writer.WriteInt32(wonderTypeID);
			}
			if( startTime != 0 )
			{
				writer.WriteTag(24);
				writer.WriteInt64(startTime);
			}
			if( endTime != 0 )
			{
				writer.WriteTag(32);
				writer.WriteInt64(endTime);
			}
			// The sea area is compared to 0, cast to int, and written as a varint enum at field 5
			// (tag 40).
			if( seaArea != 0 )
			{
				writer.WriteTag(40);
				writer.WriteEnum( (int)seaArea );
			}
			if( seasonNum != 0 )
			{
				writer.WriteTag(48);
				writer.WriteInt32(seasonNum);
			}
			// Tag 58 is field 7. The packed block of int64 union ids is written even when
			// signUpUnionIds is empty.
			writer.WriteTag(58);
			writer.WriteMessageStart();
			foreach( long item in signUpUnionIds )
			{
				writer.WriteInt64(item);
			}
			writer.WriteMessageEnd();
		}
		public void Decode(CodedInputStream reader)
		{
			wonderUnitID = 0;
			wonderTypeID = 0;
			startTime = 0;
			endTime = 0;
			seaArea = SeaAreaFlag.None;
			seasonNum = 0;
			signUpUnionIds.Clear();
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8:
						wonderUnitID = reader.ReadInt64();
						break;
					case 16:
						wonderTypeID = reader.ReadInt32();
						break;
					case 24:
						startTime = reader.ReadInt64();
						break;
					case 32:
						endTime = reader.ReadInt64();
						break;
					case 40:
						// The raw enum int is cast straight to SeaAreaFlag, so a value the enum
						// does not name is still kept as it is.
						seaArea = (SeaAreaFlag)reader.ReadEnum();
						break;
					case 48:
						seasonNum = reader.ReadInt32();
						break;
					case 58:
						if( reader.ReadMessageStart() )
						{
							// Reads int64 values until the block's limit and appends them, so the
							// union ids keep the sender's order.
							while( !reader.ReachedLimit )
							{
								long item_2 = reader.ReadInt64();
								signUpUnionIds.Add(item_2);
							}
							reader.ReadMessageEnd(false);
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
			wonderUnitID = 0;
			wonderTypeID = 0;
			startTime = 0;
			endTime = 0;
			seaArea = SeaAreaFlag.None;
			seasonNum = 0;
			signUpUnionIds.Clear();
		}
	}
}
