/*
 * Loads config tables through their generated classes and CfgHelper from the data files shipped
 * with the game. Tests reload a table before reading it, so each one sees the file's rows and not
 * an instance left behind by another test. CollectErrors records the error and exception log
 * messages raised while an action runs, which lets the failure path be checked by its message.
 */
using System.Collections;
using System.Collections.Generic;
using GameCommon.Cfg;
using UnityEngine;
using Xunit;

namespace Tests.Config
{
    /// <summary>
    /// The tables load as the program loads them: X.Instance through CfgHelper from the data
    /// shipped under Assets/Res/Config/ProtoGen.
    /// </summary>
    public class ConfigTableTests
    {
        /// <summary>
        /// Subscribes to the process-wide log event only for the duration of the action.
        /// </summary>
        private static List<string> CollectErrors(System.Action action)
        {
            var errors = new List<string>();
            Application.LogCallback onLog = (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    errors.Add(condition);
            };
            Application.logMessageReceived += onLog;
            try
            {
                action();
            }
            finally
            {
                // Unsubscribing in finally keeps a throwing action from leaving the handler
                // attached, where it would pick up the log lines of later tests.
                Application.logMessageReceived -= onLog;
            }
            return errors;
        }

        [Fact]
        public void Instance_ReadsTheShippedTable_AndGivesItsRowsById()
        {
            CTimePoint.Reload();

            Assert.Equal(2, CTimePoint.Count);
            Assert.Equal("0 0 0 * * 1", CTimePoint.I(1).CronExpression);
            Assert.Equal("0 0 0 * * 3", CTimePoint.I(2).CronExpression);
            Assert.Null(CTimePoint.I(3));
            Assert.Equal(new[] { 1, 2 }, CTimePoint.Instance.ClockIDs);

            // A table keyed by long ids.
            Assert.Equal(10L, CProperty.I(1001).LMaxVal);
            Assert.False(CProperty.ContainsKey(1002));
        }

        [Fact]
        public void MissingTableFile_IsReportedAndLeavesNoTable()
        {
            // Every table ships its file, so the error path is taken through a path that has none.
            const string missingPath = "Assets/Res/Config/ProtoGen/NoSuchTable.bytes";
            CGrade instance = null;
            // The result is assigned inside the lambda so it can still be checked after
            // CollectErrors returns. CreateCfgType logs the failure and returns null instead of
            // throwing.
            var errors = CollectErrors(() => instance = CfgHelper.CreateCfgType<CGrade>(missingPath));

            Assert.Null(instance);
            Assert.Contains(errors, e => e.Contains("Load Table Data: " + missingPath + " failed"));
        }

        [Fact]
        public void StartPreload_LoadsEveryPreloadedTable()
        {
            var errors = CollectErrors(() =>
            {
                // The preload is an iterator: draining it with MoveNext runs every step at once,
                // with no coroutine runner or frames.
                IEnumerator preload = CfgHelper.YieldStartPreloadData();
                while (preload.MoveNext())
                {
                }
            });

            Assert.Empty(errors);
            // Four tables are checked as samples of the preloaded set.
            Assert.NotNull(CConstCfg.Instance);
            Assert.NotNull(CHeroSkill.Instance);
            Assert.NotNull(CBuffTemplate.Instance);
            Assert.NotNull(CIdleLevel.Instance);
        }
    }
}
