/*
 * Builds union-tagged display names, picks a default nation config id, and runs the union teleport
 * invite with its confirm box. Tags are wrapped in square brackets, and colored names use
 * rich-text color tags. The invite checks eligibility before asking, and the request is sent only
 * after the box is confirmed.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using Cfg = GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZOExtension;
using UnityEngine;

namespace UI
{
    public static partial class UIHelper
    {
        public static string GetUnionFullName(string unionNickName, string unionName)
        {
            // Both parts are required: with either missing the result is empty, otherwise a tag
            // ABC and a name Foo give [ABC]Foo.
            if (string.IsNullOrEmpty(unionNickName) || string.IsNullOrEmpty(unionName))
            {
                return "";
            }
            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                sb.Append("[").Append(unionNickName).Append("]")
                    .Append(unionName);

                return sb.ToString();
            }
        }

        public static string GetUnionNickName(string unionNickName)
        {
            if (string.IsNullOrEmpty(unionNickName))
            {
                return string.Empty;
            }
            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                sb.Append("[").Append(unionNickName).Append("]");
                return sb.ToString();
            }
        }

        public static int GetDefaultUnionNationCfgId()
        {
            string isoCode = Singleton<TgsHelper>.Instance.IsoCode;
            // Falls back to 141000 when no ISO code is known or the code has no entry in
            // Country2ID.
            return string.IsNullOrEmpty(isoCode) ? 141000 : Cfg.CNationFlagCfg.Instance.Country2ID.GetValueOrDefault(isoCode, 141000);
        }

        /// <summary>
        /// 发出联盟传送邀请（已经包含提示）
        /// </summary>
        public static void ReqInviteUnionTeleport()
        {
            // Eligibility is checked before the confirm box so errors show at once. The cooldown
            // code gets no toast, both here and after the request.
            ErrorCode errCode = G.Player.GetMeta<UnionMeta>().CheckCanInviteUnionTeleport();
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                if (errCode != ErrCode.ErrCodeUnionInviteTeleportCD)
                {
                    PopErrCodeTips(errCode);
                }

                return;
            }

            string tipStr = LocalizationMgr.Format("Text_InviteTransfer_Tips",
                Cfg.CConstCfg.Instance.GuildInviteTransferCost);
            ShowMsgBoxOptions(null, tipStr, () =>
            {
                // The player may be gone by the time the box is confirmed, and the request is then
                // skipped.
                if (G.Player == null)
                {
                    return;
                }
            
                ErrorCode errCodeInner = G.Player.GetMeta<UnionMeta>().ReqInviteUnionTeleport();
                if (errCodeInner != ErrCodeCommon.ErrCodeSuccess)
                {
                    if (errCodeInner != ErrCode.ErrCodeUnionInviteTeleportCD)
                    {
                        PopErrCodeTips(errCodeInner);
                    }
                }
                else
                {
                    PopTips("Text_InviteTransfer_Succsee_Tips");
                }
            }, new OpenSecondData(OpenSecondEnum.UnionInviteTransfer));
        }
        
        public static string GetUnionWithPlayerName(string unionNickName, string playerName)
        {
            // Without a tag the player name comes back unchanged, so no empty brackets appear.
            if (string.IsNullOrEmpty(unionNickName))
            {
                return playerName;
            }
            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                sb.Append("[").Append(unionNickName).Append("]").Append(playerName);
                return sb.ToString();
            }
        }

        /// <summary>
        /// 格式化盟名称 同盟成员黄色，其余红色 玩家白色
        /// </summary>
        public static string FormatNickPlayerName(string nickName, string playerName, string serverName = "")
        {
            var myNickName = G.Player.GetMeta<UnionMeta>().UnionNickName;
            // The tag is yellow when it equals the viewer's own union nickname and red otherwise;
            // the player name is passed with MAP_WHITE.
            string nickColor = !string.IsNullOrEmpty(myNickName) && myNickName.Equals(nickName) ? UIHelper.YELLOW : "FF0000FF";
            return FormatNickPlayerName(nickName, nickColor, playerName, UIHelper.MAP_WHITE, serverName);
        }
        
        public static string AddColor(string str, string color)
        {
            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                // color is a hex value without the #, which this tag adds.
                sb.Append("<color=#").Append(color).Append(">").Append(str).Append(COLOR_FORMAT_STR_END);
                return sb.ToString();
            }
        }
        
        /// <summary>
        /// 建筑名(地图) （左联盟简称 玩家名 白色）
        /// </summary>
        public static string FormatBuildingNameWithMap(string nickName, long unionID, string buildingName, int serverID)
        {
            // The tag and the building name are passed the same MAP_WHITE color.
            string color = UIHelper.MAP_WHITE;
            string serverName = GetServerName(serverID);
            return FormatNickPlayerName(nickName, color, buildingName, color, serverName);
        }
    }
}
