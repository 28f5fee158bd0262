/*
 * Feeds task progress notifications into a TaskDataHandler over an EventData and reads the totals
 * back per key. After CTaskType.Reload, GetTaskEventKeyType returns a key object whose class
 * follows the row's parameter count, and progress is stored per parameter slot of that key. An
 * isSet of false adds the score and true overwrites it, and listeners registered on a key hear
 * each notification. Progress that lacks a parameter its type needs, or whose type is not in the
 * table, is dropped.
 */
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Task;
using Xunit;

namespace Tests.Config
{
    /// <summary>
    /// Task progress as the server's UpdateTaskProgressNtf hands it to TaskDataHandler, keyed by the
    /// parameter count of the shipped TaskType rows (1: no parameter, 2: one, 3: two).
    /// </summary>
    public class TaskDataTests
    {
        /// <summary>
        /// The parameters default to 0, which counts as missing for types that need them.
        /// </summary>
        private static UpdateTaskProgressNtf Ntf(int taskType, long score, bool isSet, int p1 = 0, int p2 = 0) =>
            new UpdateTaskProgressNtf { taskType = taskType, score = score, isSet = isSet, parameter1 = p1, parameter2 = p2 };

        [Fact]
        public void Progress_AddsOrOverwrites_PerParameterSlot_AndTellsListenersTheChange()
        {
            CTaskType.Reload();
            var handler = new TaskDataHandler(new EventData());
            // The casts hold only while the rows keep their parameter counts; a different count
            // makes them throw InvalidCastException.
            var noParam = (NoParameterKey)CommonTaskType.GetTaskEventKeyType(1);
            var oneParam = (OneParameterKey<int>)CommonTaskType.GetTaskEventKeyType(2);
            var twoParams = (TwoParameterKey<int, int>)CommonTaskType.GetTaskEventKeyType(3);
            var heard = new List<(long value, bool isSet)>();
            // The listener gets each notification's own score and isSet, not the running total: it
            // hears 5 and 3, not 5 and 8.
            handler.RegisterTriggerDataChangeEvent(noParam, (value, isSet) => heard.Add((value, isSet)), this);

            handler.ChangeTriggerData(Ntf(1, 5, false));
            handler.ChangeTriggerData(Ntf(1, 3, false));
            Assert.Equal(8, handler.GetTriggerData(noParam));
            // isSet true replaces the 8 with 2.
            handler.ChangeTriggerData(Ntf(1, 2, true));
            Assert.Equal(2, handler.GetTriggerData(noParam));
            Assert.Equal(new[] { (5L, false), (3L, false), (2L, true) }, heard);

            handler.ChangeTriggerData(Ntf(2, 4, false, 7));
            // The same notification twice accumulates in slot 7 (4 + 4 = 8), and slot 8 stays 0.
            handler.ChangeTriggerData(Ntf(2, 4, false, 7));
            Assert.Equal(8, handler.GetTriggerData(oneParam, 7));
            Assert.Equal(0, handler.GetTriggerData(oneParam, 8));

            handler.ChangeTriggerData(Ntf(3, 10, true, 7, 9));
            Assert.Equal(10, handler.GetTriggerData(twoParams, 7, 9));
            // Parameter order matters: (9, 7) is a separate slot from (7, 9), and it is empty.
            Assert.Equal(0, handler.GetTriggerData(twoParams, 9, 7));
        }

        [Fact]
        public void Progress_WithoutItsParameterOrOfAnUnknownType_IsDropped()
        {
            CTaskType.Reload();
            var data = new EventData();
            var handler = new TaskDataHandler(data);

            // A 0 first parameter for a one-parameter type, a 0 second parameter for a
            // two-parameter type, and the unknown type 99 are each dropped.
            handler.ChangeTriggerData(Ntf(2, 4, false, 0));
            handler.ChangeTriggerData(Ntf(3, 4, true, 7, 0));
            handler.ChangeTriggerData(Ntf(99, 4, false));

            // None of the three stores of the EventData passed to the handler gets an entry.
            Assert.Empty(data.oneKeyDatas);
            Assert.Empty(data.twoKeysDatas);
            Assert.Empty(data.threeKeysDatas);
        }
    }
}
