/*
 * A window shown while visiting another player's home. On show it fills the name, level and avatar
 * from the visit data, and it shows a like unit only when the like function is unlocked and both
 * players are on the same server. It also logs the visit with the player ID. The thumbs-up helper
 * obtained on show is checked to send likes when the window hides, and tapping the avatar opens
 * that player's info.
 */
using System.Collections.Generic;
using GARBEZO;
using GameCommon;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameEvent;
using GameState;
using alteria;

namespace UI
{
    [Identifier(-20395727)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Player/UIPlayerVisit.prefab", "Window")]
    public class UIPlayerVisit : UIBase<UIPlayerVisitData>
    {
        #region auto generate
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoUIThumbsUpUnit;
        protected GARBEZOText mTextPlayerName;
        protected GARBEZOText mTextPlayerLevel;
        protected GameObject mBtnReturn;
        void OnAutoLoad()
        {
            mGoUIPlayerAvatar = GameObject.FindByFullPath("content/VisitPlayer/UIPlayerAvatar");
            mGoUIThumbsUpUnit = GameObject.FindByFullPath("content/VisitPlayer/UIThumbsUpUnit");
            mTextPlayerName = GameObject.GetComponent<GARBEZOText>("content/VisitPlayer/PlayerName");
            mTextPlayerLevel = GameObject.GetComponent<GARBEZOText>("content/VisitPlayer/Level/Txt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, gameObject, "content/Return", OnBtnReturnTrigger, out mBtnReturn );
        }
        #endregion

        private UIPlayerAvatar mPlayerAvatar;
        private UIThumbsUpUnit mThumbsUpUnit;
        private UIThumbsUpHelper mThumbsUpHelper;

        /// <summary>
        /// Visited player's ID; 0 means no data was loaded, which makes the avatar click do
        /// nothing.
        /// </summary>
        private long mPlayerId;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mThumbsUpUnit = new UIThumbsUpUnit(mGoUIThumbsUpUnit);
          
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Reset on each show so an ID from an earlier visit is not reused when the new data is
            // missing.
            mPlayerId = 0;
            UIPlayerVisitData playerVisitData = Data;
            if (playerVisitData != null)
            {
                var data = playerVisitData.visitOtherHomeData;
                if (data != null && data.PlayerCacheInfo != null)
                {
                    var playerData = playerVisitData.visitOtherHomeData.PlayerCacheInfo;
                    var basicInfo = playerData.BasicInfo;
                    mPlayerId = basicInfo.playerID;
                    // Helper keyed by the visited player and seeded with the visitor like count;
                    // the like unit uses it, and OnHidden checks it.
                    mThumbsUpHelper = UIThumbsUpHelper.Get(basicInfo.playerID, basicInfo.visitorThumbsUpCount);
                    mTextPlayerName.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Visit_Player_Name", playerData.playerName);
                    mTextPlayerLevel.text = $"{playerData.playerLevel}";
                    mPlayerAvatar.Show(playerData.BasicInfo);
                    var basicMeta = Logic.G.Player.GetMeta<Logic.BasicMeta>();
                    int curServerId = basicMeta.ServerID;
                    if (UIHelper.IsUnlock(GameCommon.Const.FunctionType.Like)&& Utils.M.IsSameServer(curServerId, playerData.serverID))
                    {
                        mGoUIThumbsUpUnit.SetActive(true);
                        mThumbsUpUnit.Set(mThumbsUpHelper, VisitThumbsUpType.Normal);
                    }
                    else
                    {
                        mGoUIThumbsUpUnit.SetActive(false);
                    }
                    // Traces the visit with the player ID as its only parameter.
                    Dictionary<string, string> _params = new Dictionary<string, string> { { "playerID", mPlayerId.ToString() } };
                    Singleton<SdkManager>.Instance.TraceApplicationLog("playerVisit", _params);
                }
                
               
            }
        
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Removing before adding keeps a single subscription even if registration runs more
            // than once.
            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            mPlayerAvatar.OnClick += OnPlayerHeadClicked;
        }

        protected override void UnregisterEvent()
        {
            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        private void OnPlayerHeadClicked() {
            if (mPlayerId > 0)
            {
                UIHelper.ShowPlayerInfo(mPlayerId);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Null-conditional because OnShown may have skipped creating the helper when data was
            // missing.
            mThumbsUpUnit?.Hide();
            mThumbsUpHelper?.CheckSendThumbsUp();
        }

        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
