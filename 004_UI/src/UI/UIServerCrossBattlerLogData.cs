using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using EPOOutline;
using Framework;
using GameMainLogic;
using Map;
using Proto;
using Render.Scene;
using Table;
using TableConfig;
using UnityEngine;
using UnityEngine.UI;
using MongoDB.Bson;
using Render;
using Logic;

namespace UI
{
    public class UIServerCrossBattlerLogData : UIData
    {
        public int serverID = 0;
    }
}
