/*
 * Fills the header of a chat message with one of three exclusive groups: a system badge, an NPC
 * head and name, or a player block. The player block holds an avatar, name, title or VIP tag and
 * an activity icon. RefreshPlayerInfo picks the group. For another player it shows placeholder
 * data and fills the real values in a callback from the player cache. For the local player it
 * reads the player's own metas directly. The message and the server data stored on the way are
 * read later by OnClickHead to open the interaction popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;

namespace UI
{
    /// <summary> 聊天玩家头像名字组 </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIContentPlayerInfoUnit.prefab")]
    public class UIContentPlayerInfoUnit : UIWidget
    {
        /// <summary>
        /// Kept from the last RefreshPlayerInfo call so that a click on the head can find the
        /// sender.
        /// </summary>
        Logic.ChatMessagePackage message;
        UIPlayerAvatar mAvatar;
        PlayerTitleItem mTitleItem;
        /// <summary>
        /// Both are written during the info refresh and passed into the interaction popup when the
        /// head is clicked.
        /// </summary>
        bool mIsCrossServer;
        int mPlayerServerID;
        GameObject mGoPlayerHead;
        GameObject mGoVip;
        GameObject mGoSystem;
        GameObject mGoPlayer;
        GameObject mGoPlayerTitleItem;
        GameObject mGoAI;
        GARBEZOText mGARBEZOTextPlayerName;
        GARBEZOText mGARBEZOTextTxtVip;
        GARBEZOImage mGARBEZOImageIcon;
        GARBEZOText mGARBEZOTextName;
        GARBEZOText mGARBEZOTextName1;
        GARBEZOImage mGARBEZOImageIcon1;
        GARBEZOImage mGARBEZOImageActvIcon;

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The avatar widget is attached to the head object, and its click is routed to
            // OnClickHead.
            mAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
            mAvatar.OnClick += OnClickHead;
            mTitleItem = new PlayerTitleItem(mGoPlayerTitleItem);
        }

        void ShowPlayerBasicInfo(long playerID, bool showServerName)
        {
            // Reset first, because for other players only the cache callback sets it again. A
            // click before that callback reports the player as not cross-server.
            mIsCrossServer = false;
            mGARBEZOImageActvIcon.gameObject.SetActive(false);
            
            if (playerID != Logic.G.PlayerID)  //别人的信息
            {
                // An empty avatar shows until the cache callback supplies the real basic info.
                mAvatar.Show(UIPlayerAvatar.EmptyCustomData);
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(playerID, mGARBEZOTextPlayerName, null, null, null, "", true, playerCache =>
                {
                    SetNameText(UIChatHelper.FormatPlayerNameInSocialByUnifyInfo(playerCache, showServerName));
                    mAvatar.Show(playerCache.BasicInfo);
                    mIsCrossServer = playerCache.IsCrossServer;
                    mPlayerServerID = playerCache.BasicInfo.serverID;
                    // VIP counts as active only while vipExpireTime is later than the current
                    // GameTime.
                    RefreshTitleWithVip(
                        playerCache.BasicInfo.titleID, 
                        playerCache.BasicInfo.titleExpireTime, 
                        playerCache.BasicInfo.vipExpireTime > GameTime.Time, 
                        playerCache.BasicInfo.vipLevel, 
                        playerCache.BasicInfo.showVip);
                    RefreshActvIcon(playerCache.BasicInfo.chatActivityCfgIds);
                });
            }
            else   //自己信息自己的头像需实时刷新
            {
                // The local player's data is read directly, with no cache callback, so it reflects
                // current state.
                SetNameText(UIChatHelper.FormatSelfPlayerNameInSocial(showServerName));
                mAvatar.Show(Logic.G.PlayerID);
                mPlayerServerID = Logic.G.ServerID;
                var title = Logic.G.Player.GetMeta<Logic.TitleMeta>();
                var curTitleID = title.CurTitleID;
                var titleExpireTime = title.GetTitleExpireTime(curTitleID);
                var vip = Logic.G.Player.GetMeta<Logic.VipMeta>();
                RefreshTitleWithVip(
                    curTitleID, 
                    titleExpireTime, 
                    vip.Activated,
                    vip.Level,
                    vip.ShowVipIcon);
                // The pooled list goes back to the pool when this block's scope ends, after
                // RefreshActvIcon has read it.
                using var _ = ListPool<int>.Get(out var activityCfgIds);
                Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetAllActivityVisitCfgIds(activityCfgIds);
                RefreshActvIcon(activityCfgIds);
            }
        }

        void RefreshActvIcon(List<int> activityCfgIds)
        {
            // Hidden first, so an empty list leaves no icon.
            mGARBEZOImageActvIcon.gameObject.SetActive(false);
            if (activityCfgIds.Count <= 0)
                return;

            // Made visible before the config checks. If a later lookup fails, the object stays
            // visible with whatever sprite it already had.
            mGARBEZOImageActvIcon.gameObject.SetActive(true);
            var actvID = activityCfgIds[0];
            // Only the first activity id is examined, and the sprite changes only when that
            // activity's type is 56.
            if (CActvOnline.I(actvID).ActvType != 56)
                return;
            
            var actvVisitPackCfg = CActvVisitPack.I(actvID);
            if (actvVisitPackCfg == null)
                return;
            var ActvVisitIcon = CPack.I(actvVisitPackCfg.PackID);
            if (ActvVisitIcon == null)
                return;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageActvIcon, ActvVisitIcon.Icon);
        }

        void RefreshTitleWithVip(int titleId, long expireTime, bool activated, int vipLevel, bool showVip = true)
        {
            // When a title id is set and IsTitleExpire returns true for its expire time, the title
            // is shown and the VIP tag hidden. Otherwise the title is hidden and the VIP tag shows
            // only if both activated and showVip are true.
            if (titleId > 0 && Logic.TitleMeta.IsTitleExpire(expireTime))
            {
                mTitleItem.Show();
                mTitleItem.Refresh(titleId);
                mGoVip.SetActive(false);
            }
            else
            {
                mTitleItem.Hide();
                mGoVip.SetActive(activated && showVip);
                // The VIP level text is set even when the tag is hidden.
                mGARBEZOTextTxtVip.text = LocalizationMgr.Format("Text_Vip_lv", vipLevel);
            }
        }
        
        public void RefreshPlayerInfo(Logic.ChatMessagePackage _message)
        {
            Show();
            message = _message;
            // System messages hide the player block and show either the NPC group or the generic
            // system group, never both.
            if (message.IsSystem)
            {
                mGoPlayer.SetActive(false);
                if (message.IsNpc)
                {
                    mGoSystem.SetActive(false);
                    mGoAI.SetActive(true);
                    var npcID = message.payloadPackage.NpcID;
                    // An unknown NPC id falls back to an empty key for both name and head image.
                    mGARBEZOTextName1.text = LocalizationMgr.GetText(CNPC.I(npcID)?.name ?? "");
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon1, CNPC.I(npcID)?.HeadImg ?? "");
                }
                else
                {
                    mGoAI.SetActive(false);
                    mGoSystem.SetActive(true);
                    mGARBEZOTextName.text = LocalizationMgr.GetText("Text_Chat_system_message");
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, "DK_img_cm_youjianjiemian_zhandoubaogao_xitongtubiao");
                }
                
                return;
            }

            mGoAI.SetActive(false);
            mGoSystem.SetActive(false);
            mGoPlayer.SetActive(true);
            var playerID = message.PlayerID;
            // With no valid sender id the player block stays visible but keeps whatever it showed
            // before.
            if (playerID <= 0)
            {
                return;
            }
            
            // The channel id, read as a room name, decides whether names include the server name.
            var room = (Logic.ChatRoomName)message.GetChannelID();
            ShowPlayerBasicInfo(playerID, room.IsCrossServerChat());
            
        }

        void SetNameText(string name)
        {
            mGARBEZOTextPlayerName.text = name ?? "";
        }

        void OnClickHead()
        {
            if (message == null)
            {
                return;
            } 

            var playerID = message.PlayerID;
            // No popup opens for the local player or for an invalid sender id.
            if (playerID <= 0 || playerID == Logic.G.PlayerID) {
                return;
            }

            WndMgr.Show<UIChatInteractionPopup>(new UIChatInteractionPopupData()
            {
                playerID = playerID,
                arrowDir = ArrowDir.Left,
                clickRect = mGoPlayerHead.transform as RectTransform,
                isCrossServer = mIsCrossServer,
                serverID = mPlayerServerID
            });
        }

        public UIContentPlayerInfoUnit()
        {
        }

        public UIContentPlayerInfoUnit(GameObject go)
        {
            base.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoPlayerHead = mGo.FindByFullPath("sp_bk/Head_k1");
            mGoVip = mGo.FindByFullPath("sp_bk/NameWhole/Name/Vip");
            mGoSystem = mGo.FindByFullPath("System");
            mGoPlayer = mGo.FindByFullPath("sp_bk");
            mGoPlayerTitleItem = mGo.FindByFullPath("sp_bk/NameWhole/Name/PlayerTitleItem");
            mGoAI = mGo.FindByFullPath("AI");
            mGARBEZOTextPlayerName = mGo.GetComponent<GARBEZOText>("sp_bk/NameWhole/Name/name");
            mGARBEZOTextTxtVip = mGo.GetComponent<GARBEZOText>("sp_bk/NameWhole/Name/Vip/txt_Vip");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("System/Head/Mask/Icon");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("System/name");
            mGARBEZOTextName1 = mGo.GetComponent<GARBEZOText>("AI/name");
            mGARBEZOImageIcon1 = mGo.GetComponent<GARBEZOImage>("AI/Head/Icon");
            mGARBEZOImageActvIcon = mGo.GetComponent<GARBEZOImage>("sp_bk/NameWhole/Name/ActvIcon");
        }
    }
}
