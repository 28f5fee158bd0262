/*
 * Checks four GameCommon rules against small fakes and shipped tables: a task updater seeded with
 * saved progress, the escort-troop end check, a memory group config read from protobuf bytes, and
 * the battle length of a unit without config. In the task test, TaskCfg supplies the target and
 * SavedTasks both supplies and receives progress, so the asserts read back whatever the updater
 * wrote into SavedTasks.
 */
using System.Collections.Generic;
using System.IO;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Task;
using GameCommon.Unit;
using GARBEZO.Google.Protobuf;
using Xunit;

namespace Tests.Config
{
    /// <summary>
    /// GameCommon's rules: saved task progress, escort troops in the indexes, memory groups' lists,
    /// a battle's length.
    /// </summary>
    public class GameCommonTests
    {
        /// <summary>
        /// A fixed config row whose Count of 10 is the target that saved progress is compared with.
        /// </summary>
        private sealed class TaskCfg : ITaskCfg
        {
            public int ID => 1;
            public int TaskType => 1;
            public int PreTrace => 0;
            public int Count => 10;
            public int Parameter1 => 0;
            public int Parameter2 => 0;
        }

        private sealed class SavedTasks : ITaskDataProvider
        {
            /// <summary>
            /// Starts at 10, equal to TaskCfg.Count; SetTaskProgress overwrites both fields with
            /// the updater's result.
            /// </summary>
            public long Progress = 10;
            public bool Completed;

            public void SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit, long uniqueId)
            {
                Progress = progress;
                Completed = isCompleted;
            }

            public long GetTaskProgress(int taskCfgID, long uniqueId) => Progress;
            public ITaskCfg GetTaskCfg(int taskCfgID) => new TaskCfg();
            public bool IsCompleted(int taskCfgID, long uniqueId) => Completed;
        }

        [Fact]
        public void SavedProgressEqualToTheTarget_IsMarkedComplete()
        {
            CTaskType.Reload();
            var saved = new SavedTasks();
            var updater = new CommonTaskUpdater(CommonTaskType.GetTaskEventKeyType(1), 1, 0);
            updater.Init(saved, null, 0);

            // With ComparedNew the saved 10 meets the target 10, so the task is expected to be
            // completed with its progress kept at 10.
            updater.SetTaskCfgIDs(new List<int> { 1 }, TaskProgressInitType.ComparedNew);

            Assert.True(saved.Completed);
            Assert.Equal(10, saved.Progress);
        }

        [Fact]
        public void EscortTroopNotYetEnded_StaysInEveryIndex()
        {
            // endTime is an hour (3,600,000 ms) past GameTime.Time, so the escort has not ended;
            // the troop must stay the same instance in both dictionaries.
            var troop = new ServerActivityTransportPlayerTroopInfo { troopId = 5, playerId = 9, endTime = GameTime.Time + 3600000L };
            var troopInfos = new Dictionary<long, ServerActivityTransportPlayerTroopInfo> { [5] = troop };
            var byPlayer = new Dictionary<long, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> { [9] = new() { [5] = troop } };
            var canPlunder = new Dictionary<int, Dictionary<long, ServerActivityTransportPlayerTroopInfo>>();

            Assert.Equal(ErrCode.ActivityTransportEscortShipNotEnd,
                ActivityHotfixUtils.TransportEscortEnd(5, troopInfos, ref canPlunder, ref byPlayer));
            Assert.Same(troop, troopInfos[5]);
            Assert.Same(troop, byPlayer[9][5]);
        }

        [Fact]
        public void MemoryGroup_ReadsItsListUnpackedAsWellAsPacked()
        {
            // ID 7, memories 5 and 6 as separate varints (tag 24), then 8 packed (tag 26), power 9.
            var data = new byte[] { 8, 7, 24, 5, 24, 6, 26, 1, 8, 32, 9 };

            var cfg = new CMemoryGroupCfg(new CodedInputStream(new MemoryStream(data), true));

            Assert.Equal(7, cfg.ID);
            Assert.Equal(new[] { 5, 6, 8 }, cfg.Memories);
            Assert.Equal(9, cfg.Power);
        }

        [Fact]
        public void BattleOfAUnitWithoutConfig_LastsTwoSecondsInMilliseconds()
        {
            // Unit 0 has no config row; the expected 2000 is two seconds in milliseconds.
            Assert.Equal(2000, UnitUtils.GetBattleDuration(0, 1));
        }
    }
}
