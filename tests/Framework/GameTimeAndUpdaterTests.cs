/*
 * Checks three framework pieces on their own: GameTime reading a date with an hour offset as its
 * UTC moment, Updater giving an item one update per pass when it removes and re-adds itself
 * mid-pass, and LinkedHashList refusing a repeat while keeping its items and their order.
 */
using System;
using GameCommon;
using GARBEZO;
using Xunit;

namespace Tests.Framework
{
    public class GameTimeAndUpdaterTests
    {
        [Fact]
        public void ADateWithAnHourOffsetIsReadAsTheUtcMomentItNames()
        {
            // 17:26:54 at +08 is 09:26:54 UTC, so the expected value is built at offset zero,
            // eight hours earlier.
            Assert.Equal(new DateTimeOffset(2025, 7, 7, 9, 26, 54, TimeSpan.Zero).ToUnixTimeMilliseconds(),
                GameTime.GetDateTimeOffsetTimestamp("2025-07-07 17:26:54+08"));
        }

        sealed class Ticker : IUpdate
        {
            public Updater Owner;
            public int Calls;

            public void Update(float deltaTime)
            {
                // The first pass removes and adds it again, as a screen hidden and shown in one frame.
                if (++Calls == 1)
                {
                    Owner.Remove(this);
                    Owner.Add(this);
                }
            }
        }

        [Fact]
        public void AnItemRemovedAndAddedAgainDuringAPassIsUpdatedOnceAFrame()
        {
            var updater = new Updater();
            var ticker = new Ticker { Owner = updater };
            updater.Add(ticker);

            updater.Update(0.1f);
            updater.Update(0.1f);

            Assert.Equal(2, ticker.Calls);
        }

        [Fact]
        public void ALinkedHashListRefusesADuplicateKeyAndKeepsItsItems()
        {
            var list = new LinkedHashList<string, int>();
            list.AddFirst("a", 1);
            list.AddLast("b", 2);

            // Only the second argument repeats here (1, then 2); the first arguments "c" and "d"
            // are new, so the refusal comes from the repeated second argument.
            Assert.Throws<ArgumentException>(() => list.AddFirst("c", 1));
            Assert.Throws<ArgumentException>(() => list.AddLast("d", 2));

            Assert.Equal(2, list.Count);
            Assert.Equal("a", list.PopFirst());
            Assert.Equal("b", list.PopFirst());
        }
    }
}
