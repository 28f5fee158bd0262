/*
 * A count picker that lets the user choose how many of an item to use, from 1 up to the smaller of
 * the held quantity and a configured per-use cap. OnLoad wires the slider and the plus and minus
 * buttons, so it has to run before Show. Show sets the cap and starts at it. The buttons step
 * Count by one and redraw through RefreshSlider, while slider drags map the position back to
 * Count. OnHide clears the item state so the next Show starts fresh.
 */
using alteria;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace UI {
	[UINodeDescribe(typeof(UIItemInfo), "Root/Animation/Count")]
    public class UIClassSliderCount : UIWidget {
        /// <summary>
        /// Starts at 1 and is put back to 1 on hide. Show then overwrites it with the cap, which
        /// can be 0 when nothing is held.
        /// </summary>
        public int Count { get; private set; } = 1;

        public UIClassSliderCount() {
        }

        public UIClassSliderCount(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad() {
            mGoBtnReduce = mGo.FindByFullPath("BtnReduce");
            mGoBtnAdd = mGo.FindByFullPath("BtnAdd");
            mSliderSlider = mGo.GetComponent<Slider>("Slider");
            mGARBEZOTextCount = mGo.GetComponent<GARBEZOText>("Count/text");
            mGARBEZOImageReduce = mGo.GetComponent<GARBEZOImage>("BtnReduce/Image");
            mGARBEZOImageAdd = mGo.GetComponent<GARBEZOImage>("BtnAdd/Image");
            mBtnBtnReduce = mGo.FindByFullPath("BtnReduce");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnReduce, OnBtnBtnReduceTrigger);
            mBtnBtnAdd = mGo.FindByFullPath("BtnAdd");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnAdd, OnBtnBtnAddTrigger);
        }

        protected override void OnLoad() {
            OnAutoLoad();

            // 滑块的事件监听
            mSliderSlider.onValueChanged.AddListener(OnSliderValueChanged);
        }

        private GameObject mGoBtnReduce;
        private GameObject mGoBtnAdd;
        private Slider mSliderSlider;
        private GARBEZOText mGARBEZOTextCount;
        private GARBEZOImage mGARBEZOImageReduce;
        private GARBEZOImage mGARBEZOImageAdd;
        private GameObject mBtnBtnReduce;
        private GameObject mBtnBtnAdd;
        private UIItemInfoData mUIData;
        private int mItemCfgId;
        private int mMaxNum;

        public void Show(UIItemInfoData data) {
            mUIData = data;
            mItemCfgId = GameCommon.ItemUtils.GetItemCfgID(mUIData.ItemID);
            var itemData = Logic.G.Player.GetMeta<StorageMeta>().GetItemDataByID(mUIData.ItemID);
            // A missing storage entry counts as 0 held. Example: holding 30 with a cap of 10 gives
            // mMaxNum 10, so the picker opens at 10.
            mMaxNum = Mathf.Min(itemData?.itemNum ?? 0, GameCommon.Cfg.CConstCfg.Instance.ItemUseCountMaxLimit);
            Count = mMaxNum;
            // Writing the slider value here can raise onValueChanged, which recomputes Count from
            // the position. The mapping is exact, so Count stays the same: with mMaxNum 5 and
            // Count 3, the value is 0.5, and 0.5*4 rounds to 2, plus 1 gives 3.
            RefreshSlider();
        }

        protected override void OnHide() {
            mUIData = null;
            Count = 1;
            mMaxNum = 0;
            mItemCfgId = 0;
        }

        private void OnSliderValueChanged(float value) {
            // Example: with mMaxNum 9, a value of 0.25 gives RoundToInt(2)+1 = 3.
            Count = Mathf.RoundToInt(value * (mMaxNum - 1)) + 1; // 映射到 [1, mMaxNum] 区间
            mGARBEZOTextCount.text = Count.ToString();

            UIHelper.SetGray(mGARBEZOImageReduce, Count == 1);
            UIHelper.SetGray(mGARBEZOImageAdd, Count == mMaxNum);
        }

        private void OnBtnBtnReduceTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data) {
            // Both the guard and the gray state on the minus image keep Count from dropping below
            // 1.
            if (Count <= 1) {
                return;
            }
            Count--;
            RefreshSlider();
        }

        private void OnBtnBtnAddTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data) {
            if (Count >= mMaxNum) {
                return;
            }
            Count++;
            RefreshSlider();
        }

        private void RefreshSlider() {
            if (mMaxNum <= 1) {
                mSliderSlider.value = 1;
            }
            else {
                mSliderSlider.value = (float)(Count - 1) / (mMaxNum - 1);
            }
            mGARBEZOTextCount.text = Count.ToString();
            UIHelper.SetGray(mGARBEZOImageReduce, Count == 1);
            UIHelper.SetGray(mGARBEZOImageAdd, Count == mMaxNum);
            mSliderSlider.interactable = mMaxNum > 1;
        }

    } // UIClassSliderCount
} // UI
