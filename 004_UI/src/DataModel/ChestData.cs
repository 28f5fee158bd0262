/*
 * Counts opened chests per chest id; AddOpened adds to the count, starting from zero for a new id.
 */
using System.Collections.Generic;
using Bson;

namespace DataModel
{
    [BsonModel]
    public sealed class ChestData
    {
        public Dictionary<int, int> opened = new ();

        public void AddOpened(int chestID, int count)
        {
            opened[chestID] = opened.GetValueOrDefault(chestID) + count;
        }
    }
}
