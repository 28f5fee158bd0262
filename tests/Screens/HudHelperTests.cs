using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The map's HUD elements, taken from their pool as the map widgets take them.
    /// </summary>
    public class HudHelperTests
    {
        [Fact]
        public void TapOnATroopPopupReachesItsOwner()
        {
            // The map widgets' prefab (a blank placeholder here) holds the troop popup's template.
            var widgets = Placeholder.Mark(new GameObject("UIHUDMapWidgets"), "Assets/Res/UI/Prefab/HUD/UIHUDMapWidgets.prefab");
            var pool = new HUDUIElementPool(widgets.transform.Find("Templates/UITroopPopup").gameObject, typeof(UIHUDTroopPopup));
            var popup = (UIHUDTroopPopup)pool.Get();
            var clicked = 0;
            popup.OnClick = () => clicked++; // as MapWidgetTroop sets it

            ExecuteEvents.Execute(popup.GameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

            Assert.Equal(1, clicked);
        }
    }
}
