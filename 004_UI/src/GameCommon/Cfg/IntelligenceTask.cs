/*
 * Loads intelligence task data from a protobuf stream into CIntelligenceTask, which holds task
 * records by ID together with group info and two int-to-int maps. The outer constructor reads
 * field 1 as a record count, then one nested key/value entry per map element. CIntelligenceTaskCfg
 * decodes each task record from the same reader, gathering its packed int list in a pooled buffer
 * and copying it to an array. Text properties on a record are looked up lazily from keys built
 * with its ID. A cached static instance backs the lookup helpers until Reload rebuilds it.
 */
#pragma warning  disable 0414
using System.Collections.Generic;
using GARBEZO;
using GameCommon.Cfg;
namespace GameCommon.Cfg
{
	public sealed class CIntelligenceTask : ConfigBase<CIntelligenceTask, CIntelligenceTaskCfg, int>, IConfig<CIntelligenceTaskCfg,int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/IntelligenceTask.bytes";
		public const string FileName = "IntelligenceTask.bytes";
		public   int CfgCount{ get; }
		public   IReadOnlyDictionary<int,CIntelligenceTaskCfg>  Configs{ get; } 
		public   IReadOnlyDictionary<int,CIntelligenceTaskGroupInfos>  GroupInfos{ get; } 
		/// <summary>
		/// Values default to 0 when an entry lacks field 2.
		/// </summary>
		public   IReadOnlyDictionary<int,int>  PirateLvToIDs{ get; } 
		public   IReadOnlyDictionary<int,int>  ActvLvToIDs{ get; } 
		public CIntelligenceTask(GARBEZO.Google.Protobuf.CodedInputStream reader )
		{
			CfgCount = 0;
			System.Collections.Generic.Dictionary<int,CIntelligenceTaskCfg> _Configs = new System.Collections.Generic.Dictionary<int,CIntelligenceTaskCfg>();
			System.Collections.Generic.Dictionary<int,CIntelligenceTaskGroupInfos> _GroupInfos = new System.Collections.Generic.Dictionary<int,CIntelligenceTaskGroupInfos>();
			System.Collections.Generic.Dictionary<int,int> _PirateLvToIDs = new System.Collections.Generic.Dictionary<int,int>();
			System.Collections.Generic.Dictionary<int,int> _ActvLvToIDs = new System.Collections.Generic.Dictionary<int,int>();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 0x08:
					{
						CfgCount = reader.ReadInt32();
						// The dictionary is presized only if the count arrives before any Configs
						// entry.
						if (CfgCount > 0 && _Configs.Count == 0)
						{
							_Configs = new System.Collections.Generic.Dictionary<int,CIntelligenceTaskCfg>(CfgCount);
						}
						break;
					}
					// map<int32,.GameCommon.Cfg.CIntelligenceTaskCfg> Configs = 2;
					case 0x12:
					{
						if (reader.ReadMessageStart())
						{
							int _Configs_key = 0;
							GameCommon.Cfg.CIntelligenceTaskCfg _Configs_value = null;

							uint _tag;
							while ((_tag = reader.ReadTag()) != 0)
							{
							    switch (_tag)
							    {
							        case 0x08:
							        {
							            _Configs_key = reader.ReadInt32();
							            break;
							        }
							        case 0x12:
							    	{
							    		if (reader.ReadMessageStart())
							    		{
							    			_Configs_value = new GameCommon.Cfg.CIntelligenceTaskCfg(reader);
							    			reader.ReadMessageEnd(false);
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
							// A duplicate task ID throws and stops the load.
							_Configs.Add(_Configs_key, _Configs_value);	
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// map<int32,.GameCommon.Cfg.CIntelligenceTaskGroupInfos> GroupInfos = 3;
					case 0x1A:
					{
						// Group info values are nested messages, and they are null when an entry
						// has no field 2.
						if (reader.ReadMessageStart())
						{
							int _GroupInfos_key = 0;
							GameCommon.Cfg.CIntelligenceTaskGroupInfos _GroupInfos_value = null;

							uint _tag;
							while ((_tag = reader.ReadTag()) != 0)
							{
							    switch (_tag)
							    {
							        case 0x08:
							        {
							            _GroupInfos_key = reader.ReadInt32();
							            break;
							        }
							        case 0x12:
							    	{
							    		if (reader.ReadMessageStart())
							    		{
							    			_GroupInfos_value = new GameCommon.Cfg.CIntelligenceTaskGroupInfos(reader);
							    			reader.ReadMessageEnd(false);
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
							_GroupInfos.Add(_GroupInfos_key, _GroupInfos_value);	
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// map<int32,int32> PirateLvToIDs = 4;
					case 0x22:
					{
						// Int map entries carry their value under tag 0x10, a varint.
						if (reader.ReadMessageStart())
						{
							int _PirateLvToIDs_key = 0;
							int _PirateLvToIDs_value = 0;

							uint _tag;
							while ((_tag = reader.ReadTag()) != 0)
							{
							    switch (_tag)
							    {
							        case 0x08:
							        {
							            _PirateLvToIDs_key = reader.ReadInt32();
							            break;
							        }
							        case 0x10:
							    	{
							            _PirateLvToIDs_value = reader.ReadInt32();
							            break;
							    	}
							        default:
							        {
							            reader.SkipLastField();
							            break;
							        }
							    }
							}
							// Repeated level keys throw on Add.
							_PirateLvToIDs.Add(_PirateLvToIDs_key, _PirateLvToIDs_value);	
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// map<int32,int32> ActvLvToIDs = 5;
					case 0x2A:
					{
						if (reader.ReadMessageStart())
						{
							int _ActvLvToIDs_key = 0;
							int _ActvLvToIDs_value = 0;

							uint _tag;
							while ((_tag = reader.ReadTag()) != 0)
							{
							    switch (_tag)
							    {
							        case 0x08:
							        {
							            _ActvLvToIDs_key = reader.ReadInt32();
							            break;
							        }
							        case 0x10:
							    	{
							            _ActvLvToIDs_value = reader.ReadInt32();
							            break;
							    	}
							        default:
							        {
							            reader.SkipLastField();
							            break;
							        }
							    }
							}
							_ActvLvToIDs.Add(_ActvLvToIDs_key, _ActvLvToIDs_value);	
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// Unknown top-level fields are skipped.
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
			// All four collections are assigned only after every tag has been consumed.
			Configs = _Configs;
			GroupInfos = _GroupInfos;
			PirateLvToIDs = _PirateLvToIDs;
			ActvLvToIDs = _ActvLvToIDs;
		}
		private static CIntelligenceTask sInstance;
		/// <summary>
		/// Built on first access and reused until Reload.
		/// </summary>
		public static CIntelligenceTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CIntelligenceTaskCfg I(int typeID)
		{
			// Unknown IDs give null rather than an exception.
			return Instance.Configs.TryGetValue(typeID, out var target) ? target : null;
		}

		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// An immutable task record: scalars default to 0, strings to empty and the list to empty, so
	/// absent fields keep those values.
	/// </summary>
	public sealed class CIntelligenceTaskCfg : ICfgProtoBase
	{
		public   int ID{ get; }
		public   int TaskGroup{ get; }
		public   int Quality{ get; }
		public   int Weight{ get; }
		public   int Type{ get; }
		public   int Value{ get; }
		public   IReadOnlyList<int>  PowerParameter{ get; } 
		public   int RewardId{ get; }
		public   string DKBgImg{ get; } = "";
		public   string DKIcon{ get; } = "";
		public   string DKIconBg{ get; } = "";
		public   int Dialogue{ get; }
		public   int BattleReplay{ get; }
		public   int DialogueBefore{ get; }
		public   int DialogueAfter{ get; }
		public   int TaskID{ get; }
		public   int HeroID{ get; }
		public   long Life{ get; }
		public   int ScopeRadius{ get; }
		public   int ScopeRadiusMin{ get; }
		public CIntelligenceTaskCfg(GARBEZO.Google.Protobuf.CodedInputStream reader )
		{
			DKBgImg = "";
			DKIcon = "";
			DKIconBg = "";
			ID = 0;
			TaskGroup = 0;
			Quality = 0;
			Weight = 0;
			Type = 0;
			Value = 0;
			// The pooled buffer is valid only inside this block; PowerParameter takes a copy at
			// the end.
			using (GameCommon.Pool.ListPool<int>.Get(out var _PowerParameter))
			{
				RewardId = 0;
				DKBgImg = "";
				DKIcon = "";
				DKIconBg = "";
				Dialogue = 0;
				BattleReplay = 0;
				DialogueBefore = 0;
				DialogueAfter = 0;
				TaskID = 0;
				HeroID = 0;
				Life = 0;
				ScopeRadius = 0;
				ScopeRadiusMin = 0;
				uint tag;
				while((tag = reader.ReadTag()) != 0)
				{
					switch (tag)
					{
						// int32 ID = 1;
						case 0x08:
						{
							ID = reader.ReadInt32();
							break;
						}
						// int32 TaskGroup = 2;
						case 0x10:
						{
							TaskGroup = reader.ReadInt32();
							break;
						}
						// int32 Quality = 3;
						case 0x18:
						{
							Quality = reader.ReadInt32();
							break;
						}
						// int32 Weight = 4;
						case 0x20:
						{
							Weight = reader.ReadInt32();
							break;
						}
						// int32 Type = 5;
						case 0x28:
						{
							Type = reader.ReadInt32();
							break;
						}
						// int32 Value = 6;
						case 0x30:
						{
							Value = reader.ReadInt32();
							break;
						}
						// repeated int32 PowerParameter = 7;
						case 0x3A:
						{
							// Only the length-delimited form, tag (7 << 3) | 2, is read here.
							// Elements sent one per tag would carry 0x38, fall to default and be
							// skipped.
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var cfg= reader.ReadInt32();
									_PowerParameter.Add(cfg);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// int32 RewardId = 8;
						case 0x40:
						{
							RewardId = reader.ReadInt32();
							break;
						}
						// string DKBgImg = 10;
						case 0x52:
						{
							// Interned so that repeated image names share one string.
							DKBgImg = string.Intern(reader.ReadString());
							break;
						}
						// string DKIcon = 11;
						case 0x5A:
						{
							DKIcon = string.Intern(reader.ReadString());
							break;
						}
						// string DKIconBg = 12;
						case 0x62:
						{
							DKIconBg = string.Intern(reader.ReadString());
							break;
						}
						// int32 Dialogue = 13;
						case 0x68:
						{
							Dialogue = reader.ReadInt32();
							break;
						}
						// int32 BattleReplay = 14;
						case 0x70:
						{
							BattleReplay = reader.ReadInt32();
							break;
						}
						// int32 DialogueBefore = 15;
						case 0x78:
						{
							DialogueBefore = reader.ReadInt32();
							break;
						}
						// int32 DialogueAfter = 16;
						case 0x80:
						{
							// The tag is 16 << 3 = 128. On the wire it takes a two-byte varint,
							// but ReadTag returns the decoded value.
							DialogueAfter = reader.ReadInt32();
							break;
						}
						// int32 TaskID = 18;
						case 0x90:
						{
							TaskID = reader.ReadInt32();
							break;
						}
						// int32 HeroID = 19;
						case 0x98:
						{
							HeroID = reader.ReadInt32();
							break;
						}
						// int64 Life = 20;
						case 0xA0:
						{
							// Field 20 is read as 64-bit; its tag is 20 << 3 = 0xA0.
							Life = reader.ReadInt64();
							break;
						}
						// int32 ScopeRadius = 21;
						case 0xA8:
						{
							ScopeRadius = reader.ReadInt32();
							break;
						}
						// int32 ScopeRadiusMin = 22;
						case 0xB0:
						{
							ScopeRadiusMin = reader.ReadInt32();
							break;
						}
						// Unknown or unlisted field numbers are skipped.
						default:
						{
							reader.SkipLastField();
							break;
						}
					}
				}
				// Copied into an array before the using block disposes the pooled list.
				PowerParameter = _PowerParameter.ToArray();
			}
		}
		private string mTXTTitle;
		/// <summary>
		/// Computed on first read from the final ID and cached. For example, ID 12 gives
		/// "TXT_IntelligenceTask_TXTTitle_12".
		/// </summary>
		public   string TXTTitle => mTXTTitle ?? (mTXTTitle = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_IntelligenceTask_TXTTitle_{ID}")));
		private string mGameTitle;
		/// <summary>
		/// Works the same way with a GameTitle key: ID 12 gives
		/// "TXT_IntelligenceTask_GameTitle_12".
		/// </summary>
		public   string GameTitle => mGameTitle ?? (mGameTitle = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_IntelligenceTask_GameTitle_{ID}")));
	}

}
