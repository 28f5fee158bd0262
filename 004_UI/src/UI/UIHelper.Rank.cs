/*
 * Writes rank values, names and scores into UI text and opens rank-related windows. The text
 * helpers treat a rank of zero or below as unranked and show the localized Text_Unranked string.
 * The medal overload of ShowRank falls back to the plain text overload for any rank outside 1 to
 * 3. ShowPlayerRankInfo and ShowSelfRank choose how a name appears (union-tagged, cross-server or
 * hidden) from the rank type, while the window helpers only build data objects and hand them to
 * WndMgr.
 */
using System;
using alteria;
using GameCommon.Cfg;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using Const = GameCommon.Const;

namespace UI
{
    public static partial class UIHelper
    {
        public static void ShowRankCondition(int rankType, GARBEZOText conditionText)
        {
            var rankCfg = CRankCfg.I(rankType);
            // A null result or a condition of 0 leaves the text empty; otherwise the condition
            // goes through ThreeDigitsCommaSeparated into the tip template.
            var rankCondition = rankCfg?.RankCondition ?? 0;
            conditionText.text = rankCondition == 0
                ? ""
                : LocalizationMgr.Format("Text_Rank_Condition_Tip", ThreeDigitsCommaSeparated(rankCondition));
        }

        public static void ShowRank(int rank, GARBEZOText rankText, string formatStr = "")
        {
            // formatStr, when given, is a localization key that receives either the rank number or
            // the unranked label.
            if (rank <= 0)
            {
                var unRank = LocalizationMgr.Get("Text_Unranked");
                rankText.text =
                    string.IsNullOrEmpty(formatStr) ? unRank : LocalizationMgr.Format(formatStr, unRank);
            }
            else
            {
                rankText.text =
                    string.IsNullOrEmpty(formatStr) ? rank.ToString() : LocalizationMgr.Format(formatStr, rank);
            }
        }

        public static void ShowRank(int rank, GameObject goRank1, GameObject goRank2, GameObject goRank3,
            GARBEZOText rankText)
        {
            // All three medal objects and the text are reset first, so a reused slot never keeps a
            // previous rank's medal or number.
            goRank1.SetActive(false);
            goRank2.SetActive(false);
            goRank3.SetActive(false);
            rankText.text = "";
            // Ranks 1 to 3 show only the matching medal with empty text; any other value,
            // including 0 and negatives, goes to the text overload.
            if (rank <= 3 && rank > 0)
            {
                switch (rank)
                {
                    case 1:
                        goRank1.SetActive(true);
                        break;
                    case 2:
                        goRank2.SetActive(true);
                        break;
                    case 3:
                        goRank3.SetActive(true);
                        break;
                }
            }
            else
            {
                ShowRank(rank, rankText);
            }
        }

        public static void ShowSelfRankText(int rank, GARBEZOText rankText)
        {
            // A zero or negative rank puts the unranked label into the same "my ranking" template.
            if (rank > 0)
            {
                rankText.text = LocalizationMgr.Format("Text_Rank_My_Ranking", rank);
            }
            else
            {
                rankText.text = LocalizationMgr.Format("Text_Rank_My_Ranking",
                    LocalizationMgr.Get("Text_Unranked"));
            }
        }

        public static void ShowUnionRankText(int rank, GARBEZOText rankText)
        {
            // Same rule as ShowSelfRankText, using the union ranking template.
            if (rank > 0)
            {
                rankText.text = LocalizationMgr.Format("Text_Rank_My_Union_Ranking", rank);
            }
            else
            {
                rankText.text = LocalizationMgr.Format("Text_Rank_My_Union_Ranking",
                    LocalizationMgr.Get("Text_Unranked"));
            }
        }

        /// <summary>
        /// 显示玩家排行榜信息
        /// </summary>
        /// <param name="rankType"></param>
        /// <param name="playerID"></param>
        /// <param name="nameText"></param>
        /// <param name="avatar"></param>
        /// <param name="onGetCacheCallback">执行步骤：1.隐藏名字 2.显示名字 3.关闭逻辑中的Loading</param>
        public static void ShowPlayerRankInfo(int rankType, long playerID, GARBEZOText nameText, UIPlayerAvatar avatar,
            Action<PlayerCacheInfoNew> onGetCacheCallback = null)
        {
            // Rank types in either self-union list show the bare player name instead of the
            // union-tagged name.
            var showUnionName = !Const.RankType.SelfUnionRankTypes.Contains(rankType) &&
                                !Const.RankType.ActivitySelfUnionRankTypes.Contains(rankType);

            ShowPlayerBasicCacheInfo<GARBEZOText>(playerID, nameText, avatar, null, null, "", showUnionName,
                (PlayerCacheInfoNew playerCacheInfo) =>
                {
                    // This lambda runs once ShowPlayerBasicCacheInfo has the player's cache info.
                    var isNeedHideName = false;

                    // The local player's hiding rule comes from RankMeta, while other players'
                    // rule comes from their cached info.
                    if (playerID == G.PlayerID)
                    {
                        if (G.Player.GetMeta<RankMeta>().IsNeedHideName(rankType))
                        {
                            isNeedHideName = true;
                        }
                    }
                    else if (playerCacheInfo.IsNeedHideRankPlayerName(rankType))
                    {
                        isNeedHideName = true;
                    }

                    // A hidden name gets the anonymous entry and an empty avatar.
                    if (isNeedHideName)
                    {
                        nameText.text = "Text_BlackMarket_Rank_Anonymous";
                        avatar?.Show(UIPlayerAvatar.EmptyCustomData);
                    }
                    else
                    {
                        // Rank types that show server names use the cross-rank name, which takes
                        // precedence over the union-name choice.
                        if (Const.RankType.ShowServerName(rankType))
                        {
                            nameText.text = playerCacheInfo.ShowCrossRankName;
                        }
                        else
                        {
                            nameText.text = showUnionName ? playerCacheInfo.ShowRankName : playerCacheInfo.playerName;
                        }
                    }

                    // The caller's callback runs last, after the name and avatar are final.
                    onGetCacheCallback?.Invoke(playerCacheInfo);
                });
        }

        /// <summary>
        /// 黑市排行详情界面
        /// </summary>
        /// <param name="rankType"></param>
        /// <param name="playerID"></param>
        /// <param name="data"></param>
        public static void ShowBlackMarketRankInfo(int rankType, long playerID, RankSlotItemExtraData data)
        {
            // Only packs the arguments into the details window's data; nothing is fetched here.
            var showData = new UIBlackMarketRankDetailsData
            {
                extraData = data,
                rankType = rankType,
                playerID = playerID
            };
            WndMgr.Show<UIBlackMarketRankDetails>(showData);
        }

        /// <summary>
        /// 先显示自己的排行条目，因为UnionMeta在UnionService里面请求数据的，可能不是那么及时，所以就先显示部分
        /// </summary>
        /// <param name="slotItemData"></param>
        /// <param name="goMyRank"></param>
        /// <param name="rankTemplateSlotItem"></param>
        public static void ShowSelfRank(RankSlotItemData slotItemData, GameObject goMyRank,
            UIRankTemplateSlotItem rankTemplateSlotItem, int rankType)
        {
            // A null item, or one whose id is 0, hides the self-rank row.
            if (slotItemData == null || slotItemData.id == 0)
            {
                goMyRank.SetActive(false);
                return;
            }

            goMyRank.SetActive(true);
            var unionMeta = G.Player.GetMeta<UnionMeta>();

            // Player rank types show "[UnionNickName]Name" when the player is in a union, e.g.
            // "[ABC]Name"; other rank types show the union's name and flag. slotItemData is
            // changed in place.
            if (Const.RankType.PlayerRankTypes.Contains(rankType))
            {
                if (unionMeta.HaveUnion)
                {
                    slotItemData.ShowName = "[" + unionMeta.UnionNickName + "]" + G.Player.GetMeta<BasicMeta>().Name;
                }
                else
                {
                    slotItemData.ShowName = G.Player.GetMeta<BasicMeta>().Name;
                }
            }
            else
            {
                slotItemData.ShowName = unionMeta.ShowUnionName;
                slotItemData.Flag = unionMeta.UnionFlag;
            }

            // Binding comes after ShowName and Flag are set, so the row renders the locally built
            // name.
            rankTemplateSlotItem.BindData(rankType, slotItemData);
        }

        public static void ShowRankScore(GARBEZOText textScore, int rankType, long score)
        {
            // Two rank types have their own score formats; every other type passes the score
            // through ThreeDigitsCommaSeparated alone.
            switch (rankType)
            {
                case 957:
                    // 对称战对称战力积分排行榜规则显示

                    int lastMaxNeedStar =
                        CGvGRankStage.I(Utils.GvGUtils.GetGvGRankStageID((int)score))?.LastMaxNeedStar ?? 0;
                    // The score is shown as progress within its stage: e.g. a score of 1250 in a
                    // stage whose LastMaxNeedStar is 1000 shows 250 beside the stage name.
                    long residueScore = score - lastMaxNeedStar;

                    textScore.text = LocalizationMgr.Format("Text_GvG_RankShowInfo",
                        LocalizationMgr.Get(Utils.GvGUtils.GetGvGRankStageName((int)score)),
                        ThreeDigitsCommaSeparated(residueScore)
                    );
                    break;
                case 958:
                    // This type puts the score into a draw-count template.
                    textScore.text = LocalizationMgr.Format("Text_GvG_TotalDraws", ThreeDigitsCommaSeparated(score));
                    break;
                default:
                    textScore.text = ThreeDigitsCommaSeparated(score);
                    break;
            }
        }

        public static void ShowExpdRank(bool includeAll = false, bool openRewardPanel = false)
        {
            var expdMeta = G.Player.GetMeta<ExpdMeta>();
            // Nothing opens when ExpdActivityID is zero or negative.
            if (expdMeta.ExpdActivityID <= 0)
            {
                return;
            }

            // includeAll reaches GetActivityRank as the only element of the params array.
            ShowActivityRank(expdMeta.ExpdActivityID, includeAll);

            // The reward panel is opened after the rank window.
            if (openRewardPanel)
            {
                WndMgr.Show<UIRankRewardVarious>(new UIRankRewardVariousData());
            }
        }

        public static void ShowRankRuleInfo(int cfgID)
        {
            var cfg = CRankCfg.I(cfgID);
            if (cfg == null)
            {
                return;
            }

            var ruleTip = cfg.RuleTip;
            // Only a positive RuleTip opens the rule tips; 0 or below shows nothing.
            if (ruleTip > 0)
            {
                ShowRuleTips(ruleTip);
            }
        }

        public static void ShowActivityRank(long activityId, params object[] args)
        {
            // ActivityMeta chooses the window type and its data; a null type means no rank window
            // applies to this activity.
            var (type, wndData) = G.Player.GetMeta<ActivityMeta>().GetActivityRank(activityId, args);
            if (type == null)
            {
                return;
            }

            WndMgr.Show(type, wndData);
        }

        public static void ShowActivityGvGLotteryRank(long activityId)
        {
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
            if (activityItem == null)
            {
                return;
            }

            var content = CGvGLuckyWheel.I(CGVGBase.I(CActvOnline.I(activityItem.cfgID).ContentID)?.ActvID ?? 0);
            if (content == null)
            {
                return;
            }

            // The rank type comes from the content's RankID, while the activity id itself is
            // passed as RankID.
            WndMgr.Show<UIWorldTrendRank>(new UIRankData
            {
                RankType = content.RankID,
                RankID = activityId
            });
        }
    }
}
