/*
 * Parameters for the cross-server battle log window: only the server ID, 0 by default.
 */
using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using Map;
using Render.Scene;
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
