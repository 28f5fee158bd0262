/*
 * Runs the window that either creates a new alliance or edits the current one's tag, name, flag,
 * nation flag, manifesto, join condition and minimum level, with the mode chosen by
 * Data.UnionSettingType. OnShown loads the stored flag and nation flag from UnionMeta, then
 * RefreshView lays out the create or modify variant. Edits from sub-windows, input fields and
 * buttons go into member fields and the input fields, and OnInfoUpdate then calls GetHasChanged to
 * compare them with the stored UnionInfo and add up mGemCost. The result picks whether the gem
 * button, the free confirm button or neither is visible. Submitting first runs the manifesto
 * through a word filter, then either sends one update request per changed setting or builds a
 * single CreateUnionReq, awaiting with the token from GetCancellationTokenOnHide.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Cysharp.Threading.Tasks;
using GameCommon.Const;
using UnityEngine;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityEngine.Events;

namespace UI
{
    /// <summary>
    /// UIDescribe gives the prefab path and layer; the typed Data supplies UnionSettingType, which
    /// every handler below consults to tell create from modify.
    /// </summary>
    [GameCommon.Identifier(-1223680723)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceSetting.prefab", "Window")]
    public class UIAllianceSetting : UI.UIBase<UIAllianceSettingData>
    {
        //UI 逻辑渲染数据
        private UIBtnGemUnlock mUIBtnGem;
        /// <summary>
        /// Minimum level applicants need. Typed input clamps it to 1 through
        /// UnionApplyLimitMaxLevel, and the +/- buttons clamp it to 1 through 30; it is compared
        /// with info.limitLv to detect a change.
        /// </summary>
        private int mLimitedLevel;
        /// <summary>
        /// True means joining requires an application. Set only by the two dropdown items and sent
        /// as needApply in both create and modify.
        /// </summary>
        private bool mNeedApply;
        /// <summary>
        /// Recomputed from zero on every GetHasChanged call. A positive value routes modify
        /// submission through the gem button, and zero routes it through the free confirm button.
        /// </summary>
        private long mGemCost;

        /// <summary>
        /// A null Data makes the lifted comparison false, so the permission checks in the handlers
        /// are skipped and the window behaves as in create mode.
        /// </summary>
        private bool IsModifyType => Data?.UnionSettingType == (int)UIAllianceSettingData.SettingTypeEnum.Modify;

        //联盟旗帜相关信息
        private UnionFlagInfo mUnionFlagInfo;
        /// <summary>
        /// Widget that draws mUnionFlagInfo; it must be refreshed by hand after every assignment to
        /// that field.
        /// </summary>
        private UIAllianceSymbolUnit mSymbolUnit;

        //国旗
        private int mNationFlag;

        //需要修改的属性
        public enum SettingType
        {
            /// <summary>
            /// GetHasChanged emits these in a fixed order (nick, name, flag, nation flag,
            /// manifesto, condition, level), and ModifyUnionAsync sends the matching requests in
            /// that same order.
            /// </summary>
            SettingNickName, //简称
            SettingName, //名称
            SettingDesc, //描述
            SettingCond, //申请要求为是/否
            SettingNationFlag, //国旗
            SettingFlag, //联盟旗帜
            SettingLevel, //等级
            SettingManifesto, //宣言
        }

        /// <summary>
        /// OnAutoLoad must run first because it fills mGoUIBtnGem and mGoUIAllianceSymbolUnit,
        /// which the next two constructors consume.
        /// </summary>
        protected override void OnLoad()
        {
            //模块加载逻辑，比如UI控件绑定等
            OnAutoLoad();

            // 钻石解锁按钮控制器
            mUIBtnGem = new UIBtnGemUnlock(mGoUIBtnGem);

            //联盟旗帜
            mSymbolUnit = WidgetContainer.AddSingle<UI.UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);

            // onEndEdit fires when editing finishes, not on every keystroke, so the cost and
            // buttons update once per edit.
            mInputFieldDeclaration.onEndEdit.AddListener(EditEndDeclaration);
            mInputFieldLevel.onEndEdit.AddListener(LevelEditEnd);
        }

        /// <summary>
        /// Overwrites the declaration only when the field already has text; an empty field stays
        /// empty whatever desc holds.
        /// </summary>
        private void CheckDeclaration(string desc)
        {
            if (string.IsNullOrEmpty(mInputFieldDeclaration.text))
            {
                return;
            }

            mInputFieldDeclaration.text = desc;
        }

        /// <summary>
        /// The passed text is ignored because GetHasChanged reads mInputFieldDeclaration.text
        /// directly.
        /// </summary>
        private void EditEndDeclaration(string desc)
        {
            OnInfoUpdate();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The stored flag is an int and is converted to the table form the symbol widget and
            // picker use. In create mode RefreshViewCreate replaces it with a random flag.
            mUnionFlagInfo = UIHelper.UnionFlag2Table(Logic.G.Player.GetMeta<UnionMeta>().UnionFlag);
            //初始化国家
            mNationFlag = Logic.G.Player.GetMeta<UnionMeta>().UnionNationFlag;
            // Zero is treated as "no nation flag stored" and replaced by the configured default
            // id, so the icon lookup always gets a real id.
            if (mNationFlag == 0)
            {
                mNationFlag = UIHelper.GetDefaultUnionNationCfgId();
            }

            //刷新UI界面显示
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // The gem controller is managed separately from the window's widgets;
            // RefreshViewCreate or OnInfoUpdate shows it again on the next open.
            mUIBtnGem.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Leaving the alliance closes this window, since the modify layout and change
            // detection read UnionMeta.UnionInfo.
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnExitUnion, CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Drops every event registered with this window as owner, including OnExitUnion.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        #region UIRender

        /// <summary>
        /// Any other UnionSettingType value leaves the view untouched.
        /// </summary>
        private void RefreshView()
        {
            switch (Data.UnionSettingType)
            {
                case (int)UIAllianceSettingData.SettingTypeEnum.Create:
                    RefreshViewCreate();
                    break;
                case (int)UIAllianceSettingData.SettingTypeEnum.Modify:
                    RefreshViewModify();
                    break;
            }
        }

        //创建联盟
        private void RefreshViewCreate()
        {
            // Repeats OnShown's fallback so the create layout never looks up nation flag id 0.
            if (mNationFlag == 0)
            {
                mNationFlag = UIHelper.GetDefaultUnionNationCfgId();
            }

            RefreshNationFlag();
            // A new alliance starts with a random flag, overriding the one OnShown loaded.
            mUnionFlagInfo = Logic.G.Player.GetMeta<UnionMeta>().RandomUnionFlagDisplayInfo();
            mSymbolUnit.Refresh(mUnionFlagInfo);

            // In create mode the gem button priced at CreateUnionCostCoin is the only submit path
            // and calls CreateUnion; exit, confirm and the join dropdown stay hidden.
            mBtnExit.gameObject.SetActive(false);
            mBtnConfirm.gameObject.SetActive(false);
            mGoOther.SetActive(false);
            mUIBtnGem.ShowGem(CConstCfg.Instance.CreateUnionCostCoin, CreateUnion, null, true, "Text_union_create_cap");
            mInputFieldDeclaration.text = "";
            // Create defaults: open joining and minimum level 1.
            mNeedApply = false;
            RefreshJoinLimit();
            mLimitedLevel = 1;
            // Creators need no permission, so the editable level input is always shown instead of
            // the read-only label button.
            mBtnLevelClick.gameObject.SetActive(false);
            mInputFieldLevel.gameObject.SetActive(true);
            mInputFieldLevel.text = mLimitedLevel.ToString();
            RefreshLimitedLevel();
            // Empty tag and name show the placeholder key; the OnInfoUpdate it triggers returns at
            // once in create mode, leaving the gem button as set above.
            TagNameConfirm("", "");
        }

        //修改联盟资料
        private void RefreshViewModify()
        {
            var mgr = Logic.G.Player.GetMeta<UnionMeta>();
            var uinfo = mgr.UnionInfo;
            // Without a current alliance the widgets keep whatever they showed before.
            if (mgr.UnionInfo == null)
            {
                return;
            }

            // Uses the stored flag loaded in OnShown, not a random one.
            mSymbolUnit.Refresh(mUnionFlagInfo);
            mBtnExit.gameObject.SetActive(true);
            // Both submit buttons start hidden. The TagNameConfirm call below runs OnInfoUpdate,
            // and if every field still matches UnionInfo the change list is empty and they stay
            // hidden.
            mBtnConfirm.gameObject.SetActive(false);
            mGoOther.SetActive(false);
            mUIBtnGem.Hide();
            mInputFieldDeclaration.text = uinfo.manifesto;
            mNeedApply = uinfo.needApply;
            RefreshJoinLimit();
            mLimitedLevel = uinfo.limitLv;
            RefreshInputLevel();
            TagNameConfirm(uinfo.nickName, uinfo.name);

            // 初始化国家
            var cfg = CNationFlagCfg.I(mNationFlag);
            if (cfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImageIconNationFlag, cfg.DisplayKey);
            }
        }

        //输入联盟等级
        private void RefreshInputLevel()
        {
            // Without UpdateLimitLv the read-only label button replaces the input. The +/-
            // handlers repeat the permission check on their own.
            bool hasPermission =
                Logic.G.Player.GetMeta<UnionMeta>()
                    .CheckHavePermission(AlliancePermissionEnum.UpdateLimitLv);
            mBtnLevelClick.gameObject.SetActive(!hasPermission);
            mInputFieldLevel.gameObject.SetActive(hasPermission);
            mInputFieldLevel.text = mLimitedLevel.ToString();
            RefreshLimitedLevel();
        }

        //刷新国旗
        private void RefreshNationFlag()
        {
            var cfg = CNationFlagCfg.I(mNationFlag);
            if (cfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImageIconNationFlag, cfg.DisplayKey);
            }
        }

        //刷新等级显示
        private void RefreshLimitedLevel()
        {
            // Writes both the label and the input so they agree whichever of them is visible.
            mTextLevel.text = mLimitedLevel.ToString();
            mInputFieldLevel.text = mLimitedLevel.ToString();
        }

        //申请要求
        private void RefreshJoinLimit()
        {
            // Localization keys are assigned as the text directly, the same way as elsewhere in
            // this window.
            mTextJoinLimit.text = mNeedApply
                ? $"Text_union_need_apply"
                : $"Text_union_anyone_can_join";
        }

        #endregion

        #region UI event

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBrowseTrigger(GameObject go, PointerEventData data)
        {
            // In modify mode changing the flag requires UpdateFlag; in create mode the picker
            // opens freely.
            if (IsModifyType)
            {
                bool hasPermission =
                    Logic.G.Player.GetMeta<UnionMeta>().CheckHavePermission(AlliancePermissionEnum.UpdateFlag);
                if (!hasPermission)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionAuthorityDenied);
                    return;
                }
            }

            // The picker receives the current flag and returns the choice through OnOKSymbol.
            WndMgr.Show<UIAllianceCreateSymbol>(
                new UIAllianceCreateSymbolData()
                {
                    UnionFlagInfo = mUnionFlagInfo,
                    OnOK = OnOKSymbol,
                });
        }

        private void OnOKSymbol(GameCommon.Const.UnionFlagInfo info)
        {
            // Stores the pick, redraws it and recomputes cost and button visibility.
            mUnionFlagInfo = info;
            mSymbolUnit.Refresh(mUnionFlagInfo);
            OnInfoUpdate();
        }

        private void OnBtnExitTrigger(GameObject go, PointerEventData data)
        {
            // The leader is offered disbanding; everyone else is offered quitting.
            if (Logic.G.Player.GetMeta<UnionMeta>().IsOwnLeader)
            {
                ShowConfirmDisbandUnion();
            }
            else
            {
                ShowConfirmQuitUnion();
            }
        }

        private void ShowConfirmDisbandUnion()
        {
            // Cancel has no action and just closes the box.
            MsgBoxColorBtnParam cancelBtn = MsgBoxColorBtnParam.CreateCancel(null, ButtonColorEnum.Red);
            MsgBoxColorBtnParam okBtn = MsgBoxColorBtnParam.CreateSure(() =>
            {
                // DisbandUnion returns its code synchronously; success closes the window and any
                // failure shows the code's tip.
                ErrorCode code = Logic.G.Player.GetMeta<UnionMeta>().DisbandUnion();
                if (code == ErrCodeCommon.ErrCodeSuccess)
                {
                    CloseSelf();
                }
                else
                {
                    UIHelper.PopErrCodeTips(code);
                }
            });
            var msg = LocalizationMgr.Format("Text_union_affirm_dissolve");
            UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", msg, cancelBtn, okBtn);
        }

        private void ShowConfirmQuitUnion()
        {
            MsgBoxColorBtnParam cancelBtn = MsgBoxColorBtnParam.CreateCancel(null, ButtonColorEnum.Red);
            MsgBoxColorBtnParam okBtn = MsgBoxColorBtnParam.CreateSure(() =>
            {
                // Same pattern as disbanding, but with QuitUnion.
                ErrorCode code = Logic.G.Player.GetMeta<UnionMeta>().QuitUnion();
                if (code != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                    return;
                }

                CloseSelf();
            });
            string confirm = LocalizationMgr.Format("Text_union_affirm_quit");
            UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", confirm, cancelBtn, okBtn);
        }

        private void OnBtnSearchTrigger(GameObject go, PointerEventData data)
        {
            // Opens the alliance list on top; this window stays open.
            WndMgr.Show<UIAllianceList>();
        }

        private void OnBtnNameClickTrigger(GameObject go, PointerEventData data)
        {
            // Renaming in modify mode requires UpdateName.
            if (IsModifyType)
            {
                bool hasPermission = Logic.G.Player.GetMeta<UnionMeta>().CheckHavePermission(AlliancePermissionEnum.UpdateName);
                if (!hasPermission)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionAuthorityDenied);
                    return;
                }
            }

            // The input window is prefilled from the stored UnionInfo, not from the current
            // fields, so unconfirmed edits are not carried over. With no alliance both defaults
            // are empty.
            var info = Logic.G.Player.GetMeta<UnionMeta>().UnionInfo;
            // The two edit-end callbacks copy the text live into the hidden fields, and the
            // confirm callback rewrites both fields and the label.
            WndMgr.Show<UIAllianceNameInput>(
                new UIAllianceNameInputData()
                {
                    defaultAllianceNick = info == null ? "" : info.nickName,
                    defaultAllianceName = info == null ? "" : info.name,
                    TagEditEndCallBack = TagEditEnd,
                    TagEditEndCallBack2 = NameEditEnd,
                    ConfirmCallBack = TagNameConfirm
                });
        }

        /// <summary>
        /// Example: nick "ABC" and name "Foo" show "&lt;color=#FFD675FF&gt;[ABC]&lt;/color&gt;
        /// &lt;color=#66E8FF&gt;[Foo]&lt;/color&gt;". Only when both are empty does the placeholder
        /// appear, so one empty value shows as "[]".
        /// </summary>
        private void TagNameConfirm(string nick, string name)
        {
            mInputFieldNickName.text = nick;
            mInputFieldName.text = name;
            if (string.IsNullOrEmpty(nick) && string.IsNullOrEmpty(name))
            {
                mTextName.text = "Text_union_click_to_input";
            }
            else
            {
                mTextName.text = $"<color=#FFD675FF>[{nick}]</color> <color=#66E8FF>[{name}]</color>";
            }

            OnInfoUpdate();
        }

        /// <summary>
        /// Does not call OnInfoUpdate; cost and buttons change only once TagNameConfirm runs.
        /// </summary>
        private void TagEditEnd(string text)
        {
            mInputFieldNickName.text = text;
        }

        private void NameEditEnd(string text)
        {
            mInputFieldName.text = text;
        }

        /// <summary>
        /// Clamps typed text into 1 through UnionApplyLimitMaxLevel. With a configured max of 25,
        /// "40" becomes 25 and "0" or "-3" becomes 1.
        /// </summary>
        private void LevelEditEnd(string text)
        {
            int level = UIHelper.GetIntFromString(text);
            if (level > CConstCfg.Instance.UnionApplyLimitMaxLevel)
            {
                level = CConstCfg.Instance.UnionApplyLimitMaxLevel;
            }
            else if (level <= 0)
            {
                level = 1;
            }

            mLimitedLevel = level;
            RefreshLimitedLevel();
            OnInfoUpdate();
        }

        /// <summary>
        /// Create mode returns at once. In modify mode, changes with a positive cost show the gem
        /// button bound to ModifyUnion, changes with zero cost show the confirm button, and no
        /// changes hide both. Example: editing only the manifesto costs 0 and shows confirm, while
        /// changing name and flag costs UnionChangeNameDiamonds plus UnionChangeFlagDiamonds and
        /// shows the gem button.
        /// </summary>
        private void OnInfoUpdate()
        {
            try
            {
                if (Data.UnionSettingType == (int)UIAllianceSettingData.SettingTypeEnum.Create)
                {
                    return;
                }

                List<SettingType> list = GetHasChanged();
                if (list.Count > 0 && mGemCost > 0)
                {
                    mUIBtnGem.ShowGem(mGemCost, ModifyUnion, null, true, "Text_union_info_edit");
                }
                else
                {
                    mUIBtnGem.Hide();
                }

                mBtnConfirm.gameObject.SetActive(list.Count > 0 && mGemCost <= 0);
            }
            catch (Exception ex)
            {
                GARBEZO.D.I?.Error($"UIAllianceSetting OnInfoUpdate Exception: {ex}");
                TraceExceptionUtils.TraceWithException("UIAllianceSetting OnInfoUpdate Exception", ex);
            }
        }

        /// <summary>
        /// Resets mGemCost and rebuilds the list by comparing each edited value with UnionInfo.
        /// With no UnionInfo it returns an empty list and a cost of 0.
        /// </summary>
        private List<SettingType> GetHasChanged()
        {
            mGemCost = 0;
            List<SettingType> list = new List<SettingType>();
            var info = Logic.G.Player.GetMeta<UnionMeta>().UnionInfo;
            if (info == null)
            {
                return list;
            }

            // Tag and name are priced separately, so changing both adds UnionChangeNameDiamonds
            // twice.
            if (!mInputFieldNickName.text.Equals(info.nickName))
            {
                list.Add(SettingType.SettingNickName);
                mGemCost += CConstCfg.Instance.UnionChangeNameDiamonds;
            }

            if (!mInputFieldName.text.Equals(info.name))
            {
                list.Add(SettingType.SettingName);
                mGemCost += CConstCfg.Instance.UnionChangeNameDiamonds;
            }

            // The flag is compared in its int form, and UnionMeta decides whether it differs from
            // the stored one.
            int unionFlag = UIHelper.Table2UnionFlag(mUnionFlagInfo);
            if (Logic.G.Player.GetMeta<UnionMeta>().IsChangeUnionFlag(unionFlag))
            {
                list.Add(SettingType.SettingFlag);
                mGemCost += CConstCfg.Instance.UnionChangeFlagDiamonds;
            }

            // The nation flag uses the same price as the alliance flag; the manifesto, join
            // condition and level below add no cost.
            if (Logic.G.Player.GetMeta<UnionMeta>().IsChangeUnionNationFlag(mNationFlag))
            {
                list.Add(SettingType.SettingNationFlag);
                mGemCost += CConstCfg.Instance.UnionChangeFlagDiamonds;
            }

            if (!mInputFieldDeclaration.text.Equals(info.manifesto))
            {
                list.Add(SettingType.SettingManifesto);
            }

            if (mNeedApply != info.needApply)
            {
                list.Add(SettingType.SettingCond);
            }

            if (mLimitedLevel != info.limitLv)
            {
                list.Add(SettingType.SettingLevel);
            }

            // In create mode the summed cost is replaced by the creation price.
            if (Data.UnionSettingType == (int)UIAllianceSettingData.SettingTypeEnum.Create)
            {
                mGemCost = CConstCfg.Instance.CreateUnionCostCoin;
            }

            return list;
        }

        private void ModifyUnion()
        {
            // Forget discards the UniTaskVoid, so the button returns at once and cancellation is
            // handled inside the async method.
            ModifyUnionAsync(this.GetCancellationTokenOnHide()).Forget();
        }

        /// <summary>
        /// The manifesto is filtered first. The list and mGemCost are then recomputed so that the
        /// charge and the requests match the fields at this moment.
        /// </summary>
        private async UniTaskVoid ModifyUnionAsync(CancellationToken cancellationToken)
        {
            try
            {
                var result = await CheckUnionDeclarationAsync(cancellationToken);
                if (result == false)
                {
                    return;
                }

                List<SettingType> list = GetHasChanged();
                // 判断钻石是否足够
                ErrorCode code = Logic.G.Player.GetMeta<StorageMeta>().CheckItemEnough(1002, mGemCost);
                if (code != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                    return;
                }

                var mgr = Logic.G.Player.GetMeta<UnionMeta>();
                // Requests go out one per changed setting and their return values are not
                // inspected; the window closes right after the last one.
                for (int i = 0; i < list.Count; ++i)
                {
                    switch (list[i])
                    {
                        case SettingType.SettingNickName:
                            mgr.UpdateUnionNickNameReq(mInputFieldNickName.text);
                            break;
                        case SettingType.SettingName:
                            mgr.UpdateUnionNameReq(mInputFieldName.text);
                            break;
                        case SettingType.SettingFlag:
                            int unionFlag = UIHelper.Table2UnionFlag(mUnionFlagInfo);
                            mgr.UpdateUnionFlagReq(unionFlag);
                            break;
                        case SettingType.SettingNationFlag:
                            mgr.UpdateUnionNationFlagReq(mNationFlag);
                            break;
                        case SettingType.SettingManifesto:
                            mgr.UpdateUnionManifestoReq(mInputFieldDeclaration.text);
                            break;
                        case SettingType.SettingCond:
                            mgr.UpdateUnionJoinConditionReq(mNeedApply);
                            break;
                        case SettingType.SettingLevel:
                            mgr.UpdateUnionLevelReq(mLimitedLevel);
                            break;
                    }
                }

                CloseSelf();
            }
            catch (OperationCanceledException)
            {
                GARBEZO.D.I?.Debug("ModifyUnionAsync cancelled.");
            }
        }

        //国旗
        private void OnBtnChangeNationFlagTrigger(GameObject go, PointerEventData data)
        {
            // In modify mode the nation flag is gated by the UpdateLang permission.
            if (IsModifyType)
            {
                bool hasPermission =
                    Logic.G.Player.GetMeta<UnionMeta>().
                        CheckHavePermission(AlliancePermissionEnum.UpdateLang);
                if (!hasPermission)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionAuthorityDenied);
                    return;
                }
            }

            // The selector opens on the current id and reports the choice through OnOKNationFlag.
            WndMgr.Show<UIAllianceSelectCountry>(
                new UIAllianceSelectCountryData()
                {
                    NationFlag = mNationFlag,
                    OnOK = OnOKNationFlag,
                });
        }

        private void OnOKNationFlag(int nationFlag)
        {
            // Stores the choice, swaps the icon and recomputes cost and buttons.
            mNationFlag = nationFlag;
            RefreshNationFlag();
            OnInfoUpdate();
        }

        /// <summary>
        /// An empty manifesto skips the filter and passes. Otherwise the filter's result code
        /// decides, and its second tuple element is discarded, so the field text is never replaced.
        /// </summary>
        private async UniTask<ErrorCode> CheckUnionDeclarationAsync(CancellationToken cancellationToken)
        {
            ErrorCode ret = ErrCodeCommon.ErrCodeSuccess;
            if (!string.IsNullOrEmpty(mInputFieldDeclaration.text))
            {
                // 屏蔽字检查
                var (result, _) = await Singleton<GARBEZO.TgsHelper>.Instance.FilterWords(mInputFieldDeclaration.text)
                    .AttachExternalCancellation(cancellationToken);
                ret = result;
            }

            // The tip is shown here, so callers only need to stop on failure.
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
            }

            return ret;
        }

        private void OnBtnLevelClickTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnSubTrigger(GameObject go, PointerEventData data)
        {
            // In modify mode the level is gated by UpdateLimitLv.
            if (IsModifyType)
            {
                bool hasPermission =
                    Logic.G.Player.GetMeta<UnionMeta>()
                        .CheckHavePermission(AlliancePermissionEnum.UpdateLimitLv);
                if (!hasPermission)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionAuthorityDenied);
                    return;
                }
            }

            // Floors at 1: 1 goes to 0 and is reset to 1.
            mLimitedLevel--;
            if (mLimitedLevel < 1)
            {
                mLimitedLevel = 1;
            }

            RefreshLimitedLevel();
            OnInfoUpdate();
        }

        private void OnBtnAddTrigger(GameObject go, PointerEventData data)
        {
            // Same permission gate as the decrement.
            if (IsModifyType)
            {
                bool hasPermission =
                    Logic.G.Player.GetMeta<UnionMeta>()
                        .CheckHavePermission(AlliancePermissionEnum.UpdateLimitLv);
                if (!hasPermission)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionAuthorityDenied);
                    return;
                }
            }

            // Caps at 30: 30 goes to 31 and is reset to 30.
            mLimitedLevel++;
            if (mLimitedLevel > 30)
            {
                mLimitedLevel = 30;
            }

            RefreshLimitedLevel();
            OnInfoUpdate();
        }

        private void OnBtnTranslateTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            // Visible only when there are changes and the cost is zero; it takes the same path as
            // the gem button.
            ModifyUnion();
        }

        private void OnBtnJoinLimitTrigger(GameObject go, PointerEventData data)
        {
            // The join-condition dropdown is gated by UpdateJoinCond in modify mode.
            if (IsModifyType)
            {
                bool hasPermission =
                    Logic.G.Player.GetMeta<UnionMeta>()
                        .CheckHavePermission(AlliancePermissionEnum.UpdateJoinCond);
                if (!hasPermission)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionAuthorityDenied);
                    return;
                }
            }

            // Toggles the dropdown open or closed.
            mGoOther.SetActive(!mGoOther.activeSelf);
        }

        private void OnBtnItemNeedApplyTrigger(GameObject go, PointerEventData data)
        {
            // Picking an option closes the dropdown, updates the label and recomputes the buttons.
            mGoOther.SetActive(false);
            mNeedApply = true;
            RefreshJoinLimit();
            OnInfoUpdate();
        }

        private void OnBtnItemAcceptEveryoneTrigger(GameObject go, PointerEventData data)
        {
            // Same as the option above, but allows anyone to join.
            mGoOther.SetActive(false);
            mNeedApply = false;
            RefreshJoinLimit();
            OnInfoUpdate();
        }

        #endregion

        #region Protocol

        private void CreateUnion()
        {
            // Bound to the gem button by RefreshViewCreate; runs the checks below asynchronously.
            CreateUnionAsync(this.GetCancellationTokenOnHide()).Forget();
        }

        private async UniTaskVoid CreateUnionAsync(CancellationToken cancellationToken)
        {
            try
            {
                // 检查宣言
                var result = await CheckUnionDeclarationAsync(cancellationToken);
                if (result == false)
                {
                    return;
                }

                // Checks run in this order: manifesto filter, name, tag, CheckCanCreateUnion, then
                // CreateUnion. The first failure shows a tip and keeps the window open, so with
                // both name and tag empty only the name tip appears.
                string name = mInputFieldName.text;
                if (string.IsNullOrEmpty(name))
                {
                    UIHelper.PopTips("Text_union_input_Text_union_name");
                    return;
                }

                string nickName = mInputFieldNickName.text;
                if (string.IsNullOrEmpty(nickName))
                {
                    UIHelper.PopTips("Text_union_input_Text_union_abbreviation");
                    return;
                }

                // Built from the current fields, with the flag converted to its int form.
                CreateUnionReq info = new CreateUnionReq()
                {
                    name = name,
                    nickName = nickName,
                    manifesto = mInputFieldDeclaration.text,
                    limitLv = mLimitedLevel,
                    needApply = mNeedApply,
                    flag = UIHelper.Table2UnionFlag(mUnionFlagInfo),
                    nationFlag = mNationFlag,
                };

                var meta = Logic.G.Player.GetMeta<UnionMeta>();
                // Validated locally before CreateUnion sends the request; the window closes only
                // on a success code.
                ErrorCode code = meta.CheckCanCreateUnion(info);
                if (code != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                    return;
                }

                code = meta.CreateUnion(info);
                if (code != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                    return;
                }

                CloseSelf();
            }
            catch (OperationCanceledException)
            {
                GARBEZO.D.I?.Debug("CreateUnionAsync cancelled.");
            }
        }

        #endregion

        #region 自动生成

        /// <summary>
        /// Filled by OnAutoLoad from fixed paths in the prefab, so renaming or moving a node breaks
        /// the lookup for its field.
        /// </summary>
        protected GameObject mGoOther;
        protected GameObject mGoIconDown;
        protected GameObject mGoUIAllianceSymbolUnit;
        protected GameObject mGoUIBtnGem;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextName;
        protected GARBEZOInputField mInputFieldLevel;
        protected GARBEZOText mTextLevel;
        protected InputField mInputFieldDeclaration;
        protected GARBEZOInputField mInputFieldName;
        protected GARBEZOInputField mInputFieldNickName;
        protected GARBEZOText mTextJoinLimit;
        protected GARBEZOImage mImageIconNationFlag;
        protected GameObject mBtnClose;
        protected GameObject mBtnBrowse;
        protected GameObject mBtnExit;
        protected GameObject mBtnSearch;
        protected GameObject mBtnNameClick;
        protected GameObject mBtnChangeNationFlag;
        protected GameObject mBtnLevelClick;
        protected GameObject mBtnSub;
        protected GameObject mBtnAdd;
        protected GameObject mBtnTranslate;
        protected GameObject mBtnConfirm;
        protected GameObject mBtnItemNeedApply;
        protected GameObject mBtnItemAcceptEveryone;
        protected GameObject mBtnJoinLimit;

        /// <summary>
        /// Must run before any refresh, since the button fields below are assigned only here.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoOther = GameObjectExtensions.FindByFullPath(GameObject, "CentreOther/Animation/UpgradePanel/Input4/Other");
            mGoIconDown = GameObjectExtensions.FindByFullPath(GameObject, "CentreOther/Animation/UpgradePanel/Input4/Icon/Img");
            mGoUIAllianceSymbolUnit = GameObjectExtensions.FindByFullPath(GameObject, "CentreOther/Animation/Panel/UIAllianceSymbolUnit");
            mGoUIBtnGem = GameObjectExtensions.FindByFullPath(GameObject, "CentreOther/Animation/UpgradePanel/Btns/UIBtnGemUnlock");
            mTextTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "CentreOther/Animation/Title/Text");
            mTextName = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "CentreOther/Animation/UpgradePanel/Input1/NameClick/Text");
            mInputFieldLevel = GameObjectExtensions.GetComponent<GARBEZOInputField>(GameObject, "CentreOther/Animation/UpgradePanel/InputLevel/Level");
            mTextLevel = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "CentreOther/Animation/UpgradePanel/InputLevel/LevelClick/Text");
            mInputFieldDeclaration = GameObjectExtensions.GetComponent<InputField>(GameObject, "CentreOther/Animation/UpgradePanel/Input3/Declaration");
            mInputFieldName = GameObjectExtensions.GetComponent<GARBEZOInputField>(GameObject, "CentreOther/Animation/UpgradePanel/Input1/NameInput");
            mInputFieldNickName = GameObjectExtensions.GetComponent<GARBEZOInputField>(GameObject, "CentreOther/Animation/UpgradePanel/Input1/NickNameInput");
            mTextJoinLimit = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "CentreOther/Animation/UpgradePanel/Input4/Input/InputTxt");
            mImageIconNationFlag = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "CentreOther/Animation/UpgradePanel/Input1/ChangeNationFlag/Icon");
            // Each AddListener call registers a PointerClick handler on the node at the path and
            // returns that node through out.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/Panel/BtnBrowse", OnBtnBrowseTrigger, out mBtnBrowse);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/ExitBtn", OnBtnExitTrigger, out mBtnExit);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/BtnSearch", OnBtnSearchTrigger, out mBtnSearch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/Input1/NameClick", OnBtnNameClickTrigger, out mBtnNameClick);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/Input1/ChangeNationFlag", OnBtnChangeNationFlagTrigger, out mBtnChangeNationFlag);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/InputLevel/LevelClick", OnBtnLevelClickTrigger, out mBtnLevelClick);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/InputLevel/Sub", OnBtnSubTrigger, out mBtnSub);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/InputLevel/Add", OnBtnAddTrigger, out mBtnAdd);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/Input3/translate", OnBtnTranslateTrigger, out mBtnTranslate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/Btns/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/Input4/Other/ItemNeedApply", OnBtnItemNeedApplyTrigger, out mBtnItemNeedApply);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/Input4/Other/ItemAcceptEveryone", OnBtnItemAcceptEveryoneTrigger, out mBtnItemAcceptEveryone);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/UpgradePanel/Input4/Input", OnBtnJoinLimitTrigger, out mBtnJoinLimit);
        }
        #endregion
    }
}
