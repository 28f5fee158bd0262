/*
 * Carries a rally ID and rally record into the rally detail screen, sorts rally members, and
 * reports whether a rally's power figure needs scouting.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using GARBEZO;
using GameCommon;
using Logic;
using alteria;
using System.Collections;
using GARBEZO.UI;
using Localization = GARBEZO.Localization;
using GARBEZO.Localization;
using System;

namespace UI
{
    public class UIAllianceRallyDetailedData : UIData
    {
        public long rallyId;
        public UnionWarRally rallyData;
    }

    public class UnionWarRallyMemberComparer : IComparer<UnionWarRallyMember>
    {
        /// <summary>
        /// Player ID whose entries sort right after the entries that have no player.
        /// </summary>
        private long mLeaderID;

        public UnionWarRallyMemberComparer(long leaderID)
        {
            mLeaderID = leaderID;
        }

        /// <summary>
        /// Two members with no player ID, or two leader entries, are ordered among themselves by
        /// troop ID.
        /// </summary>
        public int Compare(UnionWarRallyMember x, UnionWarRallyMember y)
        {
            if ((x.playerID <= 0 && y.playerID <= 0) || (x.playerID == mLeaderID && y.playerID == mLeaderID))
                return x.troopID.CompareTo(y.troopID);
            // Full order: entries with no player ID (0 or less) first, then the leader's entries,
            // then all others by troop ID; e.g. player IDs 0, leader and 7 sort as 0, leader, 7.
            if (x.playerID <= 0)
                return -1;
            if (y.playerID <= 0)
                return 1;
            if (x.playerID == mLeaderID)
                return -1;
            if (y.playerID == mLeaderID)
                return 1;
            return x.troopID.CompareTo(y.troopID);
        }
    }

    public class RallyScoutInfo
    {
        public long power;
        public long unionId;
        public bool isScouted;

        /// <summary>
        /// True when the union ID is 0 or differs from the player's own union, which is read again
        /// from UnionMeta on each access.
        /// </summary>
        public bool NeedScout => unionId == 0 || unionId != G.Player.GetMeta<UnionMeta>().UnionID;
    }
}
