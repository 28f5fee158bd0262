/*
 * Parameters for the Kvk battle log window: only the server to show.
 */
using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    
    public class UIKvkBattleLogData : UIData
    {
        public int serverID;
    }
}
