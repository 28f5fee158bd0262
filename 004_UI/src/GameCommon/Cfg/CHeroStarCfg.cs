/*
 * Builds one immutable hero-star row from protobuf fields in a single constructor pass; the
 * hero-star table calls it once per entry. Seven int fields arrive as varints with tags 8 through
 * 56. UpItem and ItemNum come from packed int blocks collected in pooled lists, and AffixInfos
 * from repeated key/value entry messages. Fields absent from the stream keep 0 or an empty
 * collection.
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
	public sealed class CHeroStarCfg : ICfgProtoBase
	{
		public int ID { get; }
		
		public int DataGroup { get; }
		
		public int StarLevel { get; }
		
		public int StarStep { get; }
		
		public int Power { get; }
		
		public int TroopAttackAdd { get; }
		
		public int TroopDefenceAdd { get; }
		
		public IReadOnlyList<int> UpItem { get; }
		
		public IReadOnlyList<int> ItemNum { get; }
		
		public IReadOnlyDictionary<int, int> AffixInfos { get; }
		
		public CHeroStarCfg(CodedInputStream reader)
		{
			ID = default;
			DataGroup = default;
			StarLevel = default;
			StarStep = default;
			Power = default;
			TroopAttackAdd = default;
			TroopDefenceAdd = default;
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_up_item__ = ListPool<int>.Get(out List<int> list_up_item);
			using ObjectPool<List<int>>.PooledObject __pooled_list_item_num__ = ListPool<int>.Get(out List<int> list_item_num);
			
			var dict_affix_infos = new Dictionary<int, int>();

			uint tag;
			while ((tag = reader.ReadTag()) != 0u)
			{
				switch (tag)
				{
					case 8U:
						ID = reader.ReadInt32();
						break;

					case 16U:
						DataGroup = reader.ReadInt32();
						break;

					case 24U:
						StarLevel = reader.ReadInt32();
						break;

					case 32U:
						StarStep = reader.ReadInt32();
						break;

					case 40U:
						Power = reader.ReadInt32();
						break;

					case 48U:
						TroopAttackAdd = reader.ReadInt32();
						break;

					case 56U:
						TroopDefenceAdd = reader.ReadInt32();
						break;
					
					case 66U:
						// Each packed block's ints are read until the reader reaches the block
						// limit. UpItem and ItemNum are filled independently, each in stream
						// order, and repeated blocks append.
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_up_item = reader.ReadInt32();
								list_up_item.Add(item_up_item);
							}
							reader.ReadMessageEnd();
						}
						break;
					
					case 74U:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item_item_num = reader.ReadInt32();
								list_item_num.Add(item_item_num);
							}
							reader.ReadMessageEnd();
						}
						break;

					case 82U:
						// One map entry per tag 82 occurrence. An absent key or value stays 0, and
						// a duplicate key makes Dictionary.Add throw.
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
					
					// Unknown fields are skipped so reading resumes at the next tag.
					default:
						reader.SkipLastField();
						break;
				}
			}

			// ToArray copies the values before the pooled lists are returned at constructor exit.
			UpItem = list_up_item.ToArray();
			ItemNum = list_item_num.ToArray();
			AffixInfos = dict_affix_infos;
		}
    }
}
