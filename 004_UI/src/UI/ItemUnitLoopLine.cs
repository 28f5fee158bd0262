/*
 * Shows a list of id/value entries in a LoopScrollRect found under this GameObject, drawing each
 * cell through the ItemUnitView inside it. Each Refresh overload rebuilds the shared valIDs list
 * with TypIdValHelper.Create and stores the optional display overrides. It then runs Init, which
 * does its work only once, and resets the cell count. ProvideData is the per-cell callback given
 * to LoopScrollFactory. It reads valIDs and the overrides when a cell is drawn, so a later Refresh
 * changes what reused cells show. Get returns the existing component or adds one.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ItemUnitLoopLine : MonoBehaviour
    {
        /// <summary>
        /// Becomes true only after a LoopScrollRect is found; until then every Refresh retries the
        /// search.
        /// </summary>
        private bool mBInit = false;
        public LoopScrollRect looplistView;
        /// <summary>
        /// A null override leaves the cell view's own setting alone; ProvideData copies only
        /// non-null values.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("showTips")]
        public bool? mShowTips;
        public AmountShowType? amountShowType;
        public bool? showAmount;
        /// <summary>
        /// Passed by ref to TypIdValHelper.Create on every Refresh, which may fill or replace it;
        /// ProvideData reads it by index.
        /// </summary>
        List<IIDVal> valIDs;
        public void Refresh<T>(IReadOnlyList<T> typValIDs, bool? showTip = null, AmountShowType? showType = null, bool? showNum = null) where T : IIDVal
        {
            TypIdValHelper.Create(typValIDs, ref valIDs);
            // All three overrides are overwritten on each call, so omitting an argument clears an
            // earlier override to null rather than keeping it.
            mShowTips = showTip;
            amountShowType = showType;
            showAmount = showNum;
            // Init must run before Refresh, because Refresh returns early while looplistView is
            // still null.
            Init();
            Refresh();
        }
        public void Refresh(IReadOnlyDictionary<long, long> typValIDs, bool? showTip = null, AmountShowType? showType = null, bool? showNum = null)
        {
            TypIdValHelper.Create(typValIDs, ref valIDs);
            mShowTips = showTip;
            amountShowType = showType;
            showAmount = showNum;
            Init();
            Refresh();
        }
        public void Refresh(IReadOnlyDictionary<int, int> typValIDs, bool? showTip = null, AmountShowType? showType = null, bool? showNum = null)
        {
            TypIdValHelper.Create(typValIDs, ref valIDs);
            mShowTips = showTip;
            amountShowType = showType;
            showAmount = showNum;
            Init();
            Refresh();
        }
        private void Init()
        {
            if (mBInit)
            {
                return;
            }
            // The true argument also finds a scroll rect on an inactive child.
            looplistView = gameObject.GetComponentInChildren<LoopScrollRect>(true);
            if (looplistView == null)
            {
                return;
            }
            // Set before the template check, so if no ItemUnitView exists under the scroll rect,
            // no data callback is ever registered and the search is not retried.
            mBInit = true;
            var itemUnitView = looplistView.GetComponentInChildren<ItemUnitView>(true);
            if (itemUnitView != null)
            {
                // The first ItemUnitView under the scroll rect is handed to the factory together
                // with ProvideData, which fills each cell.
                LoopScrollFactory.Create(looplistView, itemUnitView.gameObject, ProvideData);
            }
        }

        private void Refresh()
        {
            if (looplistView == null)
            {
                return;
            }
            // A null list gives zero cells instead of failing.
            var count = valIDs?.Count ?? 0;
            looplistView.totalCount = count;
            looplistView.RefreshCells(true);
        }

        /// <summary>
        /// Guards skip negative or out-of-range indexes and null entries, leaving that cell's
        /// previous content in place.
        /// </summary>
        private void ProvideData(Transform trans, int index)
        {
            if (index < 0)
            {
                return;
            }
            if (valIDs == null || index >= valIDs.Count || valIDs[index] == null)
            {
                return;
            }

            IIDVal idValView = valIDs[index];
            var itemUnitView = trans.GetComponentInChildren<ItemUnitView>();

            // Overrides are applied before ItemUnitView.Refresh, so the view formats the entry
            // with them.
            if (mShowTips != null)
            {
                itemUnitView.showTips = mShowTips.Value;
            }
            if (amountShowType != null)
            {
                itemUnitView.amountShowType = amountShowType.Value;
            }
            if (showAmount != null)
            {
                itemUnitView.showAmount = showAmount.Value;
            }
            itemUnitView.Refresh(idValView);
        }

        /// <summary>
        /// Reuses the component already on obj, so repeated calls never add a second copy.
        /// </summary>
        public static ItemUnitLoopLine Get(GameObject obj)
        {
            var ret = obj.GetComponent<ItemUnitLoopLine>();
            if (ret == null)
            {
                ret = obj.AddComponent<ItemUnitLoopLine>();
            }
            return ret;
        }
    }
}
