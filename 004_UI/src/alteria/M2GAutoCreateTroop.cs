/*
 * Holds the request and reply for creating a troop automatically. The request carries a target, a
 * long capacity and a float maximum. The reply carries an error code, a troop id and an
 * int-to-long map. Both classes encode non-default fields as tagged values. Both decode by
 * resetting and then matching each tag until ReadTag yields 0. The reply's map is sent as one
 * nested key/value entry per dictionary item.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("M2GAutoCreateTroopAck")]
	public sealed class M2GAutoCreateTroopReq : IRequest, IMessage
	{
		public TargetInfoData targetInfo { get; set; }
		public long targetLoadCapacity { get; set; }
		public float targetPlunderingMaxResource { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (targetInfo != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (targetInfo != null)
				{
					targetInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (targetLoadCapacity != default)
			{
				writer.WriteTag(16);
				writer.WriteInt64(targetLoadCapacity);
			}
			if (targetPlunderingMaxResource != default)
			{
				// 29 = (3 << 3) | 5, field 3 as a fixed 32-bit value, which matches WriteFloat. A
				// value of 0.0f, or -0.0f since it compares equal, is left out.
				writer.WriteTag(29);
				writer.WriteFloat(targetPlunderingMaxResource);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.targetInfo = default;
			this.targetLoadCapacity = default;
			this.targetPlunderingMaxResource = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					this.targetInfo = new TargetInfoData();
					if (reader.ReadMessageStart())
					{
						this.targetInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 16:
					this.targetLoadCapacity = reader.ReadInt64();
					continue;
					case 29:
					this.targetPlunderingMaxResource = reader.ReadFloat();
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			targetInfo = default;
			targetLoadCapacity = default;
			targetPlunderingMaxResource = default;
		}
	}

	public sealed class M2GAutoCreateTroopAck : IResponse, IMessage
	{
		public int errCode { get; set; }
		public long defendTroopId { get; set; }
		/// <summary>
		/// Only the class can replace the dictionary. Callers fill it in place, and Decode and
		/// Reset clear it rather than swapping it.
		/// </summary>
		public Dictionary<int, long> noTroopLoseRes { get; private set; } = new Dictionary<int, long>();

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != default)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (defendTroopId != default)
			{
				writer.WriteTag(8);
				writer.WriteInt64(defendTroopId);
			}
			// Every item is written, even one with key and value both 0, in which case the nested
			// entry is empty.
			foreach (var item in noTroopLoseRes)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (item.Key != default)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				if (item.Value != default)
				{
					writer.WriteTag(16);
					writer.WriteInt64(item.Value);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.errCode = default;
			this.defendTroopId = default;
			this.noTroopLoseRes.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					this.defendTroopId = reader.ReadInt64();
					continue;
					case 18:
					if (reader.ReadMessageStart())
					{
						// Key and value start at 0, so a zero that the encoder left out decodes
						// back to 0. For example, item {3, 0} is sent as tag 8 only and yields 3 →
						// 0.
						int __key = default;
						long __value = default;
						while ((tag = reader.ReadTag()) != 0)
						{
							switch (tag)
							{
								case 8:
								__key = reader.ReadInt32();
								continue;
								case 16:
								__value = reader.ReadInt64();
								continue;
								default:
								reader.SkipLastField();
								continue;
							}
						}
						// If the same key arrives in two entries, Dictionary.Add throws
						// ArgumentException.
						noTroopLoseRes.Add(__key, __value);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 8032:
					this.errCode = reader.ReadInt32();
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			errCode = default;
			defendTroopId = default;
			noTroopLoseRes.Clear();
		}
	}
}
