/*
 * Counts memorial cards by id in a persisted dictionary. On the first gain, AddMemorialCard
 * creates a card with the given number and the current GameTime as its unlock time; on later gains
 * it adds to the stored count through AddMemorialCardNum.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class MemorialCardData
    {
        public Dictionary<int, MemorialCard> memorialCards = new Dictionary<int, MemorialCard>();

        public bool GetMemorialCard(int memorialCardId,out MemorialCard memorialCard)
        {
            return memorialCards.TryGetValue(memorialCardId, out memorialCard);
        }
       
        public MemorialCard AddMemorialCard(int memorialCardId,int number = 1)
        {
            if (GetMemorialCard(memorialCardId, out _))
            {
                return AddMemorialCardNum(memorialCardId, number);
            }
            //第一次获得纪念卡片
            memorialCards[memorialCardId] = new MemorialCard
            {
                id = memorialCardId,
                number = number,
                unlockTime = GameTime.Time,
            };
            // Returns the stored instance, so changes the caller makes to it go into the
            // dictionary.
            return memorialCards[memorialCardId];
        }
        
        /// <summary>
        /// Expects the id to exist already; indexing an absent key throws KeyNotFoundException.
        /// </summary>
        public MemorialCard AddMemorialCardNum(int memorialCardId,int number = 1)
        {
            memorialCards[memorialCardId].number += number;
            return memorialCards[memorialCardId];
        }
    }
}
