/*
 * Holds hero sticker state: sticker boards, owned sticker template IDs, a point total and the
 * point rewards already claimed, with set-based helpers that report duplicates.
 */
using System.Collections.Generic;
using Bson;
using alteria;

namespace DataModel
{
    /// <summary>
    /// [BsonModel]
    /// </summary>
    [BsonModel]
    public sealed class HeroStickersData
    {
        public List<StickerBoardInfo> stickerBoardInfos = new(); // 贴纸板数据
        public HashSet<int> heroStickers = new();// 已拥有的贴纸模板ID
        public int heroStickerPoints;// 英雄贴纸积分
        public HashSet<int> receivedHeroStickerPointRewards = new();  // 已领取的积分奖励

        /// <summary>
        /// Returns false when the sticker is already owned.
        /// </summary>
        public bool AddHeroSticker(int stickerId)
        {
            return heroStickers.Add(stickerId);
        }

        /// <summary>
        /// Returns false when the reward was already claimed; ResetReceivedHeroStickerPointReward
        /// makes it claimable again.
        /// </summary>
        public bool ReceivedHeroStickerPointReward(int rewardId)
        {
            return receivedHeroStickerPointRewards.Add(rewardId);
        }

        public void ResetReceivedHeroStickerPointReward(int rewardId)
        {
            receivedHeroStickerPointRewards.Remove(rewardId);
        }

        /// <summary>
        /// No bounds are applied, so negative points lower the total.
        /// </summary>
        public void AddHeroStickerPoints(int points)
        {
            heroStickerPoints += points;
        }
        
        public void SetHeroStickerPoints(int points)
        {
            heroStickerPoints = points;
        }
    }
}
