/*
 * Hands the main interface canvas to the view that takes UIMainExpdRootData.
 */
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIMainExpdRootData : UIData
    {
        /// <summary>
        /// 主界面的画布
        /// </summary>
        public Canvas Canvas;
    }
}
