/*
 * Checks how NumericHandler combines sources into a value, and checks the packing done by
 * NumericUtils. Each source is stored under the key "sourceType_id", where the source type is
 * written as its number; Item 2 gives "4_2". Flat values add to the initial value, and percentages
 * apply to that sum. Final percentages then multiply, the table bounds clamp the result, and set
 * sources override the whole formula. Every change of a final value is reported through
 * OnNumericChanged. CollectErrors captures the error log of refused input.
 */
using System.Collections.Generic;
using DataModel;
using GameCommon.Cfg;
using GameCommon.Numeric;
using UnityEngine;
using Xunit;

namespace Tests.Config
{
    /// <summary>
    /// The numeric attributes: a NumericHandler over a player's NumericData, its initial values,
    /// bounds and valid types from the shipped Property table (1000: init 100; 1001: init 5, 1..10),
    /// and the numeric ids that NumericUtils packs.
    /// </summary>
    public class NumericTests
    {
        /// <summary>
        /// Only LogType.Error is collected; exceptions logged during the action are not.
        /// </summary>
        private static List<string> CollectErrors(System.Action action)
        {
            var errors = new List<string>();
            Application.LogCallback onLog = (condition, stackTrace, type) =>
            {
                if (type == LogType.Error) errors.Add(condition);
            };
            Application.logMessageReceived += onLog;
            try
            {
                action();
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
            return errors;
        }

        private static NumericHandler NewHandler()
        {
            CProperty.Reload();
            // Each test gets a new handler over empty NumericData, with the Property table
            // reloaded so the initial values and bounds come from the file.
            return new NumericHandler(null, new NumericData());
        }

        [Fact]
        public void Sources_AddPercentagesOnTheSum_MultiplyFinalPercentages_AndAreRemovedByKey()
        {
            var handler = NewHandler();
            var changes = new List<(long type, long value)>();
            // Only final-value events are recorded, so the list holds one entry per change of the
            // computed value.
            handler.OnNumericChanged += (type, oldValue, newValue, isFinal) =>
            {
                if (isFinal) changes.Add((type, newValue));
            };

            Assert.Equal(100, handler.GetAsLong(1000));

            // On success AddAbsSourceChange returns the numeric type it changed, here 1000; the
            // value becomes 100 + 20 = 120.
            Assert.Equal(1000, handler.AddAbsSourceChange(NumericChangeSourceType.Building, 1, 1000, 20));
            Assert.Equal(120, handler.GetAsLong(1000));
            // 5000 means 50% in ten-thousandths, applied to the sum of initial and flat values:
            // 120 x 1.5 = 180.
            handler.AddPctSourceChange(NumericChangeSourceType.Item, 2, 1000, 5000);
            Assert.Equal(180, handler.GetAsLong(1000));
            // Two final percentages multiply: 180 x 1.1 x 1.2 = 237.6.
            handler.AddFinalPctSourceChange(NumericChangeSourceType.Furniture, 3, 1000, 1000);
            handler.AddFinalPctSourceChange(NumericChangeSourceType.GM, 4, 1000, 2000);
            // 237.6 is rounded to the nearest whole number, 238, and not truncated.
            Assert.Equal(238, handler.GetAsLong(1000));

            // Item is source type 4, so Item source 2 is keyed "4_2". Building source 1 is "2_1",
            // which is the key removed below.
            Assert.Equal(new[] { "4_2" }, handler.GetSourceKeysBySourceType(NumericChangeSourceType.Item));
            Assert.True(handler.IsContainNumericType("2_1", 1000));
            // RemoveSourceChange returns the set of numeric types that the removed source had
            // touched.
            Assert.Equal(new HashSet<long> { 1000 }, handler.RemoveSourceChange("2_1"));
            // Without the flat 20 the value is 100 x 1.5 x 1.1 x 1.2 = 198.
            Assert.Equal(198, handler.GetAsLong(1000));
            Assert.False(handler.IsContainNumericType("2_1", 1000));

            // The sequence is 120, 180, then 180 x 1.1 = 198, then 238, then 198 after the
            // removal: one event for each change.
            Assert.Equal(new long[] { 120, 180, 198, 238, 198 }, changes.ConvertAll(c => c.value));
            Assert.All(changes, c => Assert.Equal(1000, c.type));
        }

        [Fact]
        public void Values_StayWithinTheTableBounds_SetOverridesByPriority_AndUnknownTypesAreRefused()
        {
            var handler = NewHandler();

            handler.AddAbsSourceChange(NumericChangeSourceType.Building, 1, 1001, 100);
            // Type 1001 is bounded to 1..10: 5 + 100 is clamped to 10, and 5 + 100 - 200 = -95 is
            // clamped to 1.
            Assert.Equal(10, handler.GetAsLong(1001));
            handler.AddAbsSourceChange(NumericChangeSourceType.Item, 1, 1001, -200);
            Assert.Equal(1, handler.GetAsLong(1001));

            // The higher priority wins whatever the order; removing it brings the other back,
            // removing both brings the formula back.
            handler.AddSetSourceChange(NumericChangeSourceType.Item, 7, 1000, 900, priority: 5);
            // Added second but with the lower priority, this set does not replace 900.
            handler.AddSetSourceChange(NumericChangeSourceType.GM, 7, 1000, 700, priority: 1);
            Assert.Equal(900, handler.GetAsLong(1000));
            // "4_7" is Item source 7, the priority-5 set; GM is source type 1, so its set is
            // "1_7".
            handler.RemoveSourceChange("4_7");
            Assert.Equal(700, handler.GetAsLong(1000));
            handler.RemoveSourceChange("1_7");
            Assert.Equal(100, handler.GetAsLong(1000));

            var errors = CollectErrors(() =>
                Assert.Equal(-1, handler.AddAbsSourceChange(NumericChangeSourceType.Building, 2, 1002, 5)));
            Assert.Contains(errors, e => e.Contains("numericType: 1002 is not existed"));
            // The refused source is not kept under its key either.
            Assert.DoesNotContain("2_2", handler.GetSourceKeysBySourceType(NumericChangeSourceType.Building));
        }

        [Fact]
        public void NumericIds_PackTheirFieldsPositiveForSmallSubTypes_NegativeForLarge_AndRefuseTooLarge()
        {
            long small = NumericUtils.NewNumericTypeID(1, 2, 3, 4);
            Assert.Equal(100020000043, small);
            long large = NumericUtils.NewNumericTypeID(1, 2, 12, 3);
            Assert.Equal(-100020030012, large);
            foreach (var (id, subType) in new[] { (small, 3L), (large, 12L) })
            {
                Assert.Equal(1, NumericUtils.EffectType(id));
                Assert.Equal(2, NumericUtils.SpecialType(id));
                Assert.Equal(subType, NumericUtils.SubType(id));
            }
            Assert.Equal(4, NumericUtils.SpecialID(small));
            Assert.Equal(3, NumericUtils.SpecialID(large));

            long refused = -1;
            // refused starts at -1, so reading 0 shows that the call returned 0 for the subType
            // that is out of range.
            var errors = CollectErrors(() => refused = NumericUtils.NewNumericTypeID(1, 2, 9999, 3));
            Assert.Equal(0, refused);
            Assert.Contains(errors, e => e.Contains("subType: 9999 is out of range"));
        }
    }
}
