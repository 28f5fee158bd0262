using System.Collections.Generic;
using alteria;
using GameEvent;
using Logic;
using TGS.Chat;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// Alliance screens on the started game: the list of players who reacted with an emoji, and
    /// a stronghold's garrison.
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

        [Fact]
        public void OwnAlliancesGarrisonThePlayerHasJoinedOffersNoJoin()
        {
            StartToMainScreen();
            G.Player.GetMeta<UnionMeta>().UnionID = 7;
            WndMgr.Show<UIUnionShipGarrisonDetailed>(new UIAllianceGarrisonDetailedData { unitID = 5, unitType = 16, mailBox = new EntityUnitMailBox() });
            Assert.True(StepUntil(Shown<UIUnionShipGarrisonDetailed>, 30), Dump());

            // The game server's answer: the stronghold is held by the player's alliance, the player in its garrison.
            var info = new SpecialUnionWarRallyInfo { leaderPlayerID = G.PlayerID, target = new TargetInfoData() };
            info.members[G.PlayerID] = new UnionWarRallyMember { playerID = G.PlayerID };
            EventMgr.I.FireEvent(TEventType.OnPullDefendTroopsAck, new PullDefendTroopsAck { unitID = 5, unitType = 16, ownerUnionID = 7, info = info });

            Assert.False(GameObject.Find("UIRoot/UIUnionShipGarrisonDetailed/Root/Animation/BtnRoot").transform.Find("UIBtnJoin").gameObject.activeSelf);
        }
    }
}
