using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using Proto;
using Table;
using TableConfig;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using Services.Asset;

namespace UI
{
    
    public class UIKvkBattleLogData : UIData
    {
        public int serverID;
    }
}
