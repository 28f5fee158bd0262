/*
 * Loads the horde table from its protobuf asset into an id-keyed dictionary of CHordeCfgCfg rows,
 * reached through a lazily created static instance. Field 1 optionally presizes the dictionary and
 * field 2 carries the rows as map entries. The static helpers all load through Instance on first
 * use.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CHordeCfg : ConfigBase<CHordeCfg, CHordeCfgCfg, int>,
		IConfig<CHordeCfgCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/HordeCfg.bytes";
		public const string FileName = "HordeCfg.bytes";

		private static CHordeCfg sInstance;

		/// <summary>
		/// configCount
		/// </summary>
		public int CfgCount { get; }

		/// <summary>
		/// HordeCfg list
		/// </summary>
		public IReadOnlyDictionary<int, CHordeCfgCfg> Configs { get; }

        #region Init
        public CHordeCfg(CodedInputStream reader)
		{
			CfgCount = 0;
			
			Dictionary<int, CHordeCfgCfg> _tempCfg = new Dictionary<int, CHordeCfgCfg>();

                
				uint tag;//用来接后序遍历读取的tag信息
				while ((tag = reader.ReadTag()) != 0)//读取tag
				{

					switch (tag)//判断tag信息
					{

						// Presizing happens only while the dictionary is still empty, so a count
						// placed after the rows has no effect on it.
						case 8u://tag ： configCount
							CfgCount = reader.ReadInt32();
							if (CfgCount > 0 && _tempCfg.Count == 0)
							{
								_tempCfg = new Dictionary<int, CHordeCfgCfg>(CfgCount);
							}
							break;
						// The entry key is inner field 1 and the row is inner field 2. Duplicate
						// keys make Add throw, and an entry with no row maps its key to null.
						case 18u://tag ： HordeCfg list
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CHordeCfgCfg _value = null;
								uint entryTag;//用来接后序遍历读取的tag信息
								while ((entryTag = reader.ReadTag()) != 0)//读取tag
								{
									switch (entryTag)//判断tag信息
									{
										case 8u:
											_key = reader.ReadInt32();
											break;
										case 18u:
											if (reader.ReadMessageStart())//检测到内容开头
											{
												_value = new CHordeCfgCfg(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								_tempCfg.Add(_key, _value);
								reader.ReadMessageEnd(false);
							}
							break;
						default:
							reader.SkipLastField();
							break;
					}
				}
				
				Configs = _tempCfg;
			}
			
        #endregion

        #region Helper
        public static CHordeCfg Instance
		{
			get
			{
                return sInstance ?? (sInstance = ConfigBase<CHordeCfg, CHordeCfgCfg, int>.CreateInstance(
					AssetPath));
            }
		}

		/// <summary>
		/// Returns null instead of throwing for absent ids.
		/// </summary>
		public static CHordeCfgCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CHordeCfgCfg cfg))
			{
				return null;
			}

			return cfg;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		/// <summary>
		/// Reloads from AssetPath and replaces the cache; earlier references keep the old table.
		/// </summary>
		public static void Reload()
		{
			sInstance = ConfigBase<CHordeCfg,CHordeCfgCfg,int>.CreateInstance(AssetPath);
		}
		#endregion
	}
}
