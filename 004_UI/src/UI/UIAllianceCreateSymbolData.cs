/*
 * Data passed to the alliance symbol creator: the flag being edited and a callback that receives
 * the chosen flag.
 */
using GameCommon;
using Const = GameCommon.Const;
using Logic;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UI
{
    public class UIAllianceCreateSymbolData : UIData
    {
        public Const.UnionFlagInfo UnionFlagInfo; 
        public System.Action<Const.UnionFlagInfo> OnOK;
    }
}
