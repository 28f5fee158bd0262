/*
 * Popup opened on a player in chat, anchored to the clicked element with an arrow. It offers the
 * player's profile, private chat, visiting, blocking, and a treaty skill aimed at that player.
 * OnShown positions the bubble, shows each button only if its function is unlocked, and shows the
 * skill list only for same-server players other than oneself.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using Framework;
using Const = GameCommon.Const;
using GARBEZO;
using Utils;
using UI;
using UnityEngine.EventSystems;

using UnityEngine.UI.Extensions;
using Text_Help = GARBEZO.Localization.LocalizationMgr;
namespace UI
{
    /// <summary>
    /// Filled by the opener; serverID decides whether the treaty skill applies, and isCrossServer
    /// hides the chat button.
    /// </summary>
    public class UIChatInteractionPopupData : UIData
    {
        public long playerID;
        public bool isCrossServer;
        public RectTransform clickRect;
        public ArrowDir arrowDir;
        public int serverID; 
    }

    public partial class UIChatInteractionPopup
    {
        UIHeroSkillUnit mUIHeroSkillReciprocalTreaty;

        protected override void OnShown()
        {
            base.OnShown();
            // Positioning runs asynchronously and is not awaited.
            mAutoFollowBubbleTipBG.DelayFollowPosition(Vector3.zero, Data.clickRect, Data.arrowDir).Forget();
            // Cross-server targets get no chat button, since StartPrivateChat also refuses them.
            mBtnBtnChat.SetActive(UIHelper.IsUnlock(Const.FunctionType.PrivateChat) && !Data.isCrossServer);
            mBtnBtnVisit.SetActive(UIHelper.IsUnlock(Const.FunctionType.Like));
            RefreshSkillList();
        }

        private void RefreshSkillList()
        {
            // The skill list stays hidden for players on another server and for oneself; otherwise
            // it shows only if the unit finds the configured skill.
            if (!Utils.M.IsSameServer(Logic.G.ServerID, Data.serverID) || Logic.G.PlayerID == Data.playerID)
            {
                mGoSkillList.SetActive(false);
                return;
            }

            bool isHaveSKill = mUIHeroSkillReciprocalTreaty.RefreshSkillByInfoID(GameCommon.Cfg.CConstCfg.Instance.SkillReciprocalTreatyID);
            mGoSkillList.SetActive(isHaveSKill);
        }

        private void OnBtnBtnOptTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowPlayerInfo(Data.playerID);
            CloseSelf();
        }

        private void OnBtnBtnVisitTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (Data == null || Data.playerID == Logic.G.PlayerID)
            {
                return;
            }
            
            // The ID is copied before CloseSelf, because the visit callback runs after the popup
            // has closed.
            var playerId = Data.playerID;
            
            CloseSelf();
            
            UIHelper.GoToVisitPlayerAsync(playerId, -1L, _ =>
            {
                var window = WndMgr.Get<UIChatInteractionPopup>();
                // The predicate is false only when another active popup now targets a different
                // player.
                return window == null || !window.IsActive || window.Data.playerID == playerId;
            }).Forget();
        }

        private void OnBtnBtnChatTrigger(GameObject go, PointerEventData data)
        {
            // Not awaited: the popup closes at once, while the lookup and panel opening finish
            // afterwards.
            UIChatHelper.StartPrivateChat(Data.playerID).Forget();
            CloseSelf();
        }

        private void OnBtnRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }
        
        private void OnBtnBtnBlockTrigger(GameObject arg0, PointerEventData arg1)
        {            
            UIHelper.ShowMsgBoxEither(null, "Text_ChatBlock_Confirm", null, () =>
            {
                // The mute request is sent only after confirmation, and the popup closes only if
                // its error code passes the check.
                if (UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.SocialMeta>().OnMutePlayerReq(Data.playerID, true)))
                {
                    CloseSelf();
                }
            });
        }



        private void OnBtnHeroSkillReciprocalTreaty(UIHeroSkillUnit skillUnit)
        {
            // Repeats the refresh-time guard before any skill request.
            if (!Utils.M.IsSameServer(Logic.G.ServerID, Data.serverID) || Logic.G.PlayerID == Data.playerID)
            {
                return;
            }

            var levelIdCfg = GameCommon.Cfg.CHeroSkill.I(skillUnit.SkillLevelId);
            
            // A skill still on cooldown shows its error and stops here, before any confirmation
            // dialog.
            if (Logic.G.Player.GetMeta<Logic.HeroMeta>().CheckSkillInCD(levelIdCfg.SkillId))
            {
                UIHelper.CheckErrorCode(GameCommon.ErrCode.ErrCodeHeroSkillInCD);
                return;
            }

            // The target is built before the dialog and captured by the confirm callback, which
            // reloads the skill config when run.
            var specialSkillInfo = new alteria.SpecialSkillExtraData()
            {
                targetPlayer = new alteria.EntityMailBox()
                {
                    serverId = Data.serverID,
                    id = Data.playerID
                }
            };

            UIHelper.ShowMsgBoxOptions(null, "Text_ReciprocalTreaty_Skill_Use_tip", () =>
            {
                var cfg = GameCommon.Cfg.CHeroSkill.I(skillUnit.SkillLevelId);
                UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.HeroMeta>().ReqUseSpecialSkill(skillUnit.HeroId, cfg.SkillId,
                    specialSkillInfo));
            });
        }

    }
}
