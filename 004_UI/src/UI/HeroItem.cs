/*
 * Wraps the HeroItem prefab and turns its Light child on and off; OnLoad must resolve the Light
 * node before ShowLight or HideLight is called.
 */
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Idle/HeroItem.prefab")]
    public class HeroItem : UIWidget
    {
        // Auto Generated Code Start
        private GameObject mGoLight   = null;
        private GARBEZOImage   mGARBEZOImageLight = null;

        private void OnAutoLoad()
        {
            mGoLight   = mGo.FindByFullPath("Light");
            // The same Light node is held twice, once as its GameObject and once as its
            // GARBEZOImage component.
            mGARBEZOImageLight = mGo.GetComponent<GARBEZOImage>("Light");
        }
        // Auto Generated Code End
        #region 构造/析构
        public HeroItem()
        {

        }

        public HeroItem(GameObject go)
        {
            GameObject = go;
        }
        #endregion
        #region UIBase
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        #endregion

        /// <summary>
        /// Only the Light object's active flag is toggled. mGARBEZOImageLight is not changed.
        /// </summary>
        public void ShowLight()
        {
            mGoLight.SetActive(true);
        }

        /// <summary>
        /// Counterpart of ShowLight; calling either one twice in a row does no harm, since both
        /// only set the active flag.
        /// </summary>
        public void HideLight()
        {
            mGoLight.SetActive(false);
        }
    }
}
