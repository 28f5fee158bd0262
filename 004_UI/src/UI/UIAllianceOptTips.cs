/*
 * A popup for one alliance member, anchored at a given transform. It lists the operations the
 * local player may perform on that member and shows the member's avatar and, when allowed, a
 * reciprocal treaty skill. OnLoad wires the row callback and the skill click once. Each show
 * clears and rebuilds the operation list from the viewer's and the target's ranks, sizes the
 * button group to that list, and starts an avatar load that is cancelled on hide. Each button row
 * gets its operation, the member, and CloseSelf as its callback. The popup also closes when the
 * player leaves the union.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using UnityEngine;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine.EventSystems;
    using alteria;
    using Cysharp.Threading.Tasks;
    using GameCommon;
    using Utils;
    using GameCommon.Cfg;
    using GameCommon.Const;
    using Logic;
    using GameEvent;

    /// <summary>
    /// Input for the popup: the member to act on, the transform whose position the popup moves to,
    /// and whether the member belongs to another union, which limits the list to member info.
    /// </summary>
    public class UIAllianceOptTipsData : UIData
    {
        public UnionPlayer UnionPlayer;
        public Transform TargetTrans;
        public bool IsOtherUnionMember;
    }

    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceOptTips.prefab", "Window", UILabel.NONE)]
    [Identifier(-164760728)]
    public class UIAllianceOptTips : UIBase<UIAllianceOptTipsData>
    {
        protected GameObject mGoContBtn;
        protected GameObject mGoRoot;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoSkillList;
        protected GameObject mGoUIHeroSkillUnit;
        protected GameObject mGoCont;
        protected ChildGroupController mChildGroupCtr;
        private UIPlayerAvatar mPlayerAvatar;
        private UIHeroSkillUnit mUIHeroSkillReciprocalTreaty;
        /// <summary>
        /// Operation types in display order, stored as int; OnRefreshBar reads row i from index i.
        /// </summary>
        private List<int> mOptList = new List<int>();

        // Automatic code generation tag. 
        // Do not modify this method manually!===AutoAgent==
        protected override void OnLoad()
        {
            this.OnAutoLoad();
            this.mPlayerAvatar = this.WidgetContainer.AddSingle<UIPlayerAvatar>(this.mGoUIPlayerAvatar);
            // Each button row is filled by OnRefreshBar with the operation at the same index.
            this.mChildGroupCtr.AddRefreshBarEvent<UIAllianceOptBtn>(this.OnRefreshBar);
            this.mUIHeroSkillReciprocalTreaty = this.WidgetContainer.AddSingle<UIHeroSkillUnit>(this.mGoUIHeroSkillUnit);
            this.mUIHeroSkillReciprocalTreaty.OnClickHeroSkill = OnBtnHeroSkillReciprocalTreaty;
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, this.CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            // Moves the content to the anchor's world position so the popup appears over the
            // clicked element.
            this.mGoCont.GetComponent<RectTransform>().position = this.Data.TargetTrans.position;
            // The list is a field kept across shows, so it is cleared before rebuilding; otherwise
            // entries from an earlier show would remain.
            mOptList.Clear();
            UpdateOptBtn();
            // The row count must match mOptList, since OnRefreshBar indexes into it.
            this.mChildGroupCtr.RefreshChildCount(mOptList.Count);
            // The token is cancelled when the window hides, and the result is checked against the
            // member currently shown.
            OnReceivePlayerCache(Data.UnionPlayer.playerID, this.GetCancellationTokenOnHide()).Forget();
            RefreshSkillList();
        }
        
        private void RefreshSkillList()
        {
            // The skill is hidden for a member on another server and for the local player.
            // Otherwise its visibility follows what the skill unit reports for the configured
            // skill.
            if (!M.IsSameServer(G.ServerID, Data.UnionPlayer.serverId) || G.PlayerID == Data.UnionPlayer.playerID)
            {
                this.mGoSkillList.SetActive(false);
            }
            else
            {
                var show = mUIHeroSkillReciprocalTreaty.RefreshSkillByInfoID(CConstCfg.Instance.SkillReciprocalTreatyID);
                this.mGoSkillList.SetActive(show);
            }
        }

        private async UniTaskVoid OnReceivePlayerCache(long playerID, CancellationToken cancellationToken)
        {
            PlayerCacheInfoNew cache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerID, null, false, cancellationToken);
            // Ignores a missing cache, an unloaded avatar, or a result for a member other than the
            // one now shown, e.g. after the popup was reopened for someone else.
            if (cache == null || this.mPlayerAvatar == null || Data?.UnionPlayer?.playerID != playerID)
            {
                return;
            }
            mPlayerAvatar.Show(cache.BasicInfo);
            // The skill list is refreshed again once the cache has arrived.
            RefreshSkillList();
        }
        
        private void OnBtnHeroSkillReciprocalTreaty(UIHeroSkillUnit skillUnit)
        {
            // Uses the same guard as RefreshSkillList, so a click can't use the skill on a member
            // of another server or on oneself.
            if (!M.IsSameServer(G.ServerID, Data.UnionPlayer.serverId) || G.PlayerID == Data.UnionPlayer.playerID)
            {
                return;
            }
            var cfg = CHeroSkill.I(skillUnit.SkillLevelId);
            var hm = G.Player.GetMeta<HeroMeta>();
            // A skill on cooldown reports an error and the confirmation box is not opened.
            if (hm.CheckSkillInCD(cfg.SkillId))
            {
                UIHelper.CheckErrorCode(ErrCode.ErrCodeHeroSkillInCD, true);
                return;
            }
            // Targets the member by server id and player id.
            SpecialSkillExtraData specialSkillInfo = new SpecialSkillExtraData {
                targetPlayer = new EntityMailBox{
                    serverId =Data.UnionPlayer.serverId,
                    id = Data.UnionPlayer.playerID
                },
            };
            UIHelper.ShowMsgBoxOptions(null, "Text_ReciprocalTreaty_Skill_Use_tip",
                    () =>
                    {
                        // The config is looked up again at the moment the player confirms.
                        var cfg = CHeroSkill.I(skillUnit.SkillLevelId);
                        ErrorCode invokeErrorCode = G.Player.GetMeta<HeroMeta>().ReqUseSpecialSkill(skillUnit.HeroId, cfg.SkillId, specialSkillInfo);
                        UIHelper.CheckErrorCode(invokeErrorCode);
                    });


        }

        private void UpdateOptBtn()
        {
            // Member info always comes first; for a member of another union it is the only option.
            mOptList.Add((int)AllianceMemberOptType.MEMBER_INFO);
            if (Data.IsOtherUnionMember)
            {
                return;
            }

            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            bool isOwnLeader = unionMeta.IsOwnLeader;
            // True when the target is the union's leader; false if UnionInfo is null.
            bool isOtherLeader = unionMeta.UnionInfo?.leaderID == Data.UnionPlayer.playerID;
            // 自己不是盟主且对方是盟主
            if (isOwnLeader == false && isOtherLeader == true)
            {
                mOptList.Add((int)AllianceMemberOptType.Impeach);
            }
            
            // Class ID 4 on the viewer and on the target selects the branches below. For example,
            // a class 4 viewer looking at a class 4 target or at the leader gets only the like
            // option after member info.
            bool isOwnOtherLeader = unionMeta.ClassID == 4;
            bool isTargetOtherLeader = Data.UnionPlayer.classCfgID == 4;
            
            // 自己是副盟主，对方是副盟主或盟主
            if (isOwnOtherLeader && (isTargetOtherLeader || isOtherLeader == true))
            {
                if (UIHelper.IsUnlock(FunctionType.Like))
                {
                    mOptList.Add((int)AllianceMemberOptType.SendLike);
                }
                return;
            }
            
            // 自己是盟员
            if (isOwnOtherLeader == false && isOwnLeader == false)
            {
                if (UIHelper.IsUnlock(FunctionType.Like))
                {
                    mOptList.Add((int)AllianceMemberOptType.SendLike);
                }
                return;
            }

            // 自己是盟主并且对方是副盟主
            if (isOwnLeader && isTargetOtherLeader)
            {
                // For example, a leader viewing a class 4 target gets member info, DISMISS,
                // TRANSFER, KICK, and the like option if it is unlocked.
                mOptList.Add((int)AllianceMemberOptType.DISMISS);
            }
            else
            {
                // Reached in two cases: a leader viewing a target not of class 4, or a class 4
                // viewer whose target is neither class 4 nor the leader. For example, a class 4
                // viewer with a class 3 target gets UP, Down, KICK, and the like option if it is
                // unlocked.
                mOptList.Add((int)AllianceMemberOptType.UP);
                
                // Class 1 gets no Down option, so OpDown never requests class 0.
                if (Data.UnionPlayer.classCfgID != 1)
                {
                    mOptList.Add((int)AllianceMemberOptType.Down);
                }
            }

            // Transfer is added only for the leader.
            if (isOwnLeader)
            {
                mOptList.Add((int)AllianceMemberOptType.TRANSFER);
            }
            
            mOptList.Add((int)AllianceMemberOptType.KICK);
            if (UIHelper.IsUnlock(FunctionType.Like))
            {
                mOptList.Add((int)AllianceMemberOptType.SendLike);
            }
        }

        private void OnRefreshBar(int index, UIAllianceOptBtn model)
        {
            // CloseSelf is each row's callback, so an operation that completes closes the popup.
            model.Refresh(mOptList[index], Data.UnionPlayer, this.CloseSelf);
        }

        private void OnAutoLoad()
        {
            this.mGoContBtn = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/Cont/Root/Grid/ContBtn");
            this.mGoRoot = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/Cont/Root");
            this.mGoUIPlayerAvatar = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/Cont/Root/UIPlayerAvatar");
            this.mGoSkillList = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/Cont/Root/SkillList");
            this.mGoUIHeroSkillUnit = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/Cont/Root/SkillList/UIHeroSkillUnit");
            this.mGoCont = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/Cont");
            this.mChildGroupCtr = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "Animation/Cont/Root/Grid");
        }
        // ===AutoAgent==Automatic code generation tag. End!
    }
}
