using TGS;
using UI;
using UnityEngine;
using Xunit;

namespace Tests.World
{
    // Widgets and mail: a tab's grey style, a mail brief with an empty subject.
    public class TabAndMailBriefTests
    {
        [Fact]
        public void GreyTabWithoutOwnRootsStaysOnScreen()
        {
            var state = ButtonState.Get(new GameObject("Tab"));

            state.SetStyle(ButtonStyle.Gray);

            Assert.True(state.gameObject.activeSelf);
        }

        [Fact]
        public void MailWithAnEmptySubjectStillMakesItsBrief()
        {
            var brief = new MailBriefEx(new MailBrief { MailId = 23001, BoxId = 1, Subject = "" });

            Assert.Equal("", MailBriefEx.GetTitle(brief.MailId));
        }
    }
}
