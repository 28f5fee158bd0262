/*
 * Loads the ship skill table from protobuf bytes. Field 1 is the record count, field 2 carries
 * id-keyed entries parsed by CShipSkillCfg, and fields 3 and 4 are packed int lists kept as
 * UpItemIDs and SkillIDs. Two pooled lists buffer the packed values and are copied to arrays
 * before the constructor ends. Access goes through a lazily built static Instance, which Reload
 * replaces.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipSkill : ConfigBase<CShipSkill, CShipSkillCfg, int>, IConfig<CShipSkillCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipSkill.bytes";
		public const string FileName = "ShipSkill.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipSkillCfg> Configs { get; }
		public IReadOnlyList<int> UpItemIDs { get; }
		public IReadOnlyList<int> SkillIDs { get; }

		public CShipSkill(CodedInputStream reader)
		{
			CfgCount = 0;

			var configMapTmp = new Dictionary<int, CShipSkillCfg>();
			// Both pooled lists are disposed at the end of the constructor, so the arrays at the
			// bottom must be made before then.
			using var upItemIDsTmpLock = ListPool<int>.Get(out var upItemIDsTmp); 
			using var skillIDsTmpLock = ListPool<int>.Get(out var skillIDsTmp); 

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
						// The map is presized only when the count is positive and nothing is
						// stored yet, so a late count keeps earlier entries.
						if (CfgCount > 0 && configMapTmp.Count == 0)
						{
							configMapTmp = new Dictionary<int, CShipSkillCfg>(CfgCount);
						}
						break;
					}
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							CShipSkillCfg value = null;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0)
							{
								switch (entryTag)
								{
									case 8:
									{
										key = reader.ReadInt32();
										break;
									}
									case 18:
									{
										if (reader.ReadMessageStart())
										{
											value = new CShipSkillCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}

							// A duplicate key makes Add throw. An entry without a value message
							// stores null.
							configMapTmp.Add(key, value);

							reader.ReadMessageEnd();
						}
						break;
					}
					// Tag 26 is field 3, packed. Unpacked elements would carry tag 24 and fall to
					// the skip branch.
					case 26:
					{
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								int item = reader.ReadInt32();
								upItemIDsTmp.Add(item);
							}
							reader.ReadMessageEnd();
						}
						break;
					}
					case 34:
					{
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								int item = reader.ReadInt32();
								skillIDsTmp.Add(item);
							}
							reader.ReadMessageEnd();
						}
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}

			Configs = configMapTmp;
			UpItemIDs = upItemIDsTmp.ToArray();
			SkillIDs = skillIDsTmp.ToArray();
		}

		static CShipSkill sInstance;
		public static CShipSkill Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		/// <summary>
		/// Returns null when the id is not loaded.
		/// </summary>
		public static CShipSkillCfg I(int typeID)
		{
			return Instance.Configs.TryGetValue(typeID, out CShipSkillCfg cfg) ? cfg : null;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
