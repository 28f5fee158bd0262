/*
 * Holds a player's cached profile as a dictionary of named protobuf blobs and exposes typed views
 * over them. Each section getter decodes its blob on first access through ProtoUtility.BytesToMsg,
 * keeps the result in a private field, and returns that object on later calls. A missing or
 * zero-length blob yields a fresh empty message instead. The convenience properties read through
 * BasicInfo and UnionInfo, so touching them triggers that decode. Decode calls Reset, which clears
 * the blobs and every decoded section, while GenSelfPlayerCacheInfo fills BasicInfo and UnionInfo
 * from the local player rather than from blobs.
 */
using MongoDB.Bson.Serialization.Attributes;
using UnityEngine;
using System.Collections.Generic;
using GameCommon;
using alteria;
using GARBEZO.Google.Protobuf;
using Utils;

namespace alteria
{
    public sealed class PlayerCacheInfoNew : IMessage
	{
		/// <summary>
		/// The getters below read the keys "basicInfo", "unionInfo", "visitInfo", "accountInfo",
		/// "arenaInfo", "heroStickerInfo" and "starfishInfo". Encode writes only this dictionary.
		/// </summary>
		public Dictionary<string, byte[]> cacheInfos { get; private set; } = new Dictionary<string, byte[]>();

		#region 自定义
		/// <summary>
		/// Decoded sections, one per blob key; null means not yet decoded, and Reset sets all of
		/// them back to null. BsonIgnore keeps them out of the BSON document.
		/// </summary>
		[BsonIgnore] private PlayerSummaryUnionInfo mUnionInfo;
		[BsonIgnore] private PlayerBasicCacheInfo mBasicInfo;
		[BsonIgnore] private PlayerVisitCacheInfo mVisitInfo;
		[BsonIgnore] private PlayerAccountCacheInfo mAccountInfo;
		[BsonIgnore] private PlayerStarfishCacheInfo mStarfishInfo;
		[BsonIgnore] private PlayerArenaCacheInfo mArenaInfo;
		[BsonIgnore] private PlayerHeroStickerCacheInfo mHeroStickerInfo;

		[BsonIgnore] public long playerID => BasicInfo.playerID;
		[BsonIgnore] public string playerName => BasicInfo.playerName;
		/// <summary>
		/// A stored display of 0 counts as unset and falls back to the configured
		/// PlayerDefaultHeroDisplay.
		/// </summary>
		[BsonIgnore] public int playerHeroDisplay => BasicInfo.playerHeroDisplay != 0
			? BasicInfo.playerHeroDisplay
			: GameCommon.Cfg.CConstCfg.Instance.PlayerDefaultHeroDisplay;
		[BsonIgnore] public long Power => BasicInfo.power;
		[BsonIgnore] public int playerLevel => BasicInfo.playerLevel;
		[BsonIgnore] public SeaAreaFlag originSeaArea => BasicInfo.originSeaArea;
		/// <summary>
		/// The stored server ID is passed through M.GetServerId; serverName and IsCrossServer both
		/// build on this mapped value, not on BasicInfo.serverID directly.
		/// </summary>
		[BsonIgnore] public int serverID => M.GetServerId(BasicInfo.serverID);
		[BsonIgnore] public string serverName => M.GetServerOriginalName(serverID);

        /// <summary>
        /// The server name is prefixed with no separator: with server name "S1", nickname "AB" and
        /// player "Bob" the result is "S1[AB]Bob", or "S1Bob" when the nickname is null or empty.
        /// </summary>
        [BsonIgnore] public string ShowCrossRankName => string.IsNullOrEmpty(unionNickName) ? $"{serverName}{playerName}" : $"{serverName}[{unionNickName}]{playerName}";
		[BsonIgnore] public long goldFromSale => BasicInfo.goldFromSales;
		[BsonIgnore] public int skillfulBPCount => BasicInfo.skillfulBPCount;

		[BsonIgnore] public long pvpKilledNums => BasicInfo.pvpKilledNums;
		[BsonIgnore] public string unionName => UnionInfo.unionName;
		[BsonIgnore] public string unionNickName => UnionInfo.unionNickName;
		[BsonIgnore] public string ShowRankName
        {
            // Same shape as ShowCrossRankName without the server prefix: "[AB]Bob", or just "Bob"
            // when there is no nickname.
            get { return string.IsNullOrEmpty(unionNickName) ? playerName : string.Format("[{0}]{1}", unionNickName, playerName); }
        }
        
        [BsonIgnore] public string ShowCityPos
        {
            // Stored coordinates are scaled by 1000 and rounded up per axis, so cityPosX 12345
            // shows as 13 while 12000 shows as 12.
            get { return string.Format("X: {0}, Y: {1}", Mathf.CeilToInt(BasicInfo.cityPosX / 1000f), Mathf.CeilToInt(BasicInfo.cityPosZ / 1000f)); }
        }

        [BsonIgnore] public Vector3 CityPos
        {
            // Uses the same 1/1000 scale as ShowCityPos but keeps the fraction and places the city
            // on the y = 0 plane.
            get { return new Vector3(BasicInfo.cityPosX / 1000f, 0, BasicInfo.cityPosZ / 1000f); }
        }

        [BsonIgnore] public int unionFlag => UnionInfo.unionFlag;

		/// <summary>
		/// Only a positive union ID counts as membership; 0 or a negative ID reads as no union.
		/// </summary>
		[BsonIgnore] public bool HaveUnion => UnionInfo.unionID>0;
		[BsonIgnore] public long ArenaCombatPower => BasicInfo.arenaCombatPower;

		[BsonIgnore] public PlayerSummaryUnionInfo UnionInfo
		{
			get
			{
				// Once set, the cached object is returned even if cacheInfos changes later; only
				// Reset, which Decode calls, forces a fresh decode.
				if (mUnionInfo != null) return mUnionInfo;
				// A missing key and a zero-length blob both give an empty PlayerSummaryUnionInfo,
				// so callers reading unionName and the like get default values instead of a null
				// reference.
				if (!cacheInfos.TryGetValue("unionInfo", out var data) || data.Length == 0)
				{
					mUnionInfo = new PlayerSummaryUnionInfo();
				}
				else
				{
					mUnionInfo = (ProtoUtility.BytesToMsg(data) as PlayerSummaryUnionInfo);
				}

				return mUnionInfo;
			}
		}

		/// <summary>
		/// Same lazy decode-and-cache pattern under the key "basicInfo"; most convenience
		/// properties above read through this getter.
		/// </summary>
		[BsonIgnore] public PlayerBasicCacheInfo BasicInfo
		{
			get
			{
				if (mBasicInfo != null) return mBasicInfo;
				if (!cacheInfos.TryGetValue("basicInfo", out var data) || data.Length == 0)
				{
					mBasicInfo = new PlayerBasicCacheInfo();
				}
				else
				{
					mBasicInfo = (ProtoUtility.BytesToMsg(data) as PlayerBasicCacheInfo);
				}

				return mBasicInfo;
			}
		}

		/// <summary>
		/// The remaining section getters repeat the UnionInfo pattern and differ only in key and
		/// message type.
		/// </summary>
		[BsonIgnore] public PlayerVisitCacheInfo VisitInfo
		{
			get
			{
				if (mVisitInfo != null) return mVisitInfo;
				if (!cacheInfos.TryGetValue("visitInfo", out var data) || data.Length == 0)
				{
					mVisitInfo = new PlayerVisitCacheInfo();
				}
				else
				{
					mVisitInfo = (ProtoUtility.BytesToMsg(data) as PlayerVisitCacheInfo);
				}

				return mVisitInfo;
			}
		}

		[BsonIgnore] public PlayerAccountCacheInfo AccountInfo
		{
			get
			{
				if (mAccountInfo != null) return mAccountInfo;
				if (!cacheInfos.TryGetValue("accountInfo", out var data) || data.Length == 0)
				{
					mAccountInfo = new PlayerAccountCacheInfo();
				}
				else
				{
					mAccountInfo = (ProtoUtility.BytesToMsg(data) as PlayerAccountCacheInfo);
				}

				return mAccountInfo;
			}
		}

		[BsonIgnore] public PlayerArenaCacheInfo ArenaInfo
		{
			get
			{
				if (mArenaInfo != null) return mArenaInfo;
				if (!cacheInfos.TryGetValue("arenaInfo", out var data) || data.Length == 0)
				{
					mArenaInfo = new PlayerArenaCacheInfo();
				}
				else
				{
					mArenaInfo = (ProtoUtility.BytesToMsg(data) as PlayerArenaCacheInfo);
				}

				return mArenaInfo;
			}
		}
		[BsonIgnore] public PlayerHeroStickerCacheInfo HeroStickerInfo
		{
			get
			{
				if (mHeroStickerInfo != null) return mHeroStickerInfo;
				if (!cacheInfos.TryGetValue("heroStickerInfo", out var data) || data.Length == 0)
				{
					mHeroStickerInfo = new PlayerHeroStickerCacheInfo();
				}
				else
				{
					mHeroStickerInfo = (ProtoUtility.BytesToMsg(data) as PlayerHeroStickerCacheInfo);
				}

				return mHeroStickerInfo;
			}
		}

		[BsonIgnore] public PlayerStarfishCacheInfo StarfishInfo
		{
			get
			{
				if (mStarfishInfo != null) return mStarfishInfo;
				if (!cacheInfos.TryGetValue("starfishInfo", out var data) || data.Length == 0)
				{
					mStarfishInfo = new PlayerStarfishCacheInfo();
				}
				else
				{
					mStarfishInfo = (ProtoUtility.BytesToMsg(data) as PlayerStarfishCacheInfo);
				}

				return mStarfishInfo;
			}
		}

		public int GetRankTotalBeThumbsUpCounts(int rankType)
		{
			// Returns 0 for a rank type with no entry; reading BasicInfo here decodes the basic
			// blob if that has not happened yet.
			return BasicInfo.rankTotalBeThumbsUpCounts.GetValueOrDefault(rankType);
		}

		public void AddRankTotalBeThumbsUpCounts(int rankType, int count)
		{
			// Unlike the getters, this does not force a decode: if BasicInfo has never been read
			// and GenSelfPlayerCacheInfo has not run, the increment is dropped.
			if(mBasicInfo==null)
				return;
			// Adds to the existing count, so an entry of 3 plus count 2 becomes 5, and a missing
			// entry starts from 0. The change lands only on the decoded object, not on the bytes
			// in cacheInfos.
			mBasicInfo.rankTotalBeThumbsUpCounts[rankType] = mBasicInfo.rankTotalBeThumbsUpCounts.GetValueOrDefault(rankType) + count;
		}

		public bool IsNeedHideRankPlayerName(int rankType)
		{
			// True when this rank type appears in the hide-name list of the basic section.
			return BasicInfo.hideNameRankTypes.Contains(rankType);
		}

		#endregion


		/// <summary>
		/// True when M.IsSameServer reports that Logic.G.ServerID and this player's mapped serverID
		/// differ.
		/// </summary>
		[MongoDB.Bson.Serialization.Attributes.BsonIgnoreAttribute]
		public bool IsCrossServer { get { return !M.IsSameServer(Logic.G.ServerID, serverID); } }
		/// <summary>
		/// Builds BasicInfo and UnionInfo from the local player's metas, replacing any cached
		/// sections. cacheInfos is not touched, so Encode does not emit this data, and a later
		/// Decode or Reset discards it.
		/// </summary>
		public void GenSelfPlayerCacheInfo()
		{
			// With no local player the call does nothing, and any previously cached sections stay
			// as they were.
			if (Logic.G.Player == null) return;
			var basicMeta = Logic.G.Player.GetMeta<Logic.BasicMeta>();
			var unionMeta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			var sceneMeta = Logic.G.Player.GetMeta<Logic.SceneMeta>();
            
			var tpos = sceneMeta.CityPos;

			var titleMeta = Logic.G.Player.GetMeta<Logic.TitleMeta>();
			// useCustomHead is derived from the URL being non-empty. A null city position gives 0
			// for both coordinates. titleExpireTime is looked up only when a title ID above 0 is
			// set, and is 0 otherwise.
			mBasicInfo = new PlayerBasicCacheInfo
			{
				playerID = Logic.G.PlayerID,
				serverID = basicMeta.ServerID,
				uid = basicMeta.UID,
				playerName = basicMeta.Name,
				playerHeadCfgId = basicMeta.PlayerHeadCfgId,
				playerLevel = basicMeta.Level,
				playerCustomHeadUrl = basicMeta.CustomHeadUrl,
				useCustomHead = !string.IsNullOrEmpty(basicMeta.CustomHeadUrl),
				playerFrameCfgId = basicMeta.UsedFrameCfgId,
				power = Logic.G.Player.GetMeta<Logic.NumericMeta>().NumericData.PowerCap,
				playerHeroDisplay = basicMeta.PlayerHeroDisplay,
				cityPosX = tpos?.x??0,
				cityPosZ = tpos?.z??0,
				vipLevel = Logic.G.Player.GetMeta<Logic.VipMeta>().Level,
				visitorThumbsUpCount = Logic.G.Player.GetMeta<Logic.ThumbsUpMeta>().VisitorBeThumbUpCount,
				playerFrameExpireTime = basicMeta.GetPlayerFrameExpireTime(basicMeta.UsedFrameCfgId),
				arenaCombatPower = Logic.G.Player.GetMeta<Logic.ArenaMeta>().CombatPower,
				cityID = sceneMeta.CityID,
				titleID = titleMeta.CurTitleID,
				titleExpireTime = titleMeta.CurTitleID > 0 ? titleMeta.GetTitleExpireTime(titleMeta.CurTitleID) : 0,
			};

			// The new object's chatActivityCfgIds list is handed to the activity meta to populate.
			Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetAllActivityVisitCfgIds(mBasicInfo.chatActivityCfgIds);
			// Per-rank thumbs-up totals are copied entry by entry into the new basic section's
			// dictionary.
			foreach (var kv in Logic.G.Player.GetMeta<Logic.ThumbsUpMeta>().RankTotalBeThumbsUpCounts)
			{
				mBasicInfo.rankTotalBeThumbsUpCounts.Add(kv.Key, kv.Value);
			}

			var rankMeta = Logic.G.Player.GetMeta<Logic.RankMeta>();
			mBasicInfo.hideNameRankTypes.AddRange(rankMeta.HideNameRankTypes);

			mUnionInfo = new PlayerSummaryUnionInfo
			{
				unionID = unionMeta.UnionID,
				unionName = unionMeta.UnionName,
				unionNickName = unionMeta.UnionNickName,
				unionFlag = unionMeta.UnionFlag,
			};
		}

		/// <summary>
		/// Each dictionary pair becomes a nested map entry under tag 10 (field 1,
		/// length-delimited). Inside the entry, the key is field 1 (tag 10) and the bytes are field
		/// 2 (tag 18). An empty key or a null value is left out of the entry, and Decode reads it
		/// back as "" or null.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			// cacheInfos
			foreach (var kv in cacheInfos)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (kv.Key != "")
				{
					writer.WriteTag(10);
                    writer.WriteString(kv.Key);
				}

				if (kv.Value != default)
				{
					writer.WriteTag(18);
                    writer.WriteBytes(kv.Value);
				}

				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			// Clearing first means the getters decode the new blobs and entries from an earlier
			// Decode do not linger.
			Reset();

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
					{
						// Only tag 10 is a map entry; any other field number or wire type is
						// skipped, so unknown fields do not stop decoding.
						if (tag == 10)
						{
							// map entry start.
							var readSucceed = reader.ReadMessageStart();
							if (readSucceed)
							{
								// These defaults apply when an entry omits its key or value,
								// matching what Encode leaves out.
								var key_cacheInfos = "";
								var value_cacheInfos = default(byte[]);

								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 10:
											key_cacheInfos = reader.ReadString();
											break;
										case 18:
											value_cacheInfos = reader.ReadBytes();
											break;

										default:
											reader.SkipLastField();
											break;
									}
								}

								// Dictionary.Add throws ArgumentException if the same key appears
								// twice in the stream, which aborts the decode. An entry whose
								// ReadMessageStart fails is never added.
								cacheInfos.Add(key_cacheInfos, value_cacheInfos);

								reader.ReadMessageEnd(false);
							}
						}
						else
						{
							reader.SkipLastField();
						}

						break;
					}
				}
			}
		}
		public void Reset()
		{
			cacheInfos.Clear();
			mUnionInfo = null;
			mBasicInfo = null;
			mVisitInfo = null;
			mAccountInfo = null;
			mStarfishInfo = null;
			mArenaInfo = null;
			mHeroStickerInfo = null;

		}
	}
}
