/*
 * Parameters for the server map main window: the local scene handle it shows.
 */
using Cysharp.Threading.Tasks;
using Framework;
using Map;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using Logic;
using Render.Scene;

namespace UI
{
    public class UIServerMapMainData : UIData
    {
        public LocalSceneHandle scene;
    }
}
