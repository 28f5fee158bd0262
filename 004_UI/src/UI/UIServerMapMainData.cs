using Cysharp.Threading.Tasks;
using Framework;
using GameMainLogic;
using Map;
using Proto;
using Table;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using Logic;
using Render.Scene;
using TableConfig;

namespace UI
{
    public class UIServerMapMainData : UIData
    {
        /// <summary>
        /// Scene handle the cross-server map screen opens on.
        /// </summary>
        public LocalSceneHandle scene;
    }
}
