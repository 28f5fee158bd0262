/*
 * Wraps one line segment with optional left, middle and right children. ShowLine activates the
 * segment, then sets each part it has to the requested state.
 */
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI {
    public class LineUnit : UIWidget
    {
        #region Auto Generate

        private GameObject mGoLeft;
        private GameObject mGoMiddle;
        private GameObject mGoRight;

        public LineUnit() {}

        public LineUnit(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoLeft = mGo.FindByFullPath("Left");
            mGoMiddle = mGo.FindByFullPath("Middle");
            mGoRight = mGo.FindByFullPath("Right");
        }

        #endregion

        protected override void OnLoad ()
        {
            OnAutoLoad();
        }

        public void ShowLine(bool showLeft,bool showMiddle,bool showRight)
        {
            // Show is called first so a segment that a group hid earlier becomes visible again
            // before its parts are set.
            Show();
            // Null parts are skipped, so a segment may define only some of the three.
            if (mGoLeft != null)
            {
                mGoLeft.SetActive(showLeft);
            }
            if (mGoMiddle != null)
            {
                mGoMiddle.SetActive(showMiddle);
            }
            if (mGoRight != null)
            {
                mGoRight.SetActive(showRight);
            }
        }
    }
}
