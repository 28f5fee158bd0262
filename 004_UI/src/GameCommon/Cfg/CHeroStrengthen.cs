/*
 * Loads the hero strengthen table from a protobuf-encoded asset and serves it through a lazily
 * created static instance. The constructor walks the top-level fields of the stream. These are an
 * optional entry count used to presize the row dictionary, repeated map entries pairing an int key
 * with a CHeroStrengthenCfg built by that class's own constructor, and repeated group entries
 * pairing an int with a CListInt32InnerMessage. The static helpers all go through Instance, so
 * whichever one is called first performs the load.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CHeroStrengthen : ConfigBase<CHeroStrengthen, CHeroStrengthenCfg, int>,
		IConfig<CHeroStrengthenCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroStrengthen.bytes";
		public const string FileName = "HeroStrengthen.bytes";

		/// <summary>
		/// Cached table; it stays null until Instance or Reload first runs CreateInstance.
		/// </summary>
		private static CHeroStrengthen sInstance;

		/// <summary>
		/// configCount
		/// </summary>
		public int CfgCount { get; }

		/// <summary>
		/// HeroStrengthen list
		/// </summary>
		public IReadOnlyDictionary<int, CHeroStrengthenCfg> Configs { get; }

		/// <summary>
		/// key:组id
		/// value:按顺序排好的id表
		/// </summary>
		public IReadOnlyDictionary<int,CListInt32InnerMessage> GroupIDs {get; }

        #region Init
        public CHeroStrengthen(CodedInputStream reader)
		{
			CfgCount = 0;
			
			Dictionary<int, CHeroStrengthenCfg> _tempCfg = new Dictionary<int, CHeroStrengthenCfg>();
				Dictionary<int,CListInt32InnerMessage> _tempGroupIDs = new Dictionary<int,CListInt32InnerMessage>();

                
				uint tag;//用来接后序遍历读取的tag信息
				while ((tag = reader.ReadTag()) != 0)//读取tag
				{

					switch (tag)//判断tag信息
					{

						// Wire tag 8 is field 1 as a varint. A positive count that arrives before
						// any entry replaces the empty dictionary with one presized to it, e.g.
						// 120 gives capacity 120. A count seen after entries only sets CfgCount
						// and leaves the filled dictionary as it is.
						case 8u://tag ： configCount
							CfgCount = reader.ReadInt32();
							if (CfgCount > 0 && _tempCfg.Count == 0)
							{
								_tempCfg = new Dictionary<int, CHeroStrengthenCfg>(CfgCount);
							}
							break;
						// Tag 18 is field 2, length-delimited: one map entry whose key is inner
						// field 1 and whose value is inner field 2. An entry with no key is stored
						// under 0, and one with no value stores null. A repeated key makes
						// Dictionary.Add throw, which aborts the load.
						case 18u://tag ： HeroStrengthen list
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CHeroStrengthenCfg _value = null;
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
												_value = new CHeroStrengthenCfg(reader);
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
						// Tag 26 is field 3, with the same entry layout, and fills GroupIDs.
						case 26u://tag ： key:组id
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CListInt32InnerMessage _value = null;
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
												_value = new CListInt32InnerMessage(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								_tempGroupIDs.Add(_key, _value);
								reader.ReadMessageEnd(false);
							}
							break;
						// Unknown top-level fields are skipped rather than rejected.
						default:
							reader.SkipLastField();
							break;
					}
				}
				
				Configs = _tempCfg;
					GroupIDs=_tempGroupIDs;
			}
			
        #endregion

        #region Helper
        public static CHeroStrengthen Instance
		{
			get
			{
                // Loads on first access only; later calls return the cached table.
                return sInstance ?? (sInstance = ConfigBase<CHeroStrengthen, CHeroStrengthenCfg, int>.CreateInstance(
					AssetPath));
            }
		}

		/// <summary>
		/// Returns null for an id that is not in the table instead of throwing.
		/// </summary>
		public static CHeroStrengthenCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CHeroStrengthenCfg cfg))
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
		/// Replaces the cached table with a fresh load; references to the old instance held
		/// elsewhere keep the old data.
		/// </summary>
		public static void Reload()
		{
			sInstance = ConfigBase<CHeroStrengthen,CHeroStrengthenCfg,int>.CreateInstance(AssetPath);
		}
		#endregion
	}
}
