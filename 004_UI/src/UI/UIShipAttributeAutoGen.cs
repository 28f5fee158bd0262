/*
 * Binds the ChildGroupController on mGo's "Content" child, through which every refresh path
 * creates and reaches affix rows.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using GARBEZO;
    using GARBEZO.UI;
    /// <summary>
    /// 自动生成类
    /// </summary>
    public partial class UIShipAttribute : UIWidget
    {
        private ChildGroupController mChildGroupControllerRoot;

        private void OnAutoLoad()
        {
            mChildGroupControllerRoot = mGo.GetComponent<ChildGroupController>("Content");
        }
    }
}
