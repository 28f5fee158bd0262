/*
 * Binds one star item's parts: the Off and On child objects, and the DOTweenAnimation on the
 * item's own object, found with an empty path. BindData, ResetAnim and PlayAnim drive these parts.
 */
using DG.Tweening;
using GameCommon;
using UnityEngine;
using Logic;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    public partial class UIMemoryStars
    {
        private partial class StarItem
        {
            // auto generate start
            
            #region AutoGenUIMemberProperty Defination

            private GameObject mGoOff;
            private GameObject mGoOn;
            private DOTweenAnimation mDOTweenAnimationUIStarItem;

            #endregion

            #region AutoGenUIMemberProperty Binding

            private void OnAutoLoad()
            {
                mGoOff = mGo.FindByFullPath("Off");
                mGoOn = mGo.FindByFullPath("On");
                mDOTweenAnimationUIStarItem = mGo.GetComponent<DOTweenAnimation>("");
            }

            #endregion

            // auto generate end
        }
    }
}
