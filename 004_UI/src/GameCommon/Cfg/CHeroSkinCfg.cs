/*
 * Builds one immutable hero-skin row from protobuf fields in a single constructor pass; the
 * hero-skin table calls it once per entry. Scalars and interned strings are assigned as their tags
 * arrive. The two packed int lists are gathered in pooled lists and copied to arrays at the end,
 * and AffixInfos is filled from repeated key/value entry messages. Name and CollectTxt are built
 * from text keys derived from ID on first access and then cached.
 */
#nullable enable
using System.Buffers;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameCommon;
using GARBEZO;
using Cysharp.Text;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
	public sealed class CHeroSkinCfg : ICfgProtoBase
	{
		public int ID { get; }
		
		public int Group { get; }
		
		private string mName;
		public string Name
		{
			get
			{
				if (mName == null)
				{
					// Example: ID 205 gives "TXT_HeroSkin_Name_205". The converted text is cached,
					// so the helper runs once per row unless it returns null.
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroSkin_Name_{ID}"));
				}
				return mName;
			}
		}
		
		[ClientOnly]
		public bool IsHide { get; }
		
		[ClientOnly]
		public string DKHeadIcon { get; }
		
		[ClientOnly]
		public string DKFullbody { get; }
		
		[ClientOnly]
		public string DKSpine { get; }
		
		[ClientOnly]
		public string DKModel { get; }
		
		[ClientOnly]
		public string DKHeroCard { get; }
		
		public IReadOnlyList<int> Regained { get; }
		
		public int ObtainItemID { get; }
		
		public int PropType { get; }
		
		public int PropNum { get; }
		
		public int Power { get; }
		
		public IReadOnlyList<int> SkillList { get; }
		
		[ClientOnly]
		public string DKCollectIcon { get; }
		
		private string mCollectTxt;
		public string CollectTxt
		{
			get
			{
				if (mCollectTxt == null)
				{
					// Same lazy pattern as Name, keyed by "TXT_HeroSkin_CollectTxt_" followed by
					// ID.
					mCollectTxt = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroSkin_CollectTxt_{ID}"));
				}
				return mCollectTxt;
			}
		}
		
		[ClientOnly]
		public string DKSkinListFrame { get; }
		
		public IReadOnlyDictionary<int, int> AffixInfos { get; }
		
		/// <summary>
		/// Reading stops when ReadTag returns 0, at the end of the nested message the caller
		/// opened; fields absent from the stream keep 0, false, "" or an empty collection.
		/// </summary>
		public CHeroSkinCfg(CodedInputStream reader)
		{
			// String properties default to "" so they are never null when the stream omits them.
			this.DKHeadIcon = "";
			this.DKFullbody = "";
			this.DKSpine = "";
			this.DKModel = "";
			this.DKHeroCard = "";
			this.DKCollectIcon = "";
			this.DKSkinListFrame = "";
			
			ID = default;
			Group = default;
			
			IsHide = default;
			this.DKHeadIcon = "";
			this.DKFullbody = "";
			this.DKSpine = "";
			this.DKModel = "";
			this.DKHeroCard = "";
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_regained__ = ListPool<int>.Get(out List<int> list_regained);
			
			ObtainItemID = default;
			PropType = default;
			PropNum = default;
			Power = default;
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_skill_list__ = ListPool<int>.Get(out List<int> list_skill_list);
			
			this.DKCollectIcon = "";
			this.DKSkinListFrame = "";
			var dict_affix_infos = new Dictionary<int, int>();

			uint tag;
			while ((tag = reader.ReadTag()) != 0u)
			{
				switch (tag)
				{
					case 8U:
						ID = reader.ReadInt32();
						break;
					
					// Tag 24 is field 3; field 2 has no case here, so if present it falls to the
					// default branch and is skipped.
					case 24U:
						Group = reader.ReadInt32();
						break;
					
					case 32U:
						IsHide = reader.ReadBool();
						break;
					
					case 42U:
						DKHeadIcon = string.Intern(reader.ReadString());
						break;
					
					case 50U:
						DKFullbody = string.Intern(reader.ReadString());
						break;
					
					case 58U:
						DKSpine = string.Intern(reader.ReadString());
						break;
					
					case 66U:
						DKModel = string.Intern(reader.ReadString());
						break;
					
					case 74U:
						DKHeroCard = string.Intern(reader.ReadString());
						break;
					
					case 82U:
						// Packed int32 block: values are read until the block's limit, appending
						// to any earlier block for the same field.
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_regained = reader.ReadInt32();
								list_regained.Add(item_regained);
							}
							reader.ReadMessageEnd();
						}
						break;

					case 88U:
						ObtainItemID = reader.ReadInt32();
						break;

					case 96U:
						PropType = reader.ReadInt32();
						break;

					case 104U:
						PropNum = reader.ReadInt32();
						break;

					case 112U:
						Power = reader.ReadInt32();
						break;
					
					case 122U:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_skill_list = reader.ReadInt32();
								list_skill_list.Add(item_skill_list);
							}
							reader.ReadMessageEnd();
						}
						break;
					
					// 130 is field 16 length-delimited; from field 16 on, the tag itself takes two
					// bytes.
					case 130U:
						DKCollectIcon = string.Intern(reader.ReadString());
						break;
					
					case 146U:
						DKSkinListFrame = string.Intern(reader.ReadString());
						break;

					case 154U:
						// Each tag 154 occurrence is one map entry, with the key in tag 8 and the
						// value in tag 16, both defaulting to 0 if absent. A repeated key makes
						// Dictionary.Add throw.
						if (reader.ReadMessageStart())
						{
							int item_key = 0;
							int item_value = 0;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0u)
							{
								switch (entryTag)
								{
									case 8U:
										item_key = reader.ReadInt32();
										break;
									
									case 16U:
										item_value = reader.ReadInt32();
										break;
									
									default:
										reader.SkipLastField();
										break;
								}
							}
							dict_affix_infos.Add(item_key, item_value);
							reader.ReadMessageEnd();
						}
						break;
					
					// Unknown fields are skipped so the next tag is read from a field boundary.
					default:
						reader.SkipLastField();
						break;
				}
			}

			// Copies out of the pooled lists before they return to the pool when the constructor
			// exits; an absent list field becomes an empty array.
			Regained = list_regained.ToArray();
			SkillList = list_skill_list.ToArray();
			AffixInfos = dict_affix_infos;
		}
    }
}
