/*
 * Options for UIAllianceMemberSelect: the selection mode, the display mode, the IDs shown as
 * signed, the preselected IDs and the confirm callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using alteria;
using Logic;
using GameEvent;
using UnityEngine.EventSystems;
using GARBEZO.UI;

namespace UI
{
    public enum AllianceMemberShowType
    {
        All,
        Online,
        OutLine,
        NotCheckOnline,
        GvG,
    }

    public enum AllianceMemberSelectType
    {
        Multi,
        Single,
    }

    public class UIAllianceMemberSelectData : UIData
    {
        public AllianceMemberSelectType SelectType = AllianceMemberSelectType.Multi;

        public AllianceMemberShowType ShowType = AllianceMemberShowType.All;

        // 不能被选中的玩家id
        public HashSet<long> SignPlayerIDs;

        public List<long> SelectIDs;

        /// <summary>
        /// Receives the confirmed IDs; with the GvG show type, signed IDs have already been
        /// removed.
        /// </summary>
        public Action<List<long>> ConfirmAction = null;
    }
}
