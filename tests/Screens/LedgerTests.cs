using System;
using alteria;
using GameCommon;
using UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Screens
{
    /// <summary>
    /// The sections of a battle report (the ledger detail's mail), shown from the mail's own data.
    /// </summary>
    public class LedgerTests
    {
        [Fact]
        public void UnionSoldierReportWithoutScoutInfoShowsItsEmptyTips()
        {
            ILRuntime_mail.Initialize(); // the mail's extra data is decoded through the message registry
            var detail = Placeholder.Mark(new GameObject("UILedgerDetail"), "Assets/Res/UI/Prefab/Mail/UILedgerDetail.prefab");
            const string content = "content/centre_other/Scroll/Viewport/Content/";
            // A report whose detail came without the scout info.
            var extra = new MailExtraInfo { extraInfo = new MailTypeExtraInfo() };
            var mail = new TGS.MailDataEx(new TGS.MailData { Base = new TGS.MailData.MailBase(), Body = "", Extdata = Convert.ToBase64String(extra.MsgToBytes()) });
            try
            {
                // As UILedgerDetail shows a union soldier report.
                new UILedgerUnionSoldier(detail.transform.Find(content + "UILedgerUnionSoldier").gameObject).Show(mail);
                new UILedgerTroopCheck(detail.transform.Find(content + "UILedgerTroopCheck").gameObject).Show(mail);

                Assert.True(detail.transform.Find(content + "UILedgerUnionSoldier/NullTips").gameObject.activeSelf);
                Assert.True(detail.transform.Find(content + "UILedgerTroopCheck/NullTips").gameObject.activeSelf);
            }
            finally
            {
                Object.Destroy(detail);
            }
        }

        [Fact]
        public void AllBuffRowsAskedAfterTheBattleRowsHoldTheArenaRows()
        {
            var fightInfo = new ReplayFightInfo();
            int battleRows = fightInfo.GetShowNumericInfos().Count;

            // As the buff section asks for every row, arena attack and defence included.
            Assert.Contains(fightInfo.GetShowNumericInfos(true), row => row.isOnlyShowArena);
            Assert.Equal(battleRows, fightInfo.GetShowNumericInfos().Count);
        }
    }
}
