/*
 * Checks three separate parts. The personal map-mark list is trimmed to its newest entries by
 * change time. A build area converts positions to cells whose depth differs from their width. An
 * audio channel frees a looping sound that is stopped by its path, so a later Play is not refused.
 */
using System.Linq;
using alteria;
using DataModel;
using EasyBuildSystem.Features;
using GARBEZO;
using UnityEngine;
using Xunit;

namespace Tests.World
{
    // The map-mark trim, the home grid's rows and the sound pool.
    public class MapMarkGridAndSoundTests
    {
        private static MapMarkData Mark(long id, long ts) => new MapMarkData { id = id, changeTs = ts };

        [Fact]
        public void MarksSentAgainForAKnownIdAreTrimmedOnce_AndNeverThroughTheirOldEntry()
        {
            var data = new PersonalMapMarkData();
            for (var id = 1; id <= 3; id++)
                data.AddMarkData(Mark(id, id));
            data.RemoveOldMarkData(2);                       // mark 1 goes

            data.AddMarkData(Mark(2, 10));                   // mark 2 added again by the server
            data.AddMarkData(Mark(4, 11));
            // Mark 2 now has time 10 and mark 4 has time 11, so mark 3, with time 3, is the
            // oldest. Mark 2's earlier time of 2 must not make it go.
            data.RemoveOldMarkData(2);                       // only the oldest, mark 3, goes
            Assert.Equal(new long[] { 2, 4 }, data.markDatas.Keys.OrderBy(k => k));

            data.UpdateMarkData(Mark(2, 20));                // renamed: a new copy of mark 2
            data.AddMarkData(Mark(5, 21));
            // The times are now 20, 11 and 21, so the trim drops mark 4.
            data.RemoveOldMarkData(2);                       // mark 4 is now the oldest
            Assert.Equal(new long[] { 2, 5 }, data.markDatas.Keys.OrderBy(k => k));
        }

        [Fact]
        public void GridRowsOfNonSquareCellsUseTheCellDepth()
        {
            var area = new GameObject("Area").AddComponent<BuildAreaBase>();
            area.size = new Vector2Int(4, 4);
            area.perSize = new Vector2(1, 2);

            // With cells 1 wide and 2 deep, x 1.2 gives column 1 and z 4.4 / 2 = 2.2 gives row 2.
            // FormatPosition turns row 2 back into z 4.
            Assert.Equal(new Vector3(1, 0, 2), area.GetGridPos(new Vector3(1.2f, 0, 4.4f)));
            Assert.Equal(new Vector3(1, 0, 4), area.FormatPosition(new Vector3(1.2f, 0, 4.4f)));
        }

        [Fact]
        public void SoundStoppedByItsPathGivesItsSourceBackToTheChannel()
        {
            var channel = new AudioChannel(AudioChannelType.UI, 1, new GameObject("Audio").transform);
            var looping = channel.Play("Audio/loop", -1, 1, 1);
            Assert.NotEqual(-1, looping);

            Assert.True(channel.Stop("Audio/loop"));
            Assert.Equal(0, channel.PlayingAudiosCount);
            Assert.NotEqual(-1, channel.Play("Audio/next", 0, 1, 1));
        }
    }
}
