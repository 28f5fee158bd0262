using alteria;
using RankType = GameCommon.Const.RankType;
using Logic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The glory rank list, opened from the main screen's menu: one row for each board, whether
    /// or not the server names a leader for it.
    /// </summary>
    public sealed class GloryRankListTests : ScreenFixture
    {
        [Fact]
        public void TheGloryRankListKeepsARowForEachBoardAfterTheLeadersArrive()
        {
            StartToMainScreen();
            var replied = false;
            GameEvent.EventMgr.I.RegisterEvent<GetRankTop1Ack>(GameEvent.TEventType.OnGetRankTop1, _ => replied = true, this);
            try
            {
                Tap("UIRoot/UITopResource/content/TopContent/MenuBtn", "UIRoot/UIMainFunctionPanel/Root/List/Rank");

                // The stand-in server leads every player board with its one player and no union
                // board with a union.
                Assert.True(StepUntil(() => replied, 30), Dump());
                var boards = RankType.GetGloryRankList(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
                Assert.Contains(boards, RankType.UnionRankTypes.Contains);
                var list = GameObject.Find("UIRoot/UIRankList/Root/Animation/Page/TroopListScroll").GetComponent<LoopVerticalScrollRect>();
                Assert.Equal(boards.Count, list.totalCount);
            }
            finally
            {
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }
        }
    }
}
