/*
 * Fills player-identity widgets and opens another player's hero sticker view.
 * SetLoginPlayerBasicInfo takes the shared cache display path when the entry matches G.PlayerID
 * and uses the raw role data otherwise. ShowOtherHeroStickerAsync copies a fetched cache into
 * window data and picks which window to open.
 */
using Cysharp.Threading.Tasks;
using alteria;
using Logic;
using System;
using GameCommon.Cfg;
using System.Collections.Generic;
using System.Threading;
using Sirenix.Utilities;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Const = GameCommon.Const;

namespace UI
{
    public static partial class UIHelper
    {
        public static void SetLoginPlayerBasicInfo(UIRoleSwitchData data, UIPlayerAvatar avatar, GARBEZOText nameText,
            GARBEZOText levelText = null, GARBEZOText serverText = null)
        {
            if (serverText != null)
            {
                // The server title is written before the branch, so it is set on both the matching
                // path and the other-player path.
                serverText.text = LocalizationMgr.Format("Text_System_Server_Title", GetServerName(data.ServerId));
            }

            // For the entry matching G.PlayerID, display is handed to ShowPlayerBasicCacheInfo,
            // and the role data's own name, avatar fields and level are not used.
            if (G.Player != null && G.PlayerID == data.PlayerId)
            {
                ShowPlayerBasicCacheInfo<GARBEZOText>(data.PlayerId, nameText, avatar, null, levelText, "", false, null,
                    "Text_Title_Level");
                return;
            }

            avatar?.Show(data.PlayerId, data.PlayerHeadFrameCfgId, data.PlayerHeadCfgId, data.CustomHeadUrl);
            var playerName = data.PlayerName;
            if (string.IsNullOrEmpty(playerName))
            {
                // An empty name falls back to "Player" plus the id, e.g. "Player1001".
                playerName = $"Player{data.PlayerId}";
            }

            nameText.text = playerName;
            if (levelText != null)
            {
                var lv = data.PlayerLevel;
                // A level string of "0" is shown as level 1.
                if (lv == "0")
                {
                    lv = "1";
                }

                levelText.text = LocalizationMgr.Format("Text_Title_Level", lv);
            }
        }

        public static async UniTask ShowOtherHeroStickerAsync(long playerId,
            CancellationToken cancellationToken = default)
        {
            var cache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerHeroStickerCacheAsync(playerId, false,
                cancellationToken);
            // A null cache opens nothing.
            if (cache == null)
            {
                return;
            }

            // 处理英雄贴纸留影
            var otherData = new UIHeroStickersOtherData
            {
                playerName = cache.playerName,
                heroStickerPoints = cache.BasicInfo.heroStickerPoint
            };
            otherData.unlockedHeroStickerIds.AddRange(cache.HeroStickerInfo.heroSticker);
            otherData.stickerBoardInfos.AddRange(cache.HeroStickerInfo.stickerBoardInfos);

            // When board infos are present StickerBoard opens; otherwise the UIHeroStickers window
            // opens with the unlocked sticker ids.
            if (otherData.stickerBoardInfos.Count > 0)
            {
                WndMgr.Show<StickerBoard>(new UIHeroStickersData { otherData = otherData });
            }
            else
            {
                WndMgr.Show<UIHeroStickers>(new UIHeroStickersData { otherData = otherData });
            }
        }
    }
}
