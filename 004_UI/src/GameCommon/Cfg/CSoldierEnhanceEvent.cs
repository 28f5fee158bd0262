using System;
using System.Collections.Generic;
using UnityEngine;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	/// <summary>
	/// 研究可用事件表
	/// </summary>
	public sealed class CSoldierEnhanceEvent : ConfigBase<CSoldierEnhanceEvent, CSoldierEnhanceEventCfg, int>, IConfig<CSoldierEnhanceEventCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/SoldierEnhanceEvent.bytes";
		public const string FileName = "SoldierEnhanceEvent.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CSoldierEnhanceEventCfg> Configs { get; }

		public CSoldierEnhanceEvent(CodedInputStream reader)
		{
			CfgCount = 0;
			var configs = new Dictionary<int, CSoldierEnhanceEventCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// CfgCount
						CfgCount = reader.ReadInt32();
						if (CfgCount > 0 && configs.Count == 0)
							configs = new Dictionary<int, CSoldierEnhanceEventCfg>(CfgCount);
						break;
					}
					case 18: {
						// Configs
						if (reader.ReadMessageStart()) {
							int _key_Configs = 0;
							CSoldierEnhanceEventCfg _value_Configs = null;
							uint _tag_Configs;
							while ((_tag_Configs = reader.ReadTag()) != 0) {
								switch (_tag_Configs) {
									case 8: {
										// _key_Configs
										_key_Configs = reader.ReadInt32();
										break;
									}
									case 18: {
										// _value_Configs
										if (reader.ReadMessageStart()) {
											_value_Configs = new CSoldierEnhanceEventCfg(reader);
											reader.ReadMessageEnd(false);
										}
										break;
									}
									default:
										// skip unknown field
										reader.SkipLastField();
										break;
								}
							}
							configs.Add(_key_Configs, _value_Configs);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					default:
						// skip unknown field
						reader.SkipLastField();
						break;
				}
			}
			Configs = configs;
		}

		static CSoldierEnhanceEvent sInstance;
		public static CSoldierEnhanceEvent Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CSoldierEnhanceEventCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
		public static new int Count => Instance.Configs.Count;
		public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// 研究可用事件表 单条
	/// </summary>
	public sealed class CSoldierEnhanceEventCfg : ICfgProtoBase
	{
		private string mName;
		public int ID { get; }
		/// <summary>
		/// 事件图片
		/// </summary>
		[ClientOnly]
		public string Img { get; } = "";

		public CSoldierEnhanceEventCfg(CodedInputStream reader)
		{
			uint tag;
			ID = 0;
			Img = "";
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// ID
						ID = reader.ReadInt32();
						break;
					}
					case 26: {
						// Img
						Img = String.Intern(reader.ReadString());
						break;
					}
					default:
						// skip unknown field
						reader.SkipLastField();
						break;
				}
			}
		}
		/// <summary>
		/// for TXT_SoldierEnhanceEvent_Name_{id}
		/// </summary>
		public string Name => mName != null 
				? mName : mName = 
#if UNITY_EDITOR
		CfgHelper.CheckAndConvertCfgTxt(String.Intern($"TXT_SoldierEnhanceEvent_Name_{ID}"));
#else
		 CfgHelper.CheckAndConvertCfgTxtToEmpty(String.Intern($"TXT_SoldierEnhanceEvent_Name_{ID}"));
#endif
	}
}
