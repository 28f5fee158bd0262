/*
 * Binds the star widget's parts from its own root: the first star item, and the
 * ChildGroupController on Content that Refresh uses to lay out the star children.
 */
using DG.Tweening;
using GameCommon;
using UnityEngine;
using Logic;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    public partial class UIMemoryStars : UIWidget
    {
        // auto generate start
        
        #region AutoGenUIMemberProperty Defination

        private GameObject mGoUIStarItem1;

        // auto generate end

        #endregion

        // auto generate start
        
        #region AutoGenUIMemberProperty Defination

        private ChildGroupController mChildGroupStar;

        #endregion

        #region AutoGenUIMemberProperty Binding

        private void OnAutoLoad()
        {
            mGoUIStarItem1 = mGo.FindByFullPath("Content/UIStarItem1");
            // This must be bound before OnLoad registers the bind callback on it.
            mChildGroupStar = mGo.GetComponent<ChildGroupController>("Content");
        }

        #endregion

        // auto generate end
        
    }
}
