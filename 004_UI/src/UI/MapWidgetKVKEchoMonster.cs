/*
 * Echo monster HUD over a map unit. It shows the unit's name, crowd flag, level and a bar of
 * remaining challenges. It refreshes on show and whenever the killed-count event names this unit;
 * hiding hides the element.
 */
using Framework;
using UnityEngine;
using Unit = Map.Unit;

namespace UI
{
    public class MapWidgetKVKEchoMonster : MapWidgetUnitBase<UIHUDKVKEchoMonster>
    {
        public MapWidgetKVKEchoMonster(HUDMapManager manager) : base(manager)
        {
        }

        protected override void OnShown()
        {
            base.OnShown();
            Element.Show();
            RefreshUI();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            Element.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.ExpdMonsterKilledCountChange, OnExpdMonsterKilledCountChanged, this);
        }

        private void OnExpdMonsterKilledCountChanged(long id)
        {
            // Only events for this widget's unit trigger a refresh.
            if (id == UnitID)
            {
                RefreshUI();
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshUI()
        {
            var comp = Master.GetComponent<Map.ExpdMonsterComp>();
            // Units without the monster component get the element deactivated and hidden.
            if (comp == null)
            {
                Element.Active = false;
                Element.Hide();
                return;
            }

            Element.Active = true;
            Element.SetEchoMonsterInfo(Master.Name, comp.IsCrowd, comp.Level);
            // The bar takes remaining challenges against total challenge times, for example 2 left
            // of 5.
            Element.SetHpValue(comp.LeftChallengeCount, comp.ChallengeTimes, true);
        }
    }
}
