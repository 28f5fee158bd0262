/*
 * Shows the weekly card item for pack 30001 in its own window and closes once that card is active.
 * OnLoad creates the child item widget, OnShown binds it, and a RefreshPackGiftUI event for the
 * same pack closes the window when GiftMeta reports MonthCardIsOpen.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Logic;

namespace UI
{
    [GameCommon.Identifier(684248089)]
    [UIDescribe("Assets/Res/UI/Prefab/Arena/UIWeeklyCardBuy.prefab", nameof(UILayer.Window), UILabel.None)]
    public class UIWeeklyCardBuy : UIBase
    {
        protected UnityEngine.GameObject mGoUIWeeklyCardItem;

        private UIWeeklyCardItem mCardItem;
        
        private void OnAutoLoad()
        {
            this.mGoUIWeeklyCardItem = this.GameObject.FindByFullPath("Root/UIWeeklyCardItem");
        }

        protected override void OnLoad()
        { 
            OnAutoLoad();
            // The item widget is created once here and reused on every show, so OnShown depends on
            // OnLoad having run.
            this.mCardItem = (UIWeeklyCardItem)this.WidgetContainer.AddSingle<UIWeeklyCardItem>(this.mGoUIWeeklyCardItem);
        }

        protected override void OnShown()
        {
            base.OnShown();

            this.mCardItem.Show(30001);
        }

        private void OnRefreshGiftPack(long giftId)
        {
            // Refresh events for any other pack id are ignored, so unrelated gift updates leave
            // the window open.
            if (giftId == 30001L)
            {
                GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
                if (giftMeta.MonthCardIsOpen())
                {
                    this.CloseSelf();
                }
            }
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RefreshPackGiftUI, this.OnRefreshGiftPack, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            // One call removes every handler registered with this window as owner, which includes
            // the RefreshPackGiftUI handler above.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
    }
}
