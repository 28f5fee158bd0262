/*
 * Reads one parts-info row from an opened nested message: five int scalars, two packed int lists,
 * a repeated string list, and a localized name that is built lazily. The lists are gathered in
 * pooled buffers and copied to arrays once the message ends.
 */
using System.Collections.Generic;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipPartsInfoCfg : ICfgProtoBase
	{
		private string mName;

		public int Id { get; }
		public int UnlockShipLevel { get; }
		public int LevelUpData { get; }
		public int StarUpData { get; }
		public int LevelUpAttrType { get; }
		public IReadOnlyList<int> UpgradeQualityNeedStars { get; }
		public IReadOnlyList<string> DKQualities { get; }
		public IReadOnlyList<int> UpgradeNumericTypes { get; }

		public CShipPartsInfoCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			Id = 0;
			UnlockShipLevel = 0;
			LevelUpData = 0;
			StarUpData = 0;
			LevelUpAttrType = 0;
			// Each pooled buffer is disposed at constructor exit, which is why the three
			// properties below are filled with ToArray copies.
			using var __table7 = ListPool<int>.Get(out var _upgradeQualityNeedStars);
			using var __table8 = ListPool<string>.Get(out var _dKQualities);
			using var __table9 = ListPool<int>.Get(out var _upgradeNumericTypes);
			uint tag;
			// Field 2 has no case here, so if it appears in the data it is skipped by
			// SkipLastField.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						Id = reader.ReadInt32();
						break;
					case 24:
						UnlockShipLevel = reader.ReadInt32();
						break;
					case 32:
						LevelUpData = reader.ReadInt32();
						break;
					case 40:
						StarUpData = reader.ReadInt32();
						break;
					case 48:
						LevelUpAttrType = reader.ReadInt32();
						break;
					// 58 is (7 << 3) | 2, field 7 packed. Its varints are read until ReachedLimit
					// marks the end of the block.
					case 58:
					{
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var _value = reader.ReadInt32();
								_upgradeQualityNeedStars.Add(_value);
							}
							reader.ReadMessageEnd (false);
						}
						break;
					}
					// 66 is field 8, a repeated string that is not packed. Each occurrence carries
					// one string and is appended in order, and interning lets equal quality
					// strings share one instance.
					case 66:
					{
						var _value = string.Intern(reader.ReadString());
						_dKQualities.Add(_value);
						break;
					}
					case 74:
					{
						// 74 is field 9, packed the same way as field 7.
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var _value = reader.ReadInt32();
								_upgradeNumericTypes.Add(_value);
							}
							reader.ReadMessageEnd (false);
						}
						break;
					}
					default:
						reader.SkipLastField();
						break;
				}
			}

			UpgradeQualityNeedStars = _upgradeQualityNeedStars.ToArray();
			DKQualities = _dKQualities.ToArray();
			UpgradeNumericTypes = _upgradeNumericTypes.ToArray();
		}

		public string Name
		{
			get
			{
				if (mName == null)
				{
					// The key comes from Id; for example, Id 7 gives TXT_ShipPartsInfo_Name_7. The
					// helper's result is cached unless it is null.
					mName	= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipPartsInfo_Name_{Id}"));
				}

				return mName;
			}
		}
	}
}
