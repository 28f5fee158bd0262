using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// A button whose events a screen turns off while it waits for the server (ShopSell's sell
    /// and price buttons), and on again when the answer comes.
    /// </summary>
    public class EventEnabledModifierTests
    {
        [Fact]
        public void AButtonTurnedOffThenGivenAChildTakesTapsWhenTurnedOnAgain()
        {
            var go = new GameObject("BtnSell", typeof(RectTransform));
            var button = go.AddComponent<Button>();
            try
            {
                UIHelper.SetEventEnabledOnly(go, false);
                new GameObject("RedDot", typeof(RectTransform)).transform.SetParent(go.transform, false);

                UIHelper.SetEventEnabledOnly(go, true);

                Assert.True(button.enabled);
            }
            finally
            {
                Object.Destroy(go);
            }
        }
    }
}
