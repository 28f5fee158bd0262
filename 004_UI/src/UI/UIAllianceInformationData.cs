/*
 * Carries values for a UI open request: union data, a server ID, a union ID and a flag named
 * IsHideJoin.
 */
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIAllianceInformationData : UIData
    {
        public UnionInfo UnionInfo;
        public int serverID;
        public long UnionID;
        public bool IsHideJoin;
    }
}
