/*
 * Binds the visit-receive dialogue's fields to prefab nodes by path: the visitor avatar, the
 * thumbs-up unit, the name and description texts and the reward item group. It also wires the use
 * button's click handler. OnAutoLoad must run before these fields are read, and OnLoad calls it
 * first.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace UI
{
    public partial class UIVisitReceive: UIBase<UIVisitReceiveData>
    {
        protected GameObject mGoUIPlayerAvatar;  
        protected GameObject mGoUIThumbsUpUnit;  
        protected GARBEZOText mGARBEZOTextName;  
        protected GARBEZOText mGARBEZOTextDesc;  
        /// <summary>
        /// Holds the reward item cells, which UIVisitReceive fills from Data.endowItemDatas through
        /// ItemUnitHelper.
        /// </summary>
        protected ChildGroupController mChildGroupControllerItem;
        protected GameObject mBtnUIBtnUse;  

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/CollectContent/Dialogue/UIPlayerAvatar");
            mGoUIThumbsUpUnit = GameObject.FindByFullPath("Root/CollectContent/Dialogue/UIThumbsUpUnit");
            mGARBEZOTextName = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Dialogue/Name");
            mGARBEZOTextDesc = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Dialogue/Desc");
            mChildGroupControllerItem = GameObject.GetComponent<ChildGroupController>("Root/CollectContent/Item");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnUse", OnBtnUIBtnUseTrigger, out mBtnUIBtnUse);
        }
    }
}
