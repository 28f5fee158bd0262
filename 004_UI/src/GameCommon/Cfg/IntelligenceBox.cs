/*
 * Loads intelligence box records from a protobuf stream. CIntelligenceBox reads a record count and
 * a map from ID to CIntelligenceBoxCfg, whose constructor decodes each record's fields from the
 * same reader. A lazily built static instance serves the lookup helpers until Reload replaces it.
 */
#pragma warning  disable 0414
using System.Collections.Generic;
using GARBEZO;
using GameCommon.Cfg;
namespace GameCommon.Cfg
{
	public sealed class CIntelligenceBox : ConfigBase<CIntelligenceBox, CIntelligenceBoxCfg, int>, IConfig<CIntelligenceBoxCfg,int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/IntelligenceBox.bytes";
		public const string FileName = "IntelligenceBox.bytes";
		public   int CfgCount{ get; }
		public   IReadOnlyDictionary<int,CIntelligenceBoxCfg>  Configs{ get; } 
		public CIntelligenceBox(GARBEZO.Google.Protobuf.CodedInputStream reader )
		{
			CfgCount = 0;
			System.Collections.Generic.Dictionary<int,CIntelligenceBoxCfg> _Configs = new System.Collections.Generic.Dictionary<int,CIntelligenceBoxCfg>();
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 0x08:
					{
						CfgCount = reader.ReadInt32();
						// Presizes only while no entries have been read; a count arriving later is
						// just recorded.
						if (CfgCount > 0 && _Configs.Count == 0)
						{
							_Configs = new System.Collections.Generic.Dictionary<int,CIntelligenceBoxCfg>(CfgCount);
						}
						break;
					}
					// map<int32,.GameCommon.Cfg.CIntelligenceBoxCfg> Configs = 2;
					case 0x12:
					{
						if (reader.ReadMessageStart())
						{
							int _Configs_key = 0;
							GameCommon.Cfg.CIntelligenceBoxCfg _Configs_value = null;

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
							    			_Configs_value = new GameCommon.Cfg.CIntelligenceBoxCfg(reader);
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
							// Add throws on a duplicate key; an entry with no key field is stored
							// under 0.
							_Configs.Add(_Configs_key, _Configs_value);	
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
			Configs = _Configs;
		}
		private static CIntelligenceBox sInstance;
		/// <summary>
		/// Built on first access and reused until Reload.
		/// </summary>
		public static CIntelligenceBox Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CIntelligenceBoxCfg I(int typeID)
		{
			// Unknown IDs give null.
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
	/// Fields start at 0 or an empty string, and any field absent from the record's bytes keeps
	/// that default.
	/// </summary>
	public sealed class CIntelligenceBoxCfg : ICfgProtoBase
	{
		public   int ID{ get; }
		public   int collideRadius{ get; }
		public   string DKPerfab{ get; } = "";
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute]
		public   string DKHead{ get; } = "";
		public CIntelligenceBoxCfg(GARBEZO.Google.Protobuf.CodedInputStream reader )
		{
			ID = 0;
			collideRadius = 0;
			DKPerfab = "";
			DKHead = "";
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
					// int32 collideRadius = 2;
					case 0x10:
					{
						collideRadius = reader.ReadInt32();
						break;
					}
					// string DKPerfab = 3;
					case 0x1A:
					{
						// Interning makes equal strings read across many records share one
						// instance.
						DKPerfab = string.Intern(reader.ReadString());
						break;
					}
					// string DKHead = 4;
					case 0x22:
					{
						DKHead = string.Intern(reader.ReadString());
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
		private string mName;
		/// <summary>
		/// Built lazily from the final ID and cached. For example, ID 7 gives the key
		/// "TXT_IntelligenceBox_Name_7", which is passed through
		/// CfgHelper.CheckAndConvertCfgTxtToEmpty.
		/// </summary>
		public   string Name => mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_IntelligenceBox_Name_{ID}")));
	}

}
