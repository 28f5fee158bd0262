/*
 * Builds one immutable hero-skill row by reading protobuf-encoded fields from a CodedInputStream
 * in a single constructor pass. Scalar and string fields are set directly as their tags arrive.
 * Each packed int list is gathered in a pooled List<int> and copied to an array once this row's
 * fields run out. Name, NewDesc and NewDescUp are not read from the stream: each is built lazily
 * on first access from a text key derived from ID, then cached in a backing field. Callers must
 * place the reader at the start of this row's fields, since reading stops only when ReadTag
 * returns 0.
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
	public sealed class CHeroSkillInfoCfg : ICfgProtoBase
	{
		/// <summary>
		/// Set from tag 8. It also forms the text keys used by Name, NewDesc and NewDescUp, so
		/// those properties follow whatever ID the stream supplied.
		/// </summary>
		public int ID { get; }
		
		/// <summary>
		/// Null means the text lookup has not run yet.
		/// </summary>
		private string mName;
		public string Name
		{
			get
			{
				if (mName == null)
				{
					// Example: ID 1001 gives the key "TXT_HeroSkillInfo_Name_1001". The key is
					// interned and passed to CfgHelper.CheckAndConvertCfgTxtToEmpty, and the
					// result is stored so later reads skip the lookup unless the helper returned
					// null.
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroSkillInfo_Name_{ID}"));
				}
				return mName;
			}
		}
		
		private string mNewDesc;
		public string NewDesc
		{
			get
			{
				if (mNewDesc == null)
				{
					// Same lazy pattern as Name, keyed by "TXT_HeroSkillInfo_NewDesc_" followed by
					// ID.
					mNewDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroSkillInfo_NewDesc_{ID}"));
				}
				return mNewDesc;
			}
		}
		
		private string mNewDescUp;
		public string NewDescUp
		{
			get
			{
				if (mNewDescUp == null)
				{
					// Same lazy pattern, keyed by "TXT_HeroSkillInfo_NewDescUp_" followed by ID.
					mNewDescUp = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroSkillInfo_NewDescUp_{ID}"));
				}
				return mNewDescUp;
			}
		}
		
		[ClientOnly]
		public IReadOnlyList<int> DescServoNum { get; }
		
		[ClientOnly]
		public IReadOnlyList<int> DescUpServoNum { get; }
		
		[ClientOnly]
		public string DKIcon { get; }
		
		public int PropNumMultiple { get; }
		
		public int PropMultipleScene { get; }
		
		public int EffectiveTimes { get; }
		
		public bool ContinueUseEffectiveTimes { get; }
		
		public IReadOnlyList<int> TriggerSceneParams { get; }
		
		[ClientOnly]
		public int SkillShowType { get; }
		
		public IReadOnlyList<int> TriggerSendMail { get; }
		
		public bool IsSweetheartBoost { get; }
		
		[ClientOnly]
		public string SpellEffect { get; }
		
		[ClientOnly]
		public string HitEffect { get; }
		
		public int ItemCostMin { get; }
		
		public int SkillScene { get; }
		
		public int CostSkillCDLimit { get; }
		
		public int SkillColdDownPack { get; }
		
		public IReadOnlyList<int> OtherSkill { get; }
		
		public bool SkillUseNum { get; }
		
		public bool IsNeedBroadCast { get; }
		
		public bool SkipSkillAnim { get; }
		
		public bool SkipSkillNum { get; }
		
		public bool CaptainSkill { get; }
		
		[ClientOnly]
		public IReadOnlyList<int> BattleTags { get; }
		
		public IReadOnlyList<int> RecommendSkill { get; }
		
		public int RecommendScene { get; }
		
		public bool NeedAutoUse { get; }
		
		public bool IsAllowColddown { get; }
		
		public int OriginTriggerScene { get; }
		
		/// <summary>
		/// Consumes fields until ReadTag returns 0. Any property the stream does not mention keeps
		/// its default, so a missing field reads as 0, false, an empty string or an empty list,
		/// never null.
		/// </summary>
		public CHeroSkillInfoCfg(CodedInputStream reader)
		{
			// String properties start as "" so a row whose stream lacks them exposes empty strings
			// rather than null.
			this.DKIcon = "";
			this.SpellEffect = "";
			this.HitEffect = "";
			
			ID = default;
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_desc_servo_num__ = ListPool<int>.Get(out List<int> list_desc_servo_num);
			using ObjectPool<List<int>>.PooledObject __pooled_list_desc_up_servo_num__ = ListPool<int>.Get(out List<int> list_desc_up_servo_num);
			
			this.DKIcon = "";
			PropNumMultiple = default;
			PropMultipleScene = default;
			EffectiveTimes = default;
			ContinueUseEffectiveTimes = default;
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_trigger_scene_params__ = ListPool<int>.Get(out List<int> list_trigger_scene_params);
			
			SkillShowType = default;
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_trigger_send_mail__ = ListPool<int>.Get(out List<int> list_trigger_send_mail);
			
			IsSweetheartBoost = default;
			this.SpellEffect = "";
			this.HitEffect = "";
			ItemCostMin = default;
			SkillScene = default;
			CostSkillCDLimit = default;
			SkillColdDownPack = default;
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_other_skill__ = ListPool<int>.Get(out List<int> list_other_skill);
			
			SkillUseNum = default;
			IsNeedBroadCast = default;
			SkipSkillAnim = default;
			SkipSkillNum = default;
			CaptainSkill = default;
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_battle_tags__ = ListPool<int>.Get(out List<int> list_battle_tags);
			using ObjectPool<List<int>>.PooledObject __pooled_list_recommend_skill__ = ListPool<int>.Get(out List<int> list_recommend_skill);
			
			RecommendScene = default;
			NeedAutoUse = default;
			IsAllowColddown = default;
			OriginTriggerScene = default;

			// Each tag packs the field number and wire type as (field << 3) | type. For example, 8
			// is field 1 as a varint, 34 is field 4 length-delimited, and 64 is field 8 as a
			// varint.
			uint tag;
			// ReadTag returns 0 at the end of the current limit or input, which is the only way
			// out of this loop.
			while ((tag = reader.ReadTag()) != 0u)
			{
				switch (tag)
				{
					case 8U:
						ID = reader.ReadInt32();
						break;
					
					case 34U:
						// Tag 34 carries a packed block of int32 values. Ints are read one by one
						// until the reader reports its limit reached, then ReadMessageEnd closes
						// the block. If the same field appears in several blocks, all values
						// append to one list in stream order; if ReadMessageStart returns false,
						// nothing is added.
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_desc_servo_num = reader.ReadInt32();
								list_desc_servo_num.Add(item_desc_servo_num);
							}
							reader.ReadMessageEnd();
						}
						break;

					case 50U:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_desc_up_servo_num = reader.ReadInt32();
								list_desc_up_servo_num.Add(item_desc_up_servo_num);
							}
							reader.ReadMessageEnd();
						}
						break;
					
					case 58U:
						// Interning lets rows that carry the same string share one instance.
						DKIcon = string.Intern(reader.ReadString());
						break;

					case 64U:
						PropNumMultiple = reader.ReadInt32();
						break;

					case 72U:
						PropMultipleScene = reader.ReadInt32();
						break;

					case 80U:
						EffectiveTimes = reader.ReadInt32();
						break;

					case 88U:
						// Bool fields arrive as varints; tag 88 is field 11.
						ContinueUseEffectiveTimes = reader.ReadBool();
						break;
					
					case 98U:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_trigger_scene_params = reader.ReadInt32();
								list_trigger_scene_params.Add(item_trigger_scene_params);
							}
							reader.ReadMessageEnd();
						}
						break;
					
					case 104U:
						SkillShowType = reader.ReadInt32();
						break;
					
					case 114U:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_trigger_send_mail = reader.ReadInt32();
								list_trigger_send_mail.Add(item_trigger_send_mail);
							}
							reader.ReadMessageEnd();
						}
						break;

					case 120U:
						IsSweetheartBoost = reader.ReadBool();
						break;
					
					// Tags from 128 up are field numbers 16 and above, whose tag varint takes two
					// bytes; 130 is field 16 length-delimited.
					case 130U:
						SpellEffect = string.Intern(reader.ReadString());
						break;
					
					case 138U:
						HitEffect = string.Intern(reader.ReadString());
						break;

					case 144U:
						ItemCostMin = reader.ReadInt32();
						break;

					case 152U:
						SkillScene = reader.ReadInt32();
						break;

					case 160U:
						CostSkillCDLimit = reader.ReadInt32();
						break;

					case 168U:
						SkillColdDownPack = reader.ReadInt32();
						break;
					
					case 178U:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_other_skill = reader.ReadInt32();
								list_other_skill.Add(item_other_skill);
							}
							reader.ReadMessageEnd();
						}
						break;

					case 184U:
						SkillUseNum = reader.ReadBool();
						break;

					case 192U:
						IsNeedBroadCast = reader.ReadBool();
						break;

					case 200U:
						SkipSkillAnim = reader.ReadBool();
						break;

					case 208U:
						SkipSkillNum = reader.ReadBool();
						break;

					case 216U:
						CaptainSkill = reader.ReadBool();
						break;
					
					case 226U:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_battle_tags = reader.ReadInt32();
								list_battle_tags.Add(item_battle_tags);
							}
							reader.ReadMessageEnd();
						}
						break;
					
					case 234U:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_recommend_skill = reader.ReadInt32();
								list_recommend_skill.Add(item_recommend_skill);
							}
							reader.ReadMessageEnd();
						}
						break;

					case 240U:
						RecommendScene = reader.ReadInt32();
						break;

					case 248U:
						NeedAutoUse = reader.ReadBool();
						break;

					// 256 is field 32 as a varint, the first field whose tag value reaches 256.
					case 256U:
						IsAllowColddown = reader.ReadBool();
						break;

					case 264U:
						OriginTriggerScene = reader.ReadInt32();
						break;
					
					// Unrecognized tags are skipped whole, so the next ReadTag starts on a field
					// boundary instead of misreading the unknown field's payload.
					default:
						reader.SkipLastField();
						break;
				}
			}

			// ToArray copies each pooled list before the using declarations return the lists to
			// the pool at constructor exit. Without the copy, these properties would point at
			// storage the pool can hand to another caller. An absent field yields an empty array.
			DescServoNum = list_desc_servo_num.ToArray();
			DescUpServoNum = list_desc_up_servo_num.ToArray();
			TriggerSceneParams = list_trigger_scene_params.ToArray();
			TriggerSendMail = list_trigger_send_mail.ToArray();
			OtherSkill = list_other_skill.ToArray();
			BattleTags = list_battle_tags.ToArray();
			RecommendSkill = list_recommend_skill.ToArray();
		}
    }
}
