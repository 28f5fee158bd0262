/*
 * Shows a guide text with a standing image: Show makes the widget visible, writes the tip and sets
 * the image from a display key.
 */
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using alteria;

namespace UI
{
    public class GuideText : UIWidget
    {
        // Auto Generated Code Start
        private Image     mImageStand = null;
        private GARBEZOText mTextContent = null;

        private void OnAutoLoad()
        {
            mImageStand = mGo.GetComponent<Image>("bg/mask/img_stand");
            mTextContent = mGo.GetComponent<GARBEZOText>("Text");
        }
        // Auto Generated Code End
        #region 构造/析构
        public GuideText()
        {
            
        }

        public GuideText(GameObject go)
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

        public void Show(string tip,string dk)
        {
            base.Show();
            // Show works only after OnLoad has resolved mTextContent and mImageStand.
            mTextContent.text = tip;
            mImageStand.SetImageWithDisplayKey(dk, false);
        }
    }
}
