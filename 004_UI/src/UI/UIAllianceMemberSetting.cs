/*
 * Edits the alliance's member auto-management settings: automatic promotion to R4, R3 and R2, each
 * with a power threshold, automatic demotion after a time, and automatic kicking. On show, and
 * whenever UpdateUnionMemberSetting fires, the stored setting in UnionMeta is copied field by
 * field into the working copy mMemberSetting, so edits never touch the stored object. Every switch
 * click and input change changes only that copy and then calls RefreshView. RefreshView rewrites
 * all sliders, inputs and labels from the copy and lets RefreshButton choose between the Change
 * and Confirm buttons. Only the Change button sends the copy to UnionMeta.UpdateMemberSetting.
 */
#pragma warning disable 0108
using GARBEZO;

namespace UI
{
    /// <summary>
    /// Window for Assets/Res/UI/Prefab/Alliance/UIAllianceMemberSetting.prefab
    /// </summary>
    [GameCommon.Identifier(-1792372877)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceMemberSetting.prefab", "Window", UILabel.Window)]
    public class UIAllianceMemberSetting : UIBase
    {
        protected GARBEZO.UI.GARBEZOInputField       mGARBEZOInputFieldPowerR4;
        protected GARBEZO.UI.GARBEZOInputField       mGARBEZOInputFieldPowerR3;
        protected GARBEZO.UI.GARBEZOInputField       mGARBEZOInputFieldPowerR2;
        protected GARBEZO.UI.GARBEZOInputField       mGARBEZOInputFieldTime;
        /// <summary>
        /// The sliders act only as on/off switch visuals: RefreshView sets them to 1 for on and 0
        /// for off, while clicks arrive on the Touch child objects held in the mBtnSwitch fields.
        /// </summary>
        protected UnityEngine.UI.Slider      mSliderSwitchR4;
        protected UnityEngine.UI.Slider      mSliderSwitchAutoDemote;
        protected UnityEngine.UI.Slider      mSliderSwitchAutoKick;
        protected UnityEngine.UI.Slider      mSliderSwitchR2;
        protected UnityEngine.UI.Slider      mSliderSwitchR3;
        protected GARBEZO.UI.GARBEZOText             mTextDisplayPowerR4;
        protected GARBEZO.UI.GARBEZOText             mTextDisplayPowerR3;
        protected GARBEZO.UI.GARBEZOText             mTextDisplayPowerR2;
        protected UnityEngine.GameObject     mBtnClose;
        protected UnityEngine.GameObject     mBtnConfirm;
        protected UnityEngine.GameObject     mBtnChange;
        protected UnityEngine.GameObject     mBtnSwitchR4;
        protected UnityEngine.GameObject     mBtnSwitchR3;
        protected UnityEngine.GameObject     mBtnSwitchR2;
        protected UnityEngine.GameObject     mBtnSwitchAutoDemote;
        protected UnityEngine.GameObject     mBtnSwitchAutoKick;

        #region Lifecycle

        protected override void OnLoad()
        {
            // This must run first, because it resolves the input fields that the listeners below
            // attach to and binds every button click handler.
            OnAutoLoad();

            // 输入框变更监听
            mGARBEZOInputFieldPowerR4.onValueChanged.AddListener(OnInputFieldPowerR4ValueChanged);
            mGARBEZOInputFieldPowerR3.onValueChanged.AddListener(OnInputFieldPowerR3ValueChanged);
            mGARBEZOInputFieldPowerR2.onValueChanged.AddListener(OnInputFieldPowerR2ValueChanged);
            mGARBEZOInputFieldTime.onValueChanged.AddListener(OnInputFieldTimeValueChanged);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The working copy is reloaded before drawing, so edits left unsaved when the window
            // was last hidden are discarded on the next show.
            InitMemberSetting();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Keeps the window in step with UnionMeta: when its member setting is updated, the
            // working copy is reloaded.
            GameEvent.EventMgr.I.RegisterEvent<alteria.MemberSetting>(
                GameEvent.TEventType.UpdateUnionMemberSetting, OnUpdateUnionMemberSetting, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Unregisters by owner, which covers the event registered above with this window as
            // owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region 事件处理

        private void OnUpdateUnionMemberSetting(alteria.MemberSetting setting)
        {
            // The event payload is ignored and the copy is rebuilt from UnionMeta, so any unsaved
            // edits in the window are overwritten.
            InitMemberSetting();
            RefreshView();
        }

        #endregion

        #region 数据初始化与刷新

        /// <summary>
        /// All edits go to this working copy. The instance is created once and refilled by
        /// InitMemberSetting on each show or update.
        /// </summary>
        private alteria.MemberSetting mMemberSetting = new alteria.MemberSetting();

        private void InitMemberSetting()
        {
            // Copies each field instead of keeping a reference to orig. Toggling or typing here
            // therefore cannot change the stored setting before Change is pressed, and
            // IsSettingChange can compare the two.
            var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
            var orig = meta.UnionMemberSetting;
            mMemberSetting.autoPromoteR4 = orig.autoPromoteR4;
            mMemberSetting.autoPromoteR4Power = orig.autoPromoteR4Power;
            mMemberSetting.autoPromoteR3 = orig.autoPromoteR3;
            mMemberSetting.autoPromoteR3Power = orig.autoPromoteR3Power;
            mMemberSetting.autoPromoteR2 = orig.autoPromoteR2;
            mMemberSetting.autoPromoteR2Power = orig.autoPromoteR2Power;
            mMemberSetting.autoDemote = orig.autoDemote;
            mMemberSetting.autoDemoteTime = orig.autoDemoteTime;
            mMemberSetting.autoKick = orig.autoKick;
        }

        private void RefreshView()
        {
            mSliderSwitchR4.value = mMemberSetting.autoPromoteR4 ? 1f : 0f;
            // The input shows the plain number, while the display label gets the
            // ThreeDigitsCommaSeparated form of the same value.
            mGARBEZOInputFieldPowerR4.text = string.Format("{0}", mMemberSetting.autoPromoteR4Power);
            mTextDisplayPowerR4.text =
                UIHelper.ThreeDigitsCommaSeparated(mMemberSetting.autoPromoteR4Power);

            mSliderSwitchR3.value = mMemberSetting.autoPromoteR3 ? 1f : 0f;
            mGARBEZOInputFieldPowerR3.text = string.Format("{0}", mMemberSetting.autoPromoteR3Power);
            mTextDisplayPowerR3.text =
                UIHelper.ThreeDigitsCommaSeparated(mMemberSetting.autoPromoteR3Power);

            mSliderSwitchR2.value = mMemberSetting.autoPromoteR2 ? 1f : 0f;
            mGARBEZOInputFieldPowerR2.text = string.Format("{0}", mMemberSetting.autoPromoteR2Power);
            mTextDisplayPowerR2.text =
                UIHelper.ThreeDigitsCommaSeparated(mMemberSetting.autoPromoteR2Power);

            mSliderSwitchAutoDemote.value = mMemberSetting.autoDemote ? 1f : 0f;
            // Unlike the power inputs, the time input itself receives the
            // ThreeDigitsCommaSeparated text.
            mGARBEZOInputFieldTime.text =
                UIHelper.ThreeDigitsCommaSeparated(mMemberSetting.autoDemoteTime);

            mSliderSwitchAutoKick.value = mMemberSetting.autoKick ? 1f : 0f;

            // Every edit path ends in RefreshView, so the Change/Confirm choice is rechecked after
            // each keystroke or click.
            RefreshButton();
        }

        private void RefreshButton()
        {
            var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
            // Exactly one of the two buttons is visible. Change shows when
            // UnionMeta.IsSettingChange reports that the copy differs from the stored setting;
            // Confirm, which only closes, shows when it does not.
            var isChange = meta.IsSettingChange(mMemberSetting);
            mBtnChange.SetActive(isChange);
            mBtnConfirm.SetActive(!isChange);
        }

        #endregion

        #region 输入框事件

        private void OnInputFieldPowerR4ValueChanged(string text)
        {
            // Text that does not parse as an int leaves the stored power unchanged; this covers an
            // empty field, letters, or a value beyond int range. RefreshView then writes the last
            // stored value back, so with 2000 stored, clearing the field restores "2000". A
            // leading minus parses, so "-5" is stored as -5.
            if (int.TryParse(text, out var power))
            {
                mMemberSetting.autoPromoteR4Power = power;
            }

            RefreshView();
        }

        private void OnInputFieldPowerR3ValueChanged(string text)
        {
            // Same parsing rules as the R4 handler, applied to autoPromoteR3Power.
            if (int.TryParse(text, out var power))
            {
                mMemberSetting.autoPromoteR3Power = power;
            }

            RefreshView();
        }

        private void OnInputFieldPowerR2ValueChanged(string text)
        {
            // Same parsing rules as the R4 handler, applied to autoPromoteR2Power.
            if (int.TryParse(text, out var power))
            {
                mMemberSetting.autoPromoteR2Power = power;
            }

            RefreshView();
        }

        private void OnInputFieldTimeValueChanged(string text)
        {
            // An empty field counts as 0, so clearing it stores 0 rather than keeping the previous
            // value as the power inputs do.
            if (string.IsNullOrEmpty(text))
            {
                text = "0";
            }

            // Text that still fails to parse leaves autoDemoteTime unchanged, and RefreshView
            // writes the stored value back into the field.
            if (int.TryParse(text, out var time))
            {
                // Clamps to the range from 0 to element 1 of GuildAutoDowngradeTimeInterval. If
                // that element were 72, typing 100 would store 72 and typing -3 would store 0.
                if (time < 0)
                {
                    time = 0;
                }
                else if (time > GameCommon.Cfg.CConstCfg.Instance.GuildAutoDowngradeTimeInterval[1])
                {
                    time = GameCommon.Cfg.CConstCfg.Instance.GuildAutoDowngradeTimeInterval[1];
                }

                mMemberSetting.autoDemoteTime = time;
            }

            RefreshView();
        }

        #endregion

        #region 按钮事件处理

        private void OnBtnSwitchR4Trigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Flips only the copy's flag; the slider moves through the RefreshView that follows.
            mMemberSetting.autoPromoteR4 = !mMemberSetting.autoPromoteR4;
            RefreshView();
        }

        private void OnBtnSwitchR3Trigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            mMemberSetting.autoPromoteR3 = !mMemberSetting.autoPromoteR3;
            RefreshView();
        }

        private void OnBtnSwitchR2Trigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            mMemberSetting.autoPromoteR2 = !mMemberSetting.autoPromoteR2;
            RefreshView();
        }

        private void OnBtnSwitchAutoDemoteTrigger(UnityEngine.GameObject go,
            UnityEngine.EventSystems.PointerEventData data)
        {
            mMemberSetting.autoDemote = !mMemberSetting.autoDemote;
            RefreshView();
        }

        private void OnBtnSwitchAutoKickTrigger(UnityEngine.GameObject go,
            UnityEngine.EventSystems.PointerEventData data)
        {
            mMemberSetting.autoKick = !mMemberSetting.autoKick;
            RefreshView();
        }

        private void OnBtnChangeTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The returned error code is tested as a boolean. False shows the error tip and keeps
            // the window open with the edits intact; otherwise the window closes.
            var err = Logic.G.Player.GetMeta<Logic.UnionMeta>().UpdateMemberSetting(mMemberSetting);
            if (!err)
            {
                UIHelper.PopErrCodeTips(err);
                return;
            }

            CloseSelf();
        }

        private void OnBtnConfirmTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Confirm is visible only when the copy matches the stored setting, so closing here
            // loses nothing.
            CloseSelf();
        }

        private void OnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Closes without saving; unsaved edits are dropped and reloaded from UnionMeta on the
            // next show.
            CloseSelf();
        }

        #endregion

        #region AutoLoad

        private void OnAutoLoad()
        {
            // Resolves components by hierarchy path under the window root, then binds each
            // PointerClick handler and returns the clicked object into the matching field.
            mGARBEZOInputFieldPowerR4 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("Root/Animation/Panel/1/List/R4/Power");
            mGARBEZOInputFieldPowerR3 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("Root/Animation/Panel/1/List/R3/Power");
            mGARBEZOInputFieldPowerR2 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("Root/Animation/Panel/1/List/R2/Power");
            mGARBEZOInputFieldTime = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("Root/Animation/Panel/2/Time/Time");
            mSliderSwitchR4 = this.GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Panel/1/List/R4/Switch");
            mSliderSwitchAutoDemote = this.GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Panel/2/Switch");
            mSliderSwitchAutoKick = this.GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Panel/3/Switch");
            mSliderSwitchR2 = this.GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Panel/1/List/R2/Switch");
            mSliderSwitchR3 = this.GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Panel/1/List/R3/Switch");
            mTextDisplayPowerR4 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Panel/1/List/R4/Power/DisplayText");
            mTextDisplayPowerR3 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Panel/1/List/R3/Power/DisplayText");
            mTextDisplayPowerR2 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Panel/1/List/R2/Power/DisplayText");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Title/BtnClose", this.OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Btns/BtnConfirm", this.OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Btns/BtnChange", this.OnBtnChangeTrigger, out mBtnChange);
            // Switch clicks are taken on each slider's Touch child, not on the slider itself.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Panel/1/List/R4/Switch/Touch", this.OnBtnSwitchR4Trigger, out mBtnSwitchR4);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Panel/1/List/R3/Switch/Touch", this.OnBtnSwitchR3Trigger, out mBtnSwitchR3);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Panel/1/List/R2/Switch/Touch", this.OnBtnSwitchR2Trigger, out mBtnSwitchR2);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Panel/2/Switch/Touch", this.OnBtnSwitchAutoDemoteTrigger, out mBtnSwitchAutoDemote);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Panel/3/Switch/Touch", this.OnBtnSwitchAutoKickTrigger, out mBtnSwitchAutoKick);
        }

        #endregion
    }
}
