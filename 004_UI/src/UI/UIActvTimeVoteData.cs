/*
 * Data handed to a time-vote window: the target unit and its mailbox, owning union, battle start
 * time, vote end time and a list of hours that starts empty.
 */
using System.Collections.Generic;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIActvTimeVoteData : UIData
    {
        public int unitType;
        public EntityUnitMailBox unitMailBox;
        public long ownerUnionID;
        public long battleStartUtcTime;
        public long voteEndTime;
        public List<int> voteHours = new List<int>();
    }
}
