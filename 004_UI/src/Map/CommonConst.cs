namespace GameCommon
{
    /// <summary>
    /// Checks on server ids that the map and the scene metas share.
    /// </summary>
    public static class CommonConst
    {
        /// <summary>
        /// Server ids that the role creation's server list leaves out; the code names none.
        /// </summary>
        public static readonly System.Collections.Generic.HashSet<int> HideServerIDs = new System.Collections.Generic.HashSet<int>();

        /// <summary>
        /// A server is a KvK server when it is the map server of the player's KvK activity; the
        /// client learns that id only from the activity data (UpdateKvkMapServerIdNtf), so 0 and
        /// every id while no KvK activity is known are not KvK.
        /// </summary>
        public static bool IsKvKServer(int serverID)
        {
            if (serverID == 0)
            {
                return false;
            }

            var kvk = Logic.G.Player?.GetMeta<Logic.ActivityMeta>()?.GetKvkActivityData();
            return kvk?.kvkData?.basicData != null && kvk.kvkData.basicData.mapServerId == serverID;
        }
    }
}
