/*
 * Replies to a voyage start with an error code, the activity id, a config map from int to long, a
 * total count, a list of steps, the island and treasure indexes, and a map of port info. Encode
 * writes them in field order 1 to 7 after the error field 1004. Decode clears all collections
 * before it reads, because they are appended to rather than replaced. Each map is sent as repeated
 * nested entries with the key in field 1 and the value in field 2.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class StartActivityVoyageAck : IResponse, IMessage
	{
		// 输出参数
		public int errCode{ get; set; }
		public long activityId{ get; set; }
		public Dictionary<int/*排序*/, long/*值*/> extarCfgInfo{ get; private set; } = new Dictionary<int/*排序*/, long/*值*/>();
		public int totalCount{ get; set; }
		public List<ServerActivityVoyageStepInfo> stepInfos{ get; private set; } = new List<ServerActivityVoyageStepInfo>();
		public int isLandIndex{ get; set; }
		// 宝藏任务数量
		public int treasureIndex{ get; set; }
		// 靠岸的港口经验获取情况 key:港口ID
		public Dictionary<int, ActivityVoyageLandInfo> landExp{ get; private set; } = new Dictionary<int, ActivityVoyageLandInfo>();

		public void Encode(CodedOutputStream writer)
		{
			if( errCode != 0 )
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if( activityId != 0 )
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			// Entries in extarCfgInfo leave out a zero key or zero value. A pair such as (0, 0)
			// becomes an empty entry block that decodes back to (0, 0).
			foreach( KeyValuePair<int, long> dic in extarCfgInfo )
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if( dic.Key != 0 )
				{
					writer.WriteTag(8);
					writer.WriteInt32(dic.Key);
				}
				if( dic.Value != 0 )
				{
					writer.WriteTag(16);
					writer.WriteInt64(dic.Value);
				}
				writer.WriteMessageEnd();
			}
			if( totalCount != 0 )
			{
				writer.WriteTag(24);
				writer.WriteInt32(totalCount);
			}
			// A null step still writes an empty block (tag 34 is field 4). On decode that block
			// becomes a new default ServerActivityVoyageStepInfo, not null.
			foreach( ServerActivityVoyageStepInfo info in stepInfos )
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				if( info != null )
				{
					info.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if( isLandIndex != 0 )
			{
				writer.WriteTag(40);
				writer.WriteInt32(isLandIndex);
			}
			if( treasureIndex != 0 )
			{
				writer.WriteTag(48);
				writer.WriteInt32(treasureIndex);
			}
			foreach( KeyValuePair<int, ActivityVoyageLandInfo> dic_2 in landExp )
			{
				// Tag 58 is field 7. Each port entry holds the port id in field 1 and the nested
				// ActivityVoyageLandInfo in field 2.
				writer.WriteTag(58);
				writer.WriteMessageStart();
				if( dic_2.Key != 0 )
				{
					writer.WriteTag(8);
					writer.WriteInt32(dic_2.Key);
				}
				// When the value is null, field 2 is omitted, and that entry decodes with a null
				// value.
				if( dic_2.Value != null )
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if( dic_2.Value != null )
					{
						dic_2.Value.Encode(writer);
					}
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
		}
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0;
			extarCfgInfo.Clear();
			totalCount = 0;
			stepInfos.Clear();
			isLandIndex = 0;
			treasureIndex = 0;
			landExp.Clear();
			uint tag;
			while( (tag = reader.ReadTag()) != 0 )
			{
				switch( tag )
				{
					case 8032:
						errCode = reader.ReadInt32();
						break;
					case 8:
						activityId = reader.ReadInt64();
						break;
					case 18:
						if( reader.ReadMessageStart() )
						{
							int key_2 = 0;
							long value_2 = 0;
							// This inner loop reuses tag and stops when ReadTag returns 0 at the
							// entry's end. The outer loop then reads its next tag.
							while( (tag = reader.ReadTag()) != 0 )
							{
								switch( tag )
								{
									case 8:
										key_2 = reader.ReadInt32();
										break;
									case 16:
										value_2 = reader.ReadInt64();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// Add throws on a repeated key, so each sort key may appear only once
							// per message.
							extarCfgInfo.Add(key_2, value_2);
							reader.ReadMessageEnd(false);
						}
						break;
					case 24:
						totalCount = reader.ReadInt32();
						break;
					case 34:
						// The step is added to the list even if its nested block is not entered.
						// That case leaves a default object in the list.
						ServerActivityVoyageStepInfo info_2 = null;
						info_2 = new ServerActivityVoyageStepInfo();
						if( reader.ReadMessageStart() )
						{
							info_2.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						stepInfos.Add(info_2);
						break;
					case 40:
						isLandIndex = reader.ReadInt32();
						break;
					case 48:
						treasureIndex = reader.ReadInt32();
						break;
					case 58:
						if( reader.ReadMessageStart() )
						{
							int key_3 = 0;
							ActivityVoyageLandInfo value_3 = null;
							while( (tag = reader.ReadTag()) != 0 )
							{
								switch( tag )
								{
									case 8:
										key_3 = reader.ReadInt32();
										break;
									case 18:
										value_3 = new ActivityVoyageLandInfo();
										if( reader.ReadMessageStart() )
										{
											value_3.Decode(reader);
											reader.ReadMessageEnd(false);
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// As with the config map, a duplicate port id throws here, and a value
							// that is absent is stored as null.
							landExp.Add(key_3, value_3);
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
			errCode = 0;
			activityId = 0;
			extarCfgInfo.Clear();
			totalCount = 0;
			stepInfos.Clear();
			isLandIndex = 0;
			treasureIndex = 0;
			landExp.Clear();
		}
	}
}
