/*
 * Reads one ship level row from a nested message the caller has already opened. Scalar fields are
 * filled by tag, and field 11 map entries are collected into AffixInfos.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipLevelCfg : ICfgProtoBase
	{
		public int ID { get; }
		public int Type { get; }
		public int Level { get; }
		public int Power { get; }
		public float MarchingSpeed { get; }
		public int TroopCapacity { get; }
		public int Load { get; }
		public int Item { get; }
		public int Num { get; }
		public int HeroNum { get; }
		public IReadOnlyDictionary<int, int> AffixInfos { get; }

		public CShipLevelCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			Type = 0;
			Level = 0;
			Power = 0;
			MarchingSpeed = 0;
			TroopCapacity = 0;
			Load = 0;
			Item = 0;
			Num = 0;
			HeroNum = 0;
			var _affixInfos = new Dictionary<int, int>();
			uint tag;
			// The loop ends when ReadTag returns 0 at the limit of the message opened by the
			// caller. Unknown tags are skipped, and any field missing from the data keeps the zero
			// set above.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						Type = reader.ReadInt32();
						break;
					case 24:
						Level = reader.ReadInt32();
						break;
					case 32:
						Power = reader.ReadInt32();
						break;
					// 45 is (5 << 3) | 5, which is field 5 with wire type 5, a fixed 32-bit value.
					// That is why this field uses ReadFloat rather than a varint read.
					case 45:
						MarchingSpeed = reader.ReadFloat();
						break;
					case 48:
						TroopCapacity = reader.ReadInt32();
						break;
					case 56:
						Load = reader.ReadInt32();
						break;
					case 64:
						Item = reader.ReadInt32();
						break;
					case 72:
						Num = reader.ReadInt32();
						break;
					case 80:
						HeroNum = reader.ReadInt32();
						break;
					// 90 is (11 << 3) | 2, field 11 length-delimited. Each occurrence is one
					// key/value entry, with tag 8 as the key and tag 16 as the value. A repeated
					// key makes Add throw.
					case 90:
					{
						if (reader.ReadMessageStart())
						{
							var affixInfosKey = 0;
							var affixInfosValue = 0;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0)
							{
								switch (tag2)
								{
									case 8:
										affixInfosKey = reader.ReadInt32();
										break;
										case 16:
											affixInfosValue = reader.ReadInt32();
											break;
									default:
										reader.SkipLastField();
										break;
								}
							}

							_affixInfos.Add(affixInfosKey, affixInfosValue);
							reader.ReadMessageEnd (false);
						}

						break;
					}
					default:
						reader.SkipLastField();
						break;
				}
			}

			AffixInfos = _affixInfos;
		}
	}
}
