/*
 * Reply holding an error code, activity id, damage, combat power and round count as protobuf
 * varints. Encode skips zero values, and Decode starts each property from zero, so an omitted
 * damage or round count reads as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	
	public sealed class M2GCalcActivityExerciseDamageAck : IResponse, IMessage
	{
		public int errCode
		{
			get; set;
		}
		public long activityId
		{
			get; set;
		}
		public long damage
		{
			get; set;
		}
		public long combatPower
		{
			get; set;
		}
		public int roundCount
		{
			get; set;
		}
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (damage != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(damage);
			}
			if (combatPower != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(combatPower);
			}
			if (roundCount != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(roundCount);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0L;
			damage = 0L;
			combatPower = 0L;
			roundCount = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8032u:
					errCode = reader.ReadInt32();
					break;
				case 8u:
					activityId = reader.ReadInt64();
					break;
				case 16u:
					damage = reader.ReadInt64();
					break;
				case 24u:
					combatPower = reader.ReadInt64();
					break;
				case 32u:
					roundCount = reader.ReadInt32();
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
			activityId = 0L;
			damage = 0L;
			combatPower = 0L;
			roundCount = 0;
		}
	}
}
