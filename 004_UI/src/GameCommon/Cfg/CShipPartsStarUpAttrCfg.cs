/*
 * Parses one star-up record from a length-delimited message. Varint fields 1 to 4 fill the scalar
 * properties, and field 5 is a packed int list collected into StarUpNumericVals.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipPartsStarUpAttrCfg : ICfgProtoBase
	{
		public int Id { get; }

		public int StarUpGroup { get; }

		public int Star { get; }// 星级

		public int Power { get; }// 该星级增加的战力

		public IReadOnlyList<int> StarUpNumericVals { get; }


		public CShipPartsStarUpAttrCfg(CodedInputStream reader)
		{
			Id = 0;
			StarUpGroup = 0;
			Star = 0;
			Power = 0;
			// The pooled scratch list is disposed when the constructor exits, so its values are
			// copied out by ToArray before then.
			using var _ = ListPool<int>.Get(out var starUpNumericValsTmp); 

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						Id = reader.ReadInt32();
						break;
					case 16:
						StarUpGroup = reader.ReadInt32();
						break;
					case 24:
						Star = reader.ReadInt32();
						break;
					case 32:
						Power = reader.ReadInt32();
						break;
					// Tag 42 is field 5, packed. Varints are read until the message limit is
					// reached.
					case 42:
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									int item = reader.ReadInt32();
									starUpNumericValsTmp.Add(item);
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

			StarUpNumericVals = starUpNumericValsTmp.ToArray();
		}
	}
}
