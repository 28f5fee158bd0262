/*
 * Displays a rally troop panel: the target's name, avatar, 3D model, coordinate and distance, the
 * rally countdown or state text, team totals, and a scrolling list of members. A host widget calls
 * RefreshTargetInfo, RefreshMember, RefreshRallyTime and the number setters independently after
 * OnLoad has resolved the children. RefreshMember copies the members into an internal list and
 * sizes the loop scroll. The scroll then calls RefreshMemberDetailed for each cell it shows, which
 * fills the row and wires its quit and set-up buttons back to events the host subscribes to.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Alliance/UIRallyTroopCommonUnit.prefab")]
    public class UIRallyTroopCommonUnit : UIWidget
    {
        private GameObject mGoTargetModel;                // 目标模型
        private GameObject mGoUIPlayerAvatar;             // 玩家头像
        private GameObject mGoEmptyTroopTips;             // 无队伍提示
        private GameObject mUIRallyDetailedInfoUnit;      // 详细信息模板
        private GameObject mGoContent;                    // 详细信息模板的父
        private GameObject mGoTeamInjuryNum;              // 轻伤士兵
        private GameObject mGoUnionShipModel;             // 攻城战，基地3D模型展示

        private GARBEZOText mGARBEZOTextTargetNam;              // 目标名称
        private GARBEZOText mTargetCoordinate;              // 坐标
        private GARBEZOText mTargetDistance;                // 距离
        private GARBEZOText mGARBEZOTextRallyState;             // 部队状态
        private LoopVerticalScrollRect mLoopScrollRect; // 详细信息
        private GARBEZOText mGARBEZOTextSoldierNum;             // 士兵
        private GARBEZOText mGARBEZOTextPlayerNum;              // 玩家
        private GARBEZOText mGARBEZOTextPowerNum;               // 战力
        private GARBEZOText mGARBEZOTextTeamInjuryNum;          // 轻伤士兵总数
        private GameObject mRuleBtn;

        private UIPlayerAvatar UIPlayerAvatar;

        /// <summary>
        /// Host-supplied callbacks: the row quit and set-up buttons and the rule button are
        /// forwarded through these, and onRefreshMemberUnit runs after each row is filled.
        /// </summary>
        public Action<UIRallyDetailedInfoUnit, GameObject> onClickQuitEvent;
        public Action<UIRallyDetailedInfoUnit, GameObject> onClickSetUpEvent;
        public Action<UIRallyDetailedInfoUnit, UnionWarRallyMember> onRefreshMemberUnit;
        public Action onClickRuleEvent;
        /// <summary>
        /// Private copy of the member list, so changes to the caller's list do not reach the scroll
        /// until the next RefreshMember call.
        /// </summary>
        private List<UnionWarRallyMember> mRallyMembers = new List<UnionWarRallyMember>();
        /// <summary>
        /// Kept from RefreshMember because rows are filled later, on demand by the scroll, and need
        /// the target and invite type.
        /// </summary>
        TargetInfoData mRally;
        Logic.UnionMeta.RallyInvitePlayerType mType;

        public UIRallyTroopCommonUnit() { }

        public UIRallyTroopCommonUnit(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoTargetModel = mGo.FindByFullPath("Top/Model");
            mGoUIPlayerAvatar = mGo.FindByFullPath("Top/Avatar/UIPlayerAvatar");
            mGoEmptyTroopTips = mGo.FindByFullPath("Content/EmptyTroopTips");
            mUIRallyDetailedInfoUnit = mGo.FindByFullPath("Content/Content/LoopScrollRect/Viewport/Content/UIRallyDetailedInfoUnit");
            mGoContent = mGo.FindByFullPath("Content/Content/LoopScrollRect/Viewport/Content");
            mGoTeamInjuryNum = mGo.FindByFullPath("Content/Content/TeamInfo/TeamNum/TeamInjuryNum");
            mGoUnionShipModel = mGo.FindByFullPath("Top/UnionShipModel");

            mGARBEZOTextTargetNam = mGo.GetComponent<GARBEZOText>("Top/Name");
            mTargetCoordinate = mGo.GetComponent<GARBEZOText>("Top/Location/Coordinate");
            mTargetDistance = mGo.GetComponent<GARBEZOText>("Top/Location/Distance");
            mGARBEZOTextRallyState = mGo.GetComponent<GARBEZOText>("Content/Content/State/RallyState");
            mLoopScrollRect = mGo.GetComponent<LoopVerticalScrollRect>("Content/Content/LoopScrollRect");
            mGARBEZOTextSoldierNum = mGo.GetComponent<GARBEZOText>("Content/Content/TeamInfo/TeamNum/Soldier/SoldierNum");
            mGARBEZOTextPlayerNum = mGo.GetComponent<GARBEZOText>("Content/Content/TeamInfo/TeamNum/Player/PlayerNum");
            mGARBEZOTextPowerNum = mGo.GetComponent<GARBEZOText>("Content/Content/TeamInfo/Power/PowerNum");
            mGARBEZOTextTeamInjuryNum = mGo.GetComponent<GARBEZOText>("Content/Content/TeamInfo/TeamNum/TeamInjuryNum/TeamInjuryNum");

            mRuleBtn = mGo.FindByFullPath("Top/BtnInfo");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mRuleBtn, OnRuleBtnTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The avatar widget is created once per load and reused by every RefreshTargetInfo
            // call.
            UIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            // The loop scroll builds UIRallyDetailedInfoUnit cells from the template object and
            // calls RefreshMemberDetailed to fill each one.
            LoopScrollFactory.Create<UIRallyDetailedInfoUnit>(mLoopScrollRect, mUIRallyDetailedInfoUnit, RefreshMemberDetailed);
        }

        public void RefreshMember(List<UnionWarRallyMember> members, TargetInfoData rally, Logic.UnionMeta.RallyInvitePlayerType typ)
        {
            mRally = rally;
            mType = typ;
            // Clearing before the copy means a null members argument leaves an empty list, which
            // shows the empty-troop tip.
            mRallyMembers.Clear();

            if (members != null)
            {
                mRallyMembers.AddRange(members);
            }

            var count = mRallyMembers.Count;
            // totalCount is set before RefreshCells so the visible cells are refilled against the
            // new count.
            mLoopScrollRect.totalCount = count;
            mLoopScrollRect.RefreshCells();
            mGoEmptyTroopTips.SetActive(count == 0);
        }

        private void RefreshMemberDetailed(UIRallyDetailedInfoUnit unit, int index)
        {
            // An out-of-range index or a null entry leaves the cell unchanged instead of throwing.
            if (index < 0 || index >= mRallyMembers.Count)
                return;
            var member = mRallyMembers[index];
            if (member == null)
                return;

            // An entry with playerID 0 uses the single-argument refresh. Otherwise the row also
            // gets a flag that is true only for the first entry, plus the stored target and invite
            // type.
            if (member.playerID == 0)
            {
                unit.Refresh(member);
            }
            else
            {
                unit.Refresh(member, index == 0, mRally, mType);
            }
            // Cells are reused by the scroll, so the handlers are reassigned on every fill rather
            // than added.
            unit.onClickQuitBtn = OnClickQuitBtn;
            unit.onClickSetUpBtn = OnBtnSetUpTrigger;
            onRefreshMemberUnit?.Invoke(unit, member);
        }

        public void RefreshTargetInfo(TargetInfoData infoData, Vec3 expdTpPos = null, string targetName = "", bool? inExpdScene = null)
        {
            // The config normally comes from the unit type and type ID. A fortress structure owned
            // by a major city shows the wonder config of its owner instead.
            IUnitConfigBase cfg = UIHelper.GetUnitCfg(infoData.unitType, infoData.typeID);
            if (infoData.unitType == CUnitType.FortressStruct && infoData.ownerUnitType == CUnitType.MajorCity)
            {
                cfg = CUnitConfigWonder.I(infoData.ownerTypeID);//显示基地宝物信息
            }

            long sceneId = infoData.mailbox?.sceneId ?? 0;
            // An explicit inExpdScene wins. Otherwise the target counts as in the expedition scene
            // only when its mailbox scene ID is nonzero and equals the player's expedition scene;
            // a null mailbox gives 0 and so false.
            bool bInExpdScene = inExpdScene ?? (sceneId != 0 && sceneId == G.Player.GetMeta<ExpdMeta>().ExpdSceneID);
            // A portal position is derived only when none was passed in and the target is an
            // expedition unit type. The target's own portal ID is used if positive, otherwise the
            // nearest portal in the scene. A result of 0 or less leaves expdTpPos null.
            if (bInExpdScene && expdTpPos==null && CUnitType.ExpdUnitTypes.Contains(infoData.unitType))
            {
                var expdSceneID = G.Player.GetMeta<ExpdMeta>().ExpdSceneID;
                var tpUnitID = infoData.expdTpUnitID > 0 ? infoData.expdTpUnitID : Map.TroopUnitHelper.GetNearestExpdTpUnitID(expdSceneID);
                if (tpUnitID> 0)
                {
                    var unionMeta = G.Player.GetMeta<UnionMeta>();
                    if (unionMeta.ExpdTpUnitID == tpUnitID)
                    {
                        expdTpPos = new Vec3 { V3 = unionMeta.ExpdTpPos };
                    }
                    else
                    {
                        expdTpPos = new Vec3 { V3 = new Vector3(0, 0, -CConstCfg.Instance.ExpeditionPublicPortalDistance) };//公共之门
                    }
                }
            }

            // 目标名称
            switch (infoData.unitType)
            {
                // Name and avatar both come from the cached basic info of the owning player.
                case CUnitType.CITY://小队已创建的机甲无头像，id=2 的情况获取玩家缓存中的信息
                    UIHelper.ShowPlayerBasicCacheInfo(infoData.ownerID,
                        mGARBEZOTextTargetNam,
                        this.UIPlayerAvatar,
                        null);
                    break;
                case CUnitType.MONSTER:
                    // This cast needs the config of a MONSTER unit to be a CUnitConfigMonsterCfg;
                    // the name is the level text followed by the localized name.
                    var level = ((CUnitConfigMonsterCfg)cfg).Level;
                    mGARBEZOTextTargetNam.text = LocalizationMgr.Format("Text_Player_Lv", level) + LocalizationMgr.Get(cfg.Name);
                    this.UIPlayerAvatar.Show(new UIPlayerAvatar.CustomData(cfg.DKHead));
                    break;
                case CUnitType.Clone://联合战士分身
                    this.UIPlayerAvatar.Show(new UIPlayerAvatar.CustomData("DK_img_research_monsteravatar"));
                    mGARBEZOTextTargetNam.text = UIHelper.GetExpdMonsterName(targetName, false);
                    break;
                case CUnitType.EXPD_TILE:
                    this.UIPlayerAvatar.Show(new UIPlayerAvatar.CustomData("DK_Icon_expd_grid_head"));
                    // A null tile gives an empty name. A null targetPos skips this block and
                    // leaves the previous name text in place.
                    if (infoData.targetPos != null)
                    {
                        var tile = G.Player.GetMeta<ExpdMeta>().GetExpdConfig().GetTile(infoData.targetPos.V3);
                        mGARBEZOTextTargetNam.text = tile?.Name ?? "";
                    }
                    break;
                default:
                    // A non-empty targetName overrides the config name.
                    mGARBEZOTextTargetNam.text = string.IsNullOrEmpty(targetName) ? cfg.Name : targetName;
                    this.UIPlayerAvatar.Show(new UIPlayerAvatar.CustomData(cfg.DKHead));
                    break;
            }

            var modelDisPlay = UIHelper.GetAddComponent<ModelDisplayConfig>(mGoTargetModel);
            // Only the Clone case sets a material, so resetting it here lets every other case show
            // the model's default material.
            modelDisPlay.ChangeMaterial(null);//部队模型的特效说明未及时清空，暂进行恢复初始化
            // Union ships and expedition tiles show the separate ship model object; every other
            // type shows the target model. Each case turns one of the two on and the other off.
            switch (infoData.unitType)
            {
                case CUnitType.UNION_SHIP:
                    mGoTargetModel.SetActive(false);
                    mGoUnionShipModel.SetActive(true);
                    UIHelper.GetAddComponent<ModelDisplayConfig>(mGoUnionShipModel).DisplayKey = cfg.DKPrefab;
                    break;
                case CUnitType.CITY:
                    mGoUnionShipModel.SetActive(false);
                    mGoTargetModel.SetActive(true);
                    UIHelper.GetAddComponent<ModelDisplayConfig>(mGoTargetModel).DisplayKey = UIHelper.GetUnitDkPrefab(infoData);
                    break;
                case CUnitType.Clone:
                    mGoUnionShipModel.SetActive(false);
                    mGoTargetModel.SetActive(true);
                    modelDisPlay.DisplayKey = cfg.DKPrefab;
                    modelDisPlay.ChangeMaterial("DK_TroopCloneShadow");
                    break;
                case CUnitType.EXPD_TILE:
                    mGoTargetModel.SetActive(false);
                    mGoUnionShipModel.SetActive(true);
                    // Resolves skin to troop unit ID to troop config. A missing skin falls back to
                    // ID 0, and a null config leaves the ship model's previous display key.
                    var shipCfg = CUnitConfigTroop.I(CShipSkin.I(infoData.skinId)?.UnitTroopID ?? 0);
                    if (shipCfg != null)
                    {
                        UIHelper.GetAddComponent<ModelDisplayConfig>(mGoUnionShipModel).DisplayKey = shipCfg.DKPrefab;
                    }
                    break;
                default:
                    mGoUnionShipModel.SetActive(false);
                    mGoTargetModel.SetActive(true);
                    UIHelper.GetAddComponent<ModelDisplayConfig>(mGoTargetModel).DisplayKey = cfg.DKPrefab;
                    break;
            }
            // A null targetPos clears the coordinate and distance. A non-null expdTpPos switches
            // the coordinate format to the expedition form.
            if (infoData.targetPos != null)
            {
                mTargetCoordinate.text = UIHelper.GetUnitShowPosition(infoData.targetPos.V3, expdTpPos != null);
                // The distance text is derived from the target data and the portal position, which
                // may still be null here.
                mTargetDistance.text = UIHelper.RallyMetreToNauticalMile(infoData, expdTpPos);
            }
            else
            {
                mTargetCoordinate.text = "";
                mTargetDistance.text = "";
            }
        }



        /// <summary>
        /// Handles three cases. A future readyEndTs runs a countdown prefixed with the localized
        /// strDk. A past or equal readyEndTs stops the timer and shows the wait-teammate text. A
        /// null readyEndTs stops the timer and either hides the label when strDk is empty or shows
        /// strDk as given.
        /// </summary>
        public void RefreshRallyTime(long? readyEndTs, string strDk, Action endFunc = null)
        {
            if (readyEndTs != null)
            {
                mGARBEZOTextRallyState.gameObject.SetActive(true);
                if (readyEndTs <= GameTime.Time)
                {
                    // The timer is stopped before the static text is written, so a running
                    // countdown cannot overwrite it.
                    UIHelper.StopTiming(mGARBEZOTextRallyState);
                    mGARBEZOTextRallyState.text = "Text_Rally_Wait_Teammate";
                    return;
                }
                UIHelper.StartTiming
                    (mGARBEZOTextRallyState, readyEndTs.Value, onEnd: endFunc,
                    onUpdateFormat: (long p) => {
                        // Each countdown update renders the localized prefix followed by the
                        // formatted value that StartTiming passes in.
                        return LocalizationMgr.Get(strDk) + UIHelper.GetFormatTime(p, true, true, true);
                    });
            }
            else
            {
                // Also stops any countdown left from an earlier call before the label is hidden or
                // given static text.
                UIHelper.StopTiming(mGARBEZOTextRallyState);
                if (string.IsNullOrEmpty(strDk))
                {
                    mGARBEZOTextRallyState.gameObject.SetActive(false);
                }
                else
                {
                    mGARBEZOTextRallyState.gameObject.SetActive(true);
                    mGARBEZOTextRallyState.text = strDk;
                }
            }
        }

        public void RefreshSoldierNum(long soldierNum, long rallyCapacity)
        {
            // Shows the current soldier count over the rally capacity, both passed through the
            // same grouping formatter.
            mGARBEZOTextSoldierNum.text = UIHelper.ThreeDigitsCommaSeparated(soldierNum) + "/" + UIHelper.ThreeDigitsCommaSeparated(rallyCapacity);
        }

        public void RefreshPlayerNum(int playerNum, int maxPlayerNum)
        {
            // Only the maximum goes through the grouping formatter; the current player count is
            // printed as a plain integer.
            mGARBEZOTextPlayerNum.text = string.Format("{0}/{1}", playerNum, UIHelper.ThreeDigitsCommaSeparated(maxPlayerNum));
        }

        public void RefreshPowerNum(long powerNum)
        {
            mGARBEZOTextPowerNum.text = UIHelper.ThreeDigitsCommaSeparated(powerNum);
        }

        public void RefreshMinorHurtSoldierNum(bool bShow, long num = 0)
        {
            // The row is hidden when num is 0 even if bShow is true, but the text is still written
            // whenever bShow is true.
            mGoTeamInjuryNum.SetActive(bShow && num > 0);
            if (bShow)
            {
                mGARBEZOTextTeamInjuryNum.text = UIHelper.ThreeDigitsCommaSeparated(num);
            }
        }

        private void OnRuleBtnTrigger(GameObject go, PointerEventData data)
        {
            onClickRuleEvent?.Invoke();
        }

        /// <summary>
        /// Forwards the row's set-up button to the host, along with the row and the clicked object.
        /// </summary>
        private void OnBtnSetUpTrigger(UIRallyDetailedInfoUnit unit, GameObject obj)
        {
            onClickSetUpEvent?.Invoke(unit, obj);
        }

        /// <summary>
        /// Forwards the row's quit button to the host, along with the row and the clicked object.
        /// </summary>
        private void OnClickQuitBtn(UIRallyDetailedInfoUnit unit, GameObject obj)
        {
            onClickQuitEvent?.Invoke(unit, obj);
        }
    }
}
