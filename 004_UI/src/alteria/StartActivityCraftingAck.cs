/*
 * StartActivityCraftingAck is the reply to starting a craft, carrying errCode, activityId, a
 * packed list of int config IDs and a totalCount. Encode always writes the list as one block under
 * tag 18, even when empty, and writes the other fields only when non-zero. Decode zeroes the
 * scalars, clears the list it appends to, and reads tags until ReadTag returns 0. Reset restores
 * that same state.
 */
using System;
using System.Collections.Generic;
namespace alteria
{
	/// <summary>
	/// 开始建造，返回cfg id
	/// 102_003 
	/// </summary>
	public sealed class StartActivityCraftingAck : GARBEZO.Google.Protobuf.IResponse
	{


		/// <summary>
		/// Tag 8032, which is field 1004 as a varint, and omitted when 0.
		/// </summary>
		public int errCode { get; set; }
		public long activityId { get; set; }
		/// <summary>
		/// 包含的cfg id
		/// </summary>
		public System.Collections.Generic.List<System.Int32> extarCfgIds { get; private set; } = new System.Collections.Generic.List<System.Int32>();
		/// <summary>
		/// Field 3 as a varint (tag 24), left out when 0.
		/// </summary>
		public int totalCount { get; set; }


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 7 EnumField errCode
			if (this.errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			// 11 LongField activityId
			if (this.activityId != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			// 12 IntField
			writer.WriteTag(18);
			// Values are written back to back with no per-value tag. For example, [7, 9] writes
			// tag 18, a wrapper, 7, 9.
			writer.WriteMessageStart();
			foreach (var v in extarCfgIds)
			{
				writer.WriteInt32(v);
			}
			writer.WriteMessageEnd();
			// 13 IntField totalCount
			if (this.totalCount != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.totalCount);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.errCode = 0;
			this.activityId = 0;
			// The list is cleared because Decode only appends to it.
			this.extarCfgIds.Clear();
			this.totalCount = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032: // 7 EnumField errCode
					{
						this.errCode = reader.ReadInt32();
						break;
					}
					case 8: // 11 LongField activityId
					{
						this.activityId = reader.ReadInt64();
						break;
					}
					case 18: // 12 IntField
					{
						if (reader.ReadMessageStart())
						{
							// Reads until the wrapper's limit, so the list length comes from the
							// block size. An empty block leaves the list empty.
							while (!reader.ReachedLimit)
							{
								System.Int32 value_12 = reader.ReadInt32();
								this.extarCfgIds.Add(value_12);
							}
							reader.ReadMessageEnd();
						}
						break;
					}
					case 24: // 13 IntField totalCount
					{
						this.totalCount = reader.ReadInt32();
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
			this.errCode = 0;
			this.activityId = 0;
			this.extarCfgIds.Clear();
			this.totalCount = 0;
		}
	}
}
