/*
 * Holds a season score that starts over whenever a newer season number arrives.
 */
using Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [BsonModel]
    public class SeasonScoreData
    {
        public int seasonNum;//赛季标识
        public long score;//本赛季玩家总共获得的分数

        /// <summary>
        /// Example: season 2 with score 50; adding (2,10) gives 60, adding (3,5) moves to season 3
        /// with score 5, and any older season is ignored.
        /// </summary>
        public void DeltaUpdateScore(int tmpSeasonNum, long addScore)
        {
            if (tmpSeasonNum > seasonNum)
            {
                seasonNum = tmpSeasonNum;
                score = addScore;
            }
            else if (tmpSeasonNum == seasonNum)
            {
                score += addScore;
            }
        }

        /// <summary>
        /// Accepts the current or a newer season and ignores older ones, overwriting the score
        /// rather than adding to it.
        /// </summary>
        public void SetScore(int tmpSeasonNum, long setScore)
        {
            if (tmpSeasonNum >= seasonNum)
            {
                seasonNum = tmpSeasonNum;
                score = setScore;
            }
        }
    }
}
