/*
 * Decodes PersonalizeAvatarCfg.bytes into Configs, which holds CPersonalizeAvatarCfgCfg rows keyed
 * by int; each row carries an ID, an Order and an interned image path. The table constructor reads
 * the top-level fields and hands each embedded row to the row constructor on the same reader. The
 * table is cached in sInstance and built on first access through Instance, which I, Count and
 * ContainsKey use; Reload replaces it.
 */
#pragma warning disable CS1591

using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;

namespace GameCommon.Cfg
{
	/// <summary>
	/// @classname: CPersonalizeAvatarCfg
	/// @classindex: 1
	/// </summary>
	public sealed class CPersonalizeAvatarCfg : ConfigBase<CPersonalizeAvatarCfg,CPersonalizeAvatarCfgCfg, int>, IConfig<CPersonalizeAvatarCfgCfg, int>, ICfgBase, ICfgProtoBase {
		/// <summary>
		/// 获取Asset路径
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PersonalizeAvatarCfg.bytes";

		/// <summary>
		/// 获取文件名
		/// </summary>
		public const string FileName = "PersonalizeAvatarCfg.bytes";

		/// <summary>
		/// Stays null until Instance or Reload loads it.
		/// </summary>
		private static CPersonalizeAvatarCfg sInstance = null;
		/// <summary>配置组中的配置的数量</summary> 
		public int CfgCount { get; }
		/// <summary>配置组字典</summary> 
		public IReadOnlyDictionary<int,CPersonalizeAvatarCfgCfg> Configs { get; }

		public CPersonalizeAvatarCfg(CodedInputStream reader)
		{
			CfgCount = default(int);
			var _tempConfigs = new Dictionary<int,CPersonalizeAvatarCfgCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				//1
				case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						CfgCount = reader.ReadInt32();
						// Presizes only while no row has been added; a CfgCount of 0 or less keeps
						// the default dictionary.
						if (CfgCount > 0 && _tempConfigs.Count == 0)
						{
							_tempConfigs = new Dictionary<int,CPersonalizeAvatarCfgCfg>(CfgCount);
						}
					}
					continue;
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Each entry has the key in field 1 and the row in field 2; missing
							// parts store 0 or null.
							int key = 0;
							CPersonalizeAvatarCfgCfg value = default(CPersonalizeAvatarCfgCfg);
							while ((tag = reader.ReadTag()) != 0)
							{
								switch(tag)
								{
								//1
								case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
									key = reader.ReadInt32();
									break;
								//2
								case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
									if(reader.ReadMessageStart())
									{
										value = new CPersonalizeAvatarCfgCfg(reader);
										reader.ReadMessageEnd(false);
									}
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							// Add throws on a duplicate key, which aborts the load.
							_tempConfigs.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				}
				reader.SkipLastField();
			}

			Configs = _tempConfigs;
		}

		/// <summary>
		/// GetInstance
		/// </summary>
		public static CPersonalizeAvatarCfg Instance
		{
			get
			{
				// 在需要的时候自动加载配置,所以游戏开始时不需要一次性加载完全部的配置
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}

		/// <summary>
		/// 获取配置,与I(typeID)相同
		/// </summary>
		/// <param name="typeID"></param>
		public static CPersonalizeAvatarCfgCfg I(int typeID)
		{
			CPersonalizeAvatarCfgCfg cfg;
			// Returns null for an unknown ID or for an entry with no value.
			if(!Instance.Configs.TryGetValue(typeID, out cfg))
			{
				return null;
			}
			return cfg;
		}
  
		/// <summary>
		/// 获取配置的数量
		/// </summary>
		public static int Count
		{
			get { return Instance.Configs.Count; }
		}

		/// <summary>
		/// 配置是否存在
		/// </summary>
		/// <param name="typeID"></param>
		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		/// <summary>
		/// 重新加载
		/// </summary>
		public static void Reload()
		{
			// References taken before the swap keep the old table.
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// @classname: CPersonalizeAvatarCfgCfg
	/// @classindex: 1
	/// </summary>
	public sealed class CPersonalizeAvatarCfgCfg : ICfgProtoBase {
		/// <summary>无</summary> 
		public int ID { get; }
		/// <summary>进度用</summary> 
		/// <summary>ClientOnly:客户端专用字段</summary> 
		[ClientOnly]
		public int Order { get; }
		/// <summary>图片资源路径</summary> 
		/// <summary>ClientOnly:客户端专用字段</summary> 
		[ClientOnly]
		public string ImgRes { get; } = "";

		public CPersonalizeAvatarCfgCfg(CodedInputStream reader)
		{
			ID = default(int);
			Order = default(int);
			// ImgRes stays "" when field 3 is absent, so readers get an empty path rather than
			// null.
			ImgRes = "";
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				//1
				case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						ID = reader.ReadInt32();
					}
					continue;
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						Order = reader.ReadInt32();
					}
					continue;
				//3
				case (3 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						// Interned so that equal paths across rows share one string.
						ImgRes = string.Intern(reader.ReadString());
					}
					continue;
				}
				reader.SkipLastField();
			}
		}
	}
}
#pragma warning restore CS1591
