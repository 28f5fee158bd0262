/*
 * Carries the troop state of a building battle: defending and attacking troop id lists, the
 * defending leader troop, an attack index, the defending union, a defence start time and two
 * capacities. Encode always writes both id lists as packed blocks and writes the six scalars only
 * when they are non-zero. Decode clears both lists in place and zeroes the scalars before reading,
 * and Reset repeats that clearing.
 */
namespace alteria
{
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class UpdateBuildingBattleTroopInfosNtf : IMessage
	{
		/// <summary>
		/// Because of the private setter, each list keeps one instance for the object's life, so
		/// code holding a reference sees what Decode changes.
		/// </summary>
		public List<long> defendTroopIds { get; private set; } = new List<long>(){};
		public List<long> attackTroopIds { get; private set; } = new List<long>(){};
		public long defendLeaderTroopID { get; set; }
		public int attackIndex { get; set; }
		public long defendUnionId { get; set; }
		public long defendStartTime { get; set; }
		public long soldierCapacity { get; set; }
		public int memberCapacity { get; set; }		public void Encode(CodedOutputStream writer)
		{
	 		// Tag 10 is field 1 with the length-delimited wire type. It is emitted even when the
	 		// list is empty, which gives an empty packed block.
	 		writer.WriteTag(10);
	 		writer.WriteMessageStart();
			foreach(var item in defendTroopIds)
			{
				writer.WriteInt64(item);
			}
	 		writer.WriteMessageEnd();
	 		writer.WriteTag(18);
	 		writer.WriteMessageStart();
			foreach(var item in attackTroopIds)
			{
				writer.WriteInt64(item);
			}
	 		writer.WriteMessageEnd();
			if (this.defendLeaderTroopID != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.defendLeaderTroopID);
			}
			if (this.attackIndex != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(this.attackIndex);
			}
			if (this.defendUnionId != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(this.defendUnionId);
			}
			if (this.defendStartTime != 0L)
			{
				writer.WriteTag(48);
				writer.WriteInt64(this.defendStartTime);
			}
			if (this.soldierCapacity != 0L)
			{
				writer.WriteTag(56);
				writer.WriteInt64(this.soldierCapacity);
			}
			if (this.memberCapacity != 0)
			{
				writer.WriteTag(64);
				writer.WriteInt32(this.memberCapacity);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			defendTroopIds.Clear();
			attackTroopIds.Clear();
			defendLeaderTroopID = 0L;
            attackIndex = 0;
            defendUnionId = 0L;
            defendStartTime = 0L;
            soldierCapacity = 0L;
            memberCapacity = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 10:
					{
						if (reader.ReadMessageStart())
						{
	    					// Each int64 is read until the bracket's limit. A block with ids 5 and
	    					// 9 adds two entries, appended after any ids from an earlier tag 10 in
	    					// the same stream.
	    					while (!reader.ReachedLimit)
	    					{
								var item = reader.ReadInt64();
								defendTroopIds.Add(item);
	    					}
							reader.ReadMessageEnd(false);
						}
					}
						break;
					case 18:
					{
						if (reader.ReadMessageStart())
						{
	    					while (!reader.ReachedLimit)
	    					{
								var item = reader.ReadInt64();
								attackTroopIds.Add(item);
	    					}
							reader.ReadMessageEnd(false);
						}
					}
						break;
					case 24:
						defendLeaderTroopID = reader.ReadInt64();
						break;
					case 32:
						attackIndex = reader.ReadInt32();
						break;
					case 40:
						defendUnionId = reader.ReadInt64();
						break;
					case 48:
						defendStartTime = reader.ReadInt64();
						break;
					case 56:
						soldierCapacity = reader.ReadInt64();
						break;
					case 64:
						memberCapacity = reader.ReadInt32();
						break;
					default:
						// Unknown tags are skipped, so extra fields from a newer sender do not
						// stop decoding.
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			defendTroopIds.Clear();
			attackTroopIds.Clear();
			defendLeaderTroopID = 0L;
            attackIndex = 0;
            defendUnionId = 0L;
            defendStartTime = 0L;
            soldierCapacity = 0L;
            memberCapacity = 0;
		}
	}
}
