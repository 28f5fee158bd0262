/*
 * Configures the rally invite popup with the relation type that picks the listed players, the ID
 * scoping that relation, a callback taking a long on confirm, and member player IDs, which start
 * as an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using GARBEZO;
using GameCommon;
using Logic;
using alteria;
using GARBEZO.Localization;
using Localization=GARBEZO.Localization.LocalizationMgr;
using GARBEZO.UI;

namespace UI
{
    /// <summary>
    /// RallyInvitePop界面的数据
    /// </summary>
    public class UIAllianceRallyInvitePopData : UIData
    {
        public UnionMeta.RallyInvitePlayerType rallyInviteType;
        public long id; //联盟的关系是UnionID 集结的关系是RallyID 征程没有Id传0
        public Action<long> confirmAction; //点击确定产生的事件
        public List<long> memberPlayerIDs = new List<long>();
    }
}
