/*
 * Decodes the building-speech table. Besides the id-to-CBuildingSpeechCfg dictionary, field 3
 * carries a second map from an int key to a CListStringInnerMessage. Both maps are filled from
 * repeated embedded key-value entries and published as read-only dictionaries. They are reached
 * through a cached singleton that Reload replaces.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CBuildingSpeech: ConfigBase<CBuildingSpeech, CBuildingSpeechCfg, int>, IConfig<CBuildingSpeechCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/BuildingSpeech.bytes";
		public const string FileName = "BuildingSpeech.bytes";
			
		private static CBuildingSpeech sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CBuildingSpeechCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListStringInnerMessage> BuildingSpeeches { get; }
		/// <summary>
		/// Fields can arrive in any order, and unknown tags are skipped. Each map entry is closed
		/// with ReadMessageEnd once its inner tag loop reaches the entry's end.
		/// </summary>
		public CBuildingSpeech(CodedInputStream reader) 		{
			CfgCount = 0;
			var xConfigs = new Dictionary<int, CBuildingSpeechCfg>();
            var xBuildingSpeeches = new Dictionary<int, CListStringInnerMessage>();
			var fieldNumber = 0u;
			while ((fieldNumber = reader.ReadTag()) != 0)
			{
				switch (fieldNumber)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
                        // Presizes Configs only before any entry has been added; BuildingSpeeches
                        // is never presized.
                        if (CfgCount > 0 && xConfigs.Count == 0)
                        {
                            xConfigs = new Dictionary<int, CBuildingSpeechCfg>(CfgCount);
                        }
                        break;
					}
					case 18:
					{
						if(reader.ReadMessageStart())
                        {
							int key = 0;
							CBuildingSpeechCfg value = null;
                            uint subFieldNumber;
				            while ((subFieldNumber = reader.ReadTag()) != 0)
				            {
                                switch(subFieldNumber)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CBuildingSpeechCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A missing key becomes 0 and a missing value stays null. A duplicate
                            // key throws from Add and aborts the load.
                            xConfigs.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					// Tag 26 is field 3, length-delimited, with one entry per occurrence: the key
					// in sub-field 1 and the string-list value in sub-field 2. A missing value is
					// stored as null, and a duplicate key throws from Add.
					case 26:
					{
						if(reader.ReadMessageStart())
                        {
							int key = 0;
							CListStringInnerMessage value = null;
                            uint subFieldNumber;
				            while ((subFieldNumber = reader.ReadTag()) != 0)
				            {
                                switch(subFieldNumber)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CListStringInnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            xBuildingSpeeches.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					
					default: reader.SkipLastField(); break;
				}
			}
            Configs = xConfigs;
            BuildingSpeeches = xBuildingSpeeches;
		}
		/// <summary>
		/// The first access creates and caches the table from AssetPath, and later accesses reuse
		/// it until Reload.
		/// </summary>
		public static CBuildingSpeech Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		/// <summary>
		/// Returns null for an unknown id rather than throwing.
		/// </summary>
		public static CBuildingSpeechCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
		public static int Count => Instance.Configs.Count;
		/// <summary>
		/// Checks only Configs; the keys of BuildingSpeeches form a separate set.
		/// </summary>
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		/// <summary>
		/// Replaces the singleton; collections and rows obtained earlier keep the previous data.
		/// </summary>
		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
