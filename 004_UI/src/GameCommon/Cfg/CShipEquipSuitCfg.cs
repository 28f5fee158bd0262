/*
 * Decodes one equipment suit row: its ID and two int-to-int maps, each sent as repeated key/value
 * entry messages. Three localized texts are not read from the stream. Instead they are resolved
 * from ID on first access and then cached.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipSuitCfg : ICfgProtoBase
	{
		private string mPlanName;

		private string mEffectDes;

		private string mConditionDes;

		public int ID
		{
			get;
		}

		public IReadOnlyDictionary<int, int> AffixInfos
		{
			get;
		}

		public IReadOnlyDictionary<int, int> Conditions
		{
			get;
		}

		public CShipEquipSuitCfg(CodedInputStream reader)
		{
			ID = 0;
			Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
			Dictionary<int, int> dictionary2 = new System.Collections.Generic.Dictionary<int, int>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
					case 8u:
						ID = reader.ReadInt32();
						break;
					// Tag 42 is field 5 and tag 50 is field 6, both length-delimited. An entry
					// missing its key or value contributes 0 for it, and a repeated key makes Add
					// throw.
					case 42u:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							int new_Val = 0;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0)
							{
								switch (entryTag)
								{
									default:
										reader.SkipLastField();
										break;
									case 8u:
										key = reader.ReadInt32();
										break;
									case 16u:
										new_Val = reader.ReadInt32();
										break;
								}
							}
							dictionary.Add(key, new_Val);
							reader.ReadMessageEnd();
						}
						break;
					}
					case 50u:
					{
						if (reader.ReadMessageStart())
						{
							int key2 = 0;
							int new_Val2 = 0;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0)
							{
								switch (entryTag)
								{
									default:
										reader.SkipLastField();
										break;
									case 8u:
										key2 = reader.ReadInt32();
										break;
									case 16u:
										new_Val2 = reader.ReadInt32();
										break;
								}
							}
							dictionary2.Add(key2, new_Val2);
							reader.ReadMessageEnd();
						}
						break;
					}
				}
			}
			AffixInfos = dictionary;
			Conditions = dictionary2;
		}

		public string PlanName
		{
			get
			{
				// For ID 12 the key is TXT_ShipEquipSuit_PlanName_12. The helper's result is
				// cached, and it is recomputed on later reads only if the helper returned null.
				if (mPlanName == null)
				{
					mPlanName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipEquipSuit_PlanName_{ID}"));
				}
				return mPlanName;
			}
		}

		public string EffectDes
		{
			get
			{
				if (mEffectDes == null)
				{
					mEffectDes = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipEquipSuit_EffectDes_{ID}"));
				}
				return mEffectDes;
			}
		}

		public string ConditionDes
		{
			get
			{
				if (mConditionDes == null)
				{
					mConditionDes = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipEquipSuit_ConditionDes_{ID}"));
				}
				return mConditionDes;
			}
		}
	}
}
