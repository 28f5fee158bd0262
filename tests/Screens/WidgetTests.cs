/*
 * Exercises shared screen widgets by building small GameObject hierarchies in code, acting on one
 * component and asserting on the state that results. Each test destroys its root objects in a
 * finally block so nothing it creates stays alive for later tests. Two tests call Engine.Step
 * first, so a component's first-frame work has already run before the behaviour under test. The
 * scaler tests take their expected scale from the RectTransform sizes they set, as parent size
 * divided by panel size.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// Widgets that screens share: a label that follows a unit, a reward list refreshed while
    /// hidden, a text with an image tag sized in percent, a fitter that rebuilds its parent's
    /// layout, a scaler moved to another parent, and a tab bar shown again.
    /// </summary>
    public class WidgetTests
    {
        [Fact]
        public void ALabelUnderAPlainTransformFollowsItsUnitWithoutACanvas()
        {
            // Root has no RectTransform and no Canvas, so the label sits under a plain Transform;
            // the test passes only if following copes with that parent.
            var root = new GameObject("HUD");
            var label = new GameObject("Label", typeof(RectTransform));
            label.transform.SetParent(root.transform);
            // The label is a child of root, so destroying root in the finally block also removes
            // the label and its follow component.
            var follow = label.AddComponent<FollowUnitPosition>();
            try
            {
                // Setting the unit runs the follow at once.
                Assert.Null(Record.Exception(() => follow.FollowTrans = new GameObject("Unit").transform));
            }
            finally
            {
                Object.Destroy(root);
            }
        }

        [Fact]
        public void ARewardListRefreshedWhileHiddenHoldsItsRewards()
        {
            var list = new GameObject("RewardList");
            var scroll = list.AddComponent<LoopHorizontalScrollRect>();
            // The list is deactivated before the refresh, which is the case under test: the scroll
            // rect must take its count while inactive.
            list.SetActive(false);
            try
            {
                // One reward entry goes in, so a totalCount of 1 afterwards shows the list took
                // its row count from the data passed here.
                ItemUnitHelper.RefreshLoopReward(list, new List<EndowItemData> { new EndowItemData { itemType = 1, itemID = 1001, num = 5 } });

                Assert.Equal(1, scroll.totalCount);
            }
            finally
            {
                Object.Destroy(list);
            }
        }

        [Fact]
        public void AnImageTagSizedInPercentBuildsTheTextMesh()
        {
            // EmojiText sits on a bare GameObject with no Canvas, and Rebuild is called directly
            // below instead of waiting for a canvas update.
            var text = new GameObject("Text", typeof(RectTransform)).AddComponent<EmojiText>();
            try
            {
                text.font = new Font("Arial");
                // The quad tag gives its size as a percentage, 150%, rather than a plain number;
                // the test checks only that building the mesh from it throws nothing.
                text.text = "Gift <quad size=150% width=1 height=1/>";

                Assert.Null(Record.Exception(() => text.Rebuild(CanvasUpdate.PreRender)));
            }
            finally
            {
                Object.Destroy(text.gameObject);
            }
        }

        // A row that sets each child's width, as a layout that sizes its cells does.
        sealed class WidthRow : LayoutGroup
        {
            /// <summary>
            /// Counts SetLayoutHorizontal calls so the test can tell how many times the row laid
            /// out its children.
            /// </summary>
            public int Passes;

            public override void SetLayoutHorizontal()
            {
                Passes++;
                foreach (var child in rectChildren)
                {
                    // Sets every child to 120 wide and keeps its height, so any other width given
                    // to a cell is undone by the next horizontal pass.
                    child.sizeDelta = new Vector2(120f, child.sizeDelta.y);
                }
            }

            /// <summary>
            /// Left empty because the test concerns widths only.
            /// </summary>
            public override void SetLayoutVertical()
            {
            }
        }

        [Fact]
        public void AFitterResizedByItsParentsRebuildRebuildsTheParentOnceAFrame()
        {
            var row = new GameObject("Row", typeof(RectTransform));
            var layout = row.AddComponent<WidthRow>();
            var cell = new GameObject("Cell", typeof(RectTransform));
            cell.transform.SetParent(row.transform);
            ((RectTransform)cell.transform).sizeDelta = new Vector2(120f, 40f);
#pragma warning disable CS0618
            cell.AddComponent<GARBEZOContentSizeFitter>();
#pragma warning restore CS0618
            try
            {
                // Step one frame so the first layout passes run, then reset the counter so only
                // passes caused by the resize below are counted.
                Engine.Step();
                layout.Passes = 0;

                // The row's rebuild sets the cell back to 120 wide, which calls the fitter again.
                ((RectTransform)cell.transform).sizeDelta = new Vector2(80f, 40f);

                // One pass with no further step: the width change to 80 rebuilt the row at once,
                // and the row's reset to 120, which reaches the fitter again, did not start a
                // second pass.
                Assert.Equal(1, layout.Passes);
            }
            finally
            {
                Object.Destroy(row);
            }
        }

        [Fact]
        public void AScalerMovedToAnotherParentFollowsThatParentsSize()
        {
            var first = new GameObject("First", typeof(RectTransform));
            var second = new GameObject("Second", typeof(RectTransform));
            var panel = new GameObject("Panel", typeof(RectTransform));
            ((RectTransform)panel.transform).sizeDelta = new Vector2(200f, 200f);
            // The scaler is attached while the panel is under first; the move below is what the
            // test checks.
            panel.transform.SetParent(first.transform);
            panel.AddComponent<RectTransformScaler>();
            try
            {
                panel.transform.SetParent(second.transform); // 100 by 100: half scale
                ((RectTransform)second.transform).sizeDelta = new Vector2(400f, 400f);

                // Second is resized to 400 after the move, and 400 / 200 = 2, so a scale of 2
                // shows the scaler now follows second rather than first.
                Assert.Equal(2f, panel.transform.localScale.x, 3);
            }
            finally
            {
                // Destroying second also removes panel, which was moved under it.
                Object.Destroy(first);
                Object.Destroy(second);
            }
        }

        [Fact]
        public void AnExpandingScalerKeepsTheWholeRectWithinItsParent()
        {
            var parent = new GameObject("Parent", typeof(RectTransform));
            var panel = new GameObject("Panel", typeof(RectTransform));
            ((RectTransform)panel.transform).sizeDelta = new Vector2(200f, 100f);
            panel.transform.SetParent(parent.transform);
            // With the parent at 400 by 400 the width ratio is 400 / 200 = 2 and the height ratio
            // 400 / 100 = 4; the expected scale is 2, the smaller, so the panel becomes 400 by 200
            // and stays inside.
            panel.AddComponent<RectTransformScaler>().matchMode = RectTransformScaler.MatchMode.Expand;
            try
            {
                ((RectTransform)parent.transform).sizeDelta = new Vector2(400f, 400f); // 400 by 200 fits

                Assert.Equal(2f, panel.transform.localScale.x, 3);
            }
            finally
            {
                Object.Destroy(parent);
            }
        }

        [Fact]
        public void ATabBarShownAgainReopensItsTab()
        {
            var bar = new GameObject("Tabs");
            // Both tabs are children before the controller is added, so they are there when it
            // first runs.
            new GameObject("Tab0").transform.SetParent(bar.transform);
            new GameObject("Tab1").transform.SetParent(bar.transform);
            var tabs = bar.AddComponent<TabGroupController>();
            var opened = new List<int>();
            // Every tab opening is recorded by its index through this callback.
            tabs.AddAnyButtonClickEvent(opened.Add);
            try
            {
                Engine.Step(); // the first frame opens the first tab
                tabs.SwitchTab(1);
                bar.SetActive(false); // the screen hides, and is shown again
                bar.SetActive(true);
                // Clearing drops the openings from the first frame and the switch, so the
                // assertion sees only what follows being shown again.
                opened.Clear();

                Engine.Step();

                // The bar reopens tab 1, the last one chosen, exactly once, and does not fall back
                // to tab 0.
                Assert.Equal(new[] { 1 }, opened);
            }
            finally
            {
                Object.Destroy(bar);
            }
        }
    }
}
