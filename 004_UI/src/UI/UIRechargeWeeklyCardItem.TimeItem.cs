/*
 * Shows one reward cell, used by both weekly card reward scrolls. Show draws the reward, and
 * SetReceive toggles a Darken overlay that UIWeeklyCardItem turns on for daily rewards once
 * today's claim is done and always keeps off for buy rewards.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;

namespace UI
{
    //标签类型 (BaseType: UIWidget)
    [UINodeDescribe(typeof(UIRechargeWeeklyCard), "Root/LoopScroll/Viewport/Content/UIWeeklyCardItem/BuyReward/Loop Horizontal Scroll Rect/Viewport/Content/Item")]
    public class UIWeeklyCardRewardItem : UIWidget
    {
        private UnityEngine.GameObject mGoDarken;
        private ItemUnitView mItemUnitView;
        
        public UIWeeklyCardRewardItem() { }

        public UIWeeklyCardRewardItem(UnityEngine.GameObject go) { this.GameObject = go; }

        private void OnAutoLoad()
        {
            this.mGoDarken = this.GameObject.FindByFullPath("Darken");
            this.mItemUnitView = this.GameObject.GetComponent<ItemUnitView>("UIItemTemplate");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        public void Show(alteria.EndowItemData endowItemData)
        {
            this.mItemUnitView.Refresh(endowItemData);
        }
        
        public void SetReceive(bool isReceive)
        {
            this.mGoDarken.SetActive(isReceive);
        }
    }
}
