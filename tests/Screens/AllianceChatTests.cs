using System.Collections.Generic;
using Logic;
using TGS.Chat;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// Chat screens on the started game: the list of players who reacted with an emoji.
    /// </summary>
    public sealed class AllianceChatTests : ScreenFixture
    {
        [Fact]
        public void EmojiReactionListThatShrankWhileOpenRedrawsItsRows()
        {
            StartToMainScreen();
            var message = new ChatMessagePackage(new ChatMessage { dbid = "1" });
            message.SetExpressionPlayerIDs(1, new List<long> { 11, 12, 13 });
            // As the reaction pop-up's detail button opens it.
            WndMgr.Show<UIChatEmjoyReplyDetail>(new UIChatEmjoyReplyDetailData { message = message, clickSmileyId = 1 });
            Assert.True(StepUntil(Shown<UIChatEmjoyReplyDetail>, 30), Dump());

            const string path = "UIRoot/UIChatEmjoyReplyDetail/Root/Pages/List";
            var list = GameObject.Find(path).GetComponent<LoopVerticalScrollRect>();
            list.content = GameObject.Find(path + "/View/Content").GetComponent<RectTransform>(); // as the prefab holds it
            list.RefreshCells(); // a row for each of the three

            // A fresh answer from the chat service: two of the three took their reaction back.
            message.SetExpressionPlayerIDs(1, new List<long> { 11 });

            // The rows redrawn, as a scroll does.
            Assert.Null(Record.Exception(() => list.RefreshCells()));
        }
    }
}
