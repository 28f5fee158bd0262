/*
 * Loads the equipment task table: a declared row count, a map from ID to CShipEquipTaskCfg rows,
 * and two packed integer lists exposed as UnlockNeedTaskIds and Ids. While reading, the lists
 * collect into pooled List<int> buffers, which are copied to arrays before the using blocks close.
 * Static Instance lazily creates the shared table from the asset path, I, Count and ContainsKey
 * read through it, and Reload replaces it.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipTask : ConfigBase<CShipEquipTask, CShipEquipTaskCfg, int>, IConfig<CShipEquipTaskCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipTask.bytes";

		public const string FileName = "ShipEquipTask.bytes";

		private static CShipEquipTask sInstance;

		public int CfgCount
		{
			get;
		}

		public IReadOnlyDictionary<int, CShipEquipTaskCfg> Configs
		{
			get;
		}

		public IReadOnlyList<int> UnlockNeedTaskIds
		{
			get;
		}

		public IReadOnlyList<int> Ids
		{
			get;
		}

		public CShipEquipTask(CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CShipEquipTaskCfg> dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipTaskCfg>();
			// The pooled buffers are used only inside these blocks; the published properties hold
			// array copies, not the buffers themselves.
			using (ListPool<int>.Get(out var toRecycle))
			{
				using (ListPool<int>.Get(out var toRecycle2))
				{
					uint tag;
					while ((tag = reader.ReadTag()) != 0)
					{
						switch (tag)
						{
							default:
							{
								reader.SkipLastField();
								continue;
							}
							case 8u:
							{
								CfgCount = reader.ReadInt32();
								// Presizes the dictionary when a positive count precedes every
								// entry, so 25 declared rows give capacity 25.
								if (CfgCount > 0 && dictionary.Count == 0)
								{
									dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipTaskCfg>(CfgCount);
								}
								continue;
							}
							case 18u:
							{
								if (!reader.ReadMessageStart())
								{
									continue;
								}
								int key = 0;
								CShipEquipTaskCfg value = null;
								uint entryTag;
								while ((entryTag = reader.ReadTag()) != 0)
								{
									switch (entryTag)
									{
										default:
										{
											reader.SkipLastField();
											break;
										}
										case 8u:
										{
											key = reader.ReadInt32();
											break;
										}
										case 18u:
										{
											if (reader.ReadMessageStart())
											{
												value = new CShipEquipTaskCfg(reader);
												reader.ReadMessageEnd();
											}
											break;
										}
									}
								}
								// A missing key is stored as 0 and a missing row as null; a
								// repeated key makes Add throw.
								dictionary.Add(key, value);
								reader.ReadMessageEnd();
								continue;
							}
							case 26u:
							{
								if (!reader.ReadMessageStart())
								{
									continue;
								}
								// Field 3 is a packed list: ints are read until the nested limit
								// is reached. An empty list adds nothing, and several occurrences
								// of the field append to the same buffer.
								while (!reader.ReachedLimit)
								{
									int item = reader.ReadInt32();
									toRecycle.Add(item);
								}
								reader.ReadMessageEnd();
								continue;
							}
							case 34u:
							{
								if (!reader.ReadMessageStart())
								{
									continue;
								}
								while (!reader.ReachedLimit)
								{
									int item2 = reader.ReadInt32();
									toRecycle2.Add(item2);
								}
								reader.ReadMessageEnd();
								continue;
							}
						}
					}
					Configs = dictionary;
					// These copies must happen here, before the using blocks dispose the pooled
					// lists.
					UnlockNeedTaskIds = toRecycle.ToArray();
					Ids = toRecycle2.ToArray();
				}
			}
		}

		/// <summary>
		/// 单例
		/// </summary>
		public static CShipEquipTask Instance => sInstance ?? (sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipTask.bytes"));

		/// <summary>
		/// 根据ID获取对象。
		/// </summary>
		/// <param name="typeID"></param>
		/// <returns></returns>
		public static CShipEquipTaskCfg I(int typeID)
		{
			// Returns null for an unknown ID rather than throwing.
			if (!Instance.Configs.TryGetValue(typeID, out CShipEquipTaskCfg value))
			{
				return null;
			}
			return value;
		}

		/// <summary>
		/// 配置总个数。
		/// </summary>
		public static int Count => Instance.Configs.Count;

		/// <summary>
		/// 是否包含ID
		/// </summary>
		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		/// <summary>
		/// 重新加载数据
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipTask.bytes");
		}
	}
}
