/*
 * Parses one hero talent row from its nested protobuf message into scalar fields, four int lists
 * and an int-to-int map. Scalars and lists default to 0 or empty when their field is absent. The
 * lists are gathered in pooled List<int> buffers borrowed by the nested using blocks. They are
 * copied out with ToArray before those blocks return the buffers to the pool. NewDesc builds a
 * text key from ID on first read and caches the result.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CHeroTalentCfg:ICfgProtoBase
	{
		/// <summary>
		/// ID
		/// </summary>
		
		public int ID{get; }

		/// <summary>
		/// 需要天赋点
		/// </summary>
		
		public int NeedsStar{get; }

		/// <summary>
		/// 天赋试炼战斗难度
		/// </summary>
		
		public int TrialMonster{get; }

		/// <summary>
		/// 试炼战斗耗予
		/// </summary>
		
		public IReadOnlyList<int> TrialCost{get; }

		/// <summary>
		/// 关联酒馆事件
		/// </summary>
		
		public int TavernEvent{get; }

		/// <summary>
		/// 效果
		/// </summary>
		
		public IReadOnlyList<int> Effect{get; }

		/// <summary>
		/// 关联天赋效果
		/// </summary>
		
		public IReadOnlyList<int> StarTalentSkill{get; }

		/// <summary>
		/// 关联部队集结
		/// </summary>
		
		public int MarchType{get; }

		/// <summary>
		/// 部队ID
		/// </summary>
		
		public IReadOnlyList<int> MarchID{get; }

		/// <summary>
		/// 战力影响
		/// </summary>
		
		public int Power{get; }

		/// <summary>
		/// 新星Talent设置===关联BIfrost天赋点模块天赋点里面的ID
		/// </summary>
		
		public int ActvID{get; }

		/// <summary>
		/// 天赋加工时间
		/// </summary>
		
		public int PropTime{get; }
		/// <summary>
		/// Filled from field 14 map entries, keyed by inner field 1 with inner field 2 as the
		/// value.
		/// </summary>
		public IReadOnlyDictionary<int,int> AffixInfos{get; }

        #region Init
        public CHeroTalentCfg(CodedInputStream reader)
		{
		
			ID = 0;

			NeedsStar = 0;

			TrialMonster = 0;

			// The pooled buffers are released when their using blocks end, so every list property
			// must be assigned from a copy inside the innermost block, as done just before the
			// return.
			using (ListPool<int>.Get(out List<int> _tempTrialCost))
			{
				TavernEvent = 0;

				using (ListPool<int>.Get(out List<int> _tempEffect))
				{
					using (ListPool<int>.Get(out List<int> _tempStarTalentSkill))
					{
						MarchType = 0;

						using (ListPool<int>.Get(out List<int> _tempMarchID))
						{
							Power = 0;

							ActvID = 0;

							PropTime = 0;
							Dictionary<int,int> _tempAffixInfos  = new Dictionary<int,int>();
							uint tag;//用来接后序遍历读取的tag信息
							while ((tag = reader.ReadTag()) != 0)//读取tag
							{

								switch (tag)//判断tag信息
								{

									// Field numbers skip 2, so a field-2 value of any wire type
									// falls to the default branch and is skipped.
									case 8u://tag ： ID
										ID = reader.ReadInt32();
										break;

									case 24u://tag ： 需要天赋点
										NeedsStar = reader.ReadInt32();
										break;

									case 32u://tag ： 天赋试炼战斗难度
										TrialMonster = reader.ReadInt32();
										break;
									// Tag 42 is field 5 in packed form: int32 values are read back
									// to back until the nested limit is reached, and several
									// occurrences append to the same list. Only the packed form is
									// handled; the same field sent as a lone varint (tag 40) goes
									// to the default branch and is skipped. Tags 58, 66 and 82
									// below follow the same pattern.
									case 42u://tag ： 试炼战斗耗予
										if (reader.ReadMessageStart())//检测到内容开头
										{
											while (!reader.ReachedLimit)//读取到最后也没有遇到当前结尾标记
											{
												int _;
												_ = reader.ReadInt32();//读取元素
												_tempTrialCost.Add(_);
											}
											reader.ReadMessageEnd(false);
										}
										break;

									case 48u://tag ： 关联酒馆事件
										TavernEvent = reader.ReadInt32();
										break;
									case 58u://tag ： 效果
										if (reader.ReadMessageStart())//检测到内容开头
										{
											while (!reader.ReachedLimit)//读取到最后也没有遇到当前结尾标记
											{
												int _;
												_ = reader.ReadInt32();//读取元素
												_tempEffect.Add(_);
											}
											reader.ReadMessageEnd(false);
										}
										break;
									case 66u://tag ： 关联天赋效果
										if (reader.ReadMessageStart())//检测到内容开头
										{
											while (!reader.ReachedLimit)//读取到最后也没有遇到当前结尾标记
											{
												int _;
												_ = reader.ReadInt32();//读取元素
												_tempStarTalentSkill.Add(_);
											}
											reader.ReadMessageEnd(false);
										}
										break;

									case 72u://tag ： 关联部队集结
										MarchType = reader.ReadInt32();
										break;
									case 82u://tag ： 部队ID
										if (reader.ReadMessageStart())//检测到内容开头
										{
											while (!reader.ReachedLimit)//读取到最后也没有遇到当前结尾标记
											{
												int _;
												_ = reader.ReadInt32();//读取元素
												_tempMarchID.Add(_);
											}
											reader.ReadMessageEnd(false);
										}
										break;

									case 88u://tag ： 战力影响
										Power = reader.ReadInt32();
										break;

									case 96u://tag ： 新星Talent设置===关联BIfrost天赋点模块天赋点里面的ID
										ActvID = reader.ReadInt32();
										break;

									case 104u://tag ： 天赋加工时间
										PropTime = reader.ReadInt32();
										break;
									// Each tag 114 occurrence is one map entry. A missing key or
									// value reads as 0, and a repeated key makes Add throw.
									case 114u://tag ： kv:词条id:该条词条的变化值,确保所有item的这两个list数目一致
										if (reader.ReadMessageStart())//检测到内容开头
										{
											int _key = 0;
											int _value = 0;
											uint entryTag;//用来接后序遍历读取的tag信息
											while ((entryTag = reader.ReadTag()) != 0)//读取tag
											{
												switch (entryTag)//判断tag信息
												{
													case 8u:
														_key = reader.ReadInt32();
														break;
													case 16u:
														_value = reader.ReadInt32();
														break;
													default:
														reader.SkipLastField();
														break;
												}
											}
											_tempAffixInfos.Add(_key,_value);
											reader.ReadMessageEnd(false);
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// ToArray copies each pooled buffer, so the properties keep their data
							// after the buffers go back to the pool.
							TrialCost=_tempTrialCost.ToArray();
							Effect=_tempEffect.ToArray();
							StarTalentSkill=_tempStarTalentSkill.ToArray();
							MarchID=_tempMarchID.ToArray();
							AffixInfos=_tempAffixInfos;
		// Leaving here disposes all four using blocks in reverse order, which returns the buffers.
		return;
						}

					}
				}
			}
		}
        #endregion


		#region CfgText
		
		/// <summary>
		/// 显示用
		/// Text = 无
		/// </summary>
		public string NewDesc
		{
			get
			{
				// Key example: ID 1001 gives TXT_HeroTalent_NewDesc_1001. The result is cached in
				// mNewDesc; only a null result makes the lookup repeat on the next read.
				if(mNewDesc==null)
				{
					mNewDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroTalent_NewDesc_{ID}"));
				}
				return mNewDesc;
			}
		}
		private string mNewDesc;

		#endregion

	}
}
