/*
 * Persists the set of message ids marked as old; adding an id already present, or removing one
 * that is absent, changes nothing.
 */
using System.Collections.Generic;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class MessageData
	{
        public HashSet<long> OldMsgIDs = new HashSet<long>();
        public void AddOldMsgID(long msgID)
        {
            OldMsgIDs.Add(msgID);
        }

        public void RemoveOldMsgID(long msgID)
        {
            OldMsgIDs.Remove(msgID);
        }
	}
}
