/*
 * An integer picker that keeps mCur within [Min, Max] and in sync across a 0–1 slider, an input
 * field and plus and minus buttons. Button, slider, submit and Cur changes go through
 * InternalSetCur, which clamps, applies OnValueCheck, applies OnValueSubmit except for
 * ValueChange, fires OnValueChange and redraws through UpdateUI. Typing writes mCur directly with
 * no clamping or callbacks; the text is committed on end-edit. Call SetMinMax or SetMinMaxWithCur
 * first, because Min and Max start at 0. In percent mode the field shows mCur as a percentage of
 * Max, and its text handlers ignore input.
 */
using System;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 通用数量组件：常用于选择「弹药数量」等类型的数量输入。
    /// 结构需包含 Slider、InputField、BtnReduce(-)、BtnAdd(+) 四个物体（自动创建器约定路径）。
    /// </summary>
    public class UICommonUseCount : UIWidget
    {
        private UnityEngine.UI.Slider mSlider;
        private InputField mInputField;

        private GameObject mBtnReduce;
        private GameObject mBtnAdd;

        /// <summary>
        /// 操作一次“加/减”的数量
        /// </summary>
        private int OperationCount { get; set; } = 1;

        /// <summary>
        /// Stays -1 until the first value is set, so Cur reports -1 before setup.
        /// </summary>
        private int mCur = -1;
        private bool mShowPercent;

        public Func<int, int> OnValueCheck; // 对外部可修改的数值进行额外处理（检查）
        public Action<int, int> OnValueChange; // 数值变化回调：value=上一次的值 current=当前值
        public Func<int, int> OnValueSubmit; // 对外部可修改的数值进行额外处理（确认 如果数值有变化会使用处理完成后的数值进行 OnChange 事件）

        public UICommonUseCount()
        {
        }

        public UICommonUseCount(GameObject go)
        {
            GameObject = go;
        }

        #region 生命周期

        private void OnAutoLoad()
        {
            mSlider = mGo.GetComponent<Slider>("Slider");
            mInputField = mGo.GetComponent<InputField>("InputField");
            mBtnReduce = mGo.FindByFullPath("BtnReduce");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnReduce, OnBtnReduceTrigger);
            mBtnAdd = mGo.FindByFullPath("BtnAdd");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnAdd, OnBtnAddTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mInputField.onValueChanged.AddListener(OnInputValueChanged);
            mInputField.onEndEdit.AddListener(OnInputFieldSubmit);

            mSlider.minValue = 0; // 强制滑块范围为 0-1
            mSlider.maxValue = 1;
            mSlider.wholeNumbers = false;

            mSlider.onValueChanged.AddListener(OnSliderValueChanged);
        }

        private int Min { get; set; }

        private int Max { get; set; }

        public int Cur
        {
            get => mCur;
            set => InternalSetCur(value, ValueChangeType.Modify);
        }

        /// <summary>
        /// 设置选择范围 
        /// <para>如果 max < min ，则 max = min </para>
        /// </summary>
        public void SetMinMax(int min, int max, int operationCount = 1, bool showPercent = false)
        {
            if (min > max)
            {
                max = min;
            }

            Min = min;
            Max = max;
            OperationCount = operationCount;
            mShowPercent = showPercent;
        }

        /// <summary>
        /// 设置数量选择范围 <paramref name="min"/> 和 <paramref name="max"/> ，并设置当前数量为 <paramref name="cur"/>
        /// <para>注意：<paramref name="cur"/> 会自动被强制约束在 [<paramref name="min"/>, <paramref name="max"/>] 区间内。</para>
        /// <para>注意：此方法不会回调 <see cref="OnValueChange"/> 和 <see cref="OnValueSubmit"/>.</para>
        /// </summary>
        public void SetMinMaxWithCur(int min, int max, int cur, int operationCount = 1, bool showPercent = false)
        {
            SetMinMax(min, max, operationCount, showPercent);
            // Passing ValueChange makes UpdateUI write the slider and field without notifying, so
            // their handlers don't run and no callbacks fire.
            mCur = Mathf.Clamp(cur, Min, Max);
            UpdateUI(ValueChangeType.ValueChange);
        }

        /// <summary>
        /// 设置当前值
        /// </summary>
        public void SetCur(int cur)
        {
            Cur = cur;
        }

        private void InternalSetCur(int value, ValueChangeType typ)
        {
            // 0. 额外限制逻辑 如果当前数值与内部标记数值相同 则不处理
            if (mCur == value && typ != ValueChangeType.Submit)
            {
                return;
            }

            // The requested value is kept before clamping and the hooks, to tell whether any of
            // them altered it.
            int orgValue = value;

            // 1. 强制限制最大最小值 并做外部检测
            value = Mathf.Clamp(value, Min, Max);

            // 2. 额外数值检测修改
            value = OnValueCheck?.Invoke(value) ?? value;

            // 4. 额外处理操作提交数值（操作逻辑封闭）
            if (typ != ValueChangeType.ValueChange)
            {
                value = OnValueSubmit?.Invoke(value) ?? value;
            }

            int lastValue = mCur;
            mCur = value;
            OnValueChange?.Invoke(lastValue, mCur);

            // The early return above also stops feedback loops: a notifying slider write re-enters
            // OnSliderValueChanged with the value just stored, and that call exits at once.
            UpdateUI(typ, orgValue == mCur);
        }

        #endregion

        #region Events

        private void OnBtnReduceTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Goes through the Cur setter, so the result is clamped. Example: Min 0, Max 10, step
            // 5, Cur 3 gives -2, clamped to 0.
            Cur -= OperationCount;
        }

        private void OnBtnAddTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Cur += OperationCount;
        }

        private void OnInputFieldSubmit(string arg0)
        {
            if (mShowPercent)
            {
                return;
            }

            if (!mInputField.gameObject.activeInHierarchy)
            {
                return;
            }

            // Unparsable or empty text yields 0, which the clamp then raises to Min.
            _ = int.TryParse(arg0, out int currentValue);
            InternalSetCur(currentValue, ValueChangeType.Submit);
        }

        private void OnSliderValueChanged(float val)
        {
            val = Mathf.Clamp01(val);
            // Example: Min 10, Max 20, position 0.32 gives 13.2, which rounds to 13.
            int currentValue = Mathf.RoundToInt((val * (Max - Min)) + Min);
            InternalSetCur(currentValue, ValueChangeType.SliderChange);
            // With no range, the rounded value is always Min. InternalSetCur therefore returns
            // early, and the dragged handle is snapped back here.
            if (Max == Min)
            {
                UpdateSlider(false); // 强制刷新 Slider
            }
        }

        private void OnInputValueChanged(string arg0)
        {
            if (mShowPercent)
            {
                return;
            }

            _ = int.TryParse(arg0, out int currentValue);
            // Sets the raw typed value without bounds. Only the slider follows, silently, until
            // end-edit commits the value.
            mCur = currentValue;
            UpdateUI(ValueChangeType.ValueChange);
        }

        #endregion

        #region UI 相关

        /// <summary>
        /// Records where a change came from, and UpdateUI uses it to decide whether the slider and
        /// field writes notify their handlers.
        /// </summary>
        public enum ValueChangeType : int
        {
            Modify, // 修改属性
            ValueChange, // 编辑器操作
            Submit,
            SliderChange
        }

        private void UpdateUI(ValueChangeType typ, bool hasChange = false)
        {
            // 信息无变化的刷新 
            if (hasChange)
            {
                UpdateSlider();
                UpdateInputField();
                return;
            }

            bool sendSliderCallback = false;
            bool sendInputFieldCallback = false;
            switch (typ)
            {
                // 来自属性的更改 全部刷新
                case ValueChangeType.Modify:
                    sendSliderCallback = true;
                    sendInputFieldCallback = true;
                    UpdateSlider(sendSliderCallback);
                    UpdateInputField(sendInputFieldCallback);
                    break;
                // 来源于编辑器的类型
                case ValueChangeType.ValueChange:
                    sendSliderCallback = false;
                    UpdateSlider(sendSliderCallback);
                    sendInputFieldCallback = false;
                    UpdateInputField(sendInputFieldCallback);
                    break;
                case ValueChangeType.Submit:
                case ValueChangeType.SliderChange:
                    sendSliderCallback = true;
                    sendInputFieldCallback = true;
                    UpdateSlider(sendSliderCallback);
                    UpdateInputField(sendInputFieldCallback);
                    break;

                default:
                    UpdateSlider();
                    UpdateInputField();
                    break;
            }
        }

        private void UpdateSlider(bool sendCallback = true)
        {
            int valRange = Max - Min;
            valRange = valRange == 0 ? 1 : valRange; // 这里强制 最大值 - 最小值 不允许为零。
            float val = (float)(mCur - Min) / valRange;
            val = Mathf.Clamp(val, 0, 1);
            if (Max == Min)
            {
                // When Min equals Max, the handle sits at 0 if both are 0 and at 1 otherwise.
                // Example: Min=Max=3 gives 1.
                val = Min == 0 ? 0 : 1;
            }

            if (sendCallback)
            {
                mSlider.value = val;
            }
            else
            {
                mSlider.SetValueWithoutNotify(val);
            }
        }

        private void UpdateInputField(bool sendCallback = true)
        {
            if (mShowPercent)
            {
                // Example: mCur 30 with Max 120 shows "25%".
                int ratio = Mathf.RoundToInt(((float)mCur / Max) * 100);
                if (sendCallback)
                {
                    mInputField.text = $"{ratio}%";
                }
                else
                {
                    mInputField.SetTextWithoutNotify($"{ratio}%");
                }

                return;
            }

            if (sendCallback)
            {
                mInputField.text = mCur.ToString();
            }
            else
            {
                mInputField.SetTextWithoutNotify(mCur.ToString());
            }
        }

        #endregion
    }
}
