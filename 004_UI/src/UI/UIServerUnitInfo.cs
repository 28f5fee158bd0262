/*
 * Info window for a server unit on the server map, whose window data carries the scene unit. On
 * show it reads the server bubble component from that unit and, if one exists, fills the server id
 * name, map name, segment name and icon, and the best-union block. It then starts an async fetch
 * of the server's record cache to fill the score and win counts later. Each button handler reads
 * the bubble component again at click time. It uses that component's ids to open the union info,
 * cross-server battle log or kvk log windows; the info button opens the segment rules window.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using GARBEZO;
    using GARBEZO.UI;
    using System;
    using Cysharp.Threading.Tasks;
    using GameCommon.Pool;

    [UIDescribe("Assets/Res/UI/Prefab/ServerMap/UIServerUnitInfo.prefab", "Window", UILabel.Window)]
    [GameCommon.Identifier(-2060946241)]
    public class UIServerUnitInfo : UIBase<UIServerUnitInfoData>
    {
        /// Root/Top/1stGuildInfo
        protected GameObject mGo1stGuildInfo;

        /// Root/Top/1stGuildInfo/Text/Guild/UIAllianceSymbolUnit
        protected GameObject mGoUIAllianceSymbolUnit;

        /// Root/Top/ServerID
        protected GARBEZOText mTextServerID;

        /// Root/Top/1stGuildInfo/Text/Guild/Title
        protected GARBEZOText mTextUnionName;

        /// Root/Top/Segment/Icon
        protected GARBEZOImage mImageRankIcon;

        /// Root/Top/Segment/Text
        protected GARBEZOText mTextRankName;

        /// Root/InfoArea/CrossServerWin/Text/Num
        protected GARBEZOText mTextInvadeWinNum;

        /// Root/InfoArea/KVKWin/Text/Num
        protected GARBEZOText mTextKvkWinNum;

        /// Root/Top/ServerName
        protected GARBEZOText mTextServerName;

        /// Root/Top/Text (1)
        protected GARBEZOText mTextScore;

        /// Root/Top/1stGuildInfo/Btn
        protected GameObject mBtnUnionInfo;

        /// Root/Btns/Btn_CrossServerLog
        protected GameObject mBtnInvadeRecord;

        /// Root/Btns/Btn_KVKLog
        protected GameObject mBtnKvkRecord;

        /// Root/Top/BtnInfo
        protected GameObject mBtnRankIntro;

        void OnAutoLoad()
        {
            mGo1stGuildInfo = GameObject.FindByFullPath("Root/Top/1stGuildInfo");
            mGoUIAllianceSymbolUnit = GameObject.FindByFullPath("Root/Top/1stGuildInfo/Text/Guild/UIAllianceSymbolUnit");
            mTextServerID = GameObject.GetComponent<GARBEZOText>("Root/Top/ServerID");
            mTextUnionName = GameObject.GetComponent<GARBEZOText>("Root/Top/1stGuildInfo/Text/Guild/Title");
            mImageRankIcon = GameObject.GetComponent<GARBEZOImage>("Root/Top/Segment/Icon");
            mTextRankName = GameObject.GetComponent<GARBEZOText>("Root/Top/Segment/Text");
            mTextInvadeWinNum = GameObject.GetComponent<GARBEZOText>("Root/InfoArea/CrossServerWin/Text/Num");
            mTextKvkWinNum = GameObject.GetComponent<GARBEZOText>("Root/InfoArea/KVKWin/Text/Num");
            mTextServerName = GameObject.GetComponent<GARBEZOText>("Root/Top/ServerName");
            mTextScore = GameObject.GetComponent<GARBEZOText>("Root/Top/Text (1)");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/1stGuildInfo/Btn", OnBtnUnionInfoTrigger, out mBtnUnionInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btns/Btn_CrossServerLog", OnBtnInvadeRecordTrigger, out mBtnInvadeRecord);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btns/Btn_KVKLog", OnBtnKvkRecordTrigger, out mBtnKvkRecord);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/BtnInfo", OnBtnRankIntroTrigger, out mBtnRankIntro);

        }

        /// <summary>
        /// Alliance symbol widget, created once in OnLoad on the symbol node and passed to the
        /// union helper on each refresh.
        /// </summary>
        UIAllianceSymbolUnit mAllianceSymbolUnit;

        /// <summary>
        /// 初始化及自动加载
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mAllianceSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);

        }

        protected override void OnShown()
        {
            base.OnShown();

            // Without a bubble component nothing is refreshed, and the texts keep whatever they
            // showed before.
            var serverBubbleComp = Data.unit.GetComponent<Render.Scene.ServerBubbleComp>();
            if (serverBubbleComp != null)
            {
                Refresh(serverBubbleComp.Data);
            }
        }

        void Refresh(alteria.ServerBubble bubble)
        {
            mTextServerID.text = UIHelper.GetServerName(bubble.serverInfo.serverID);
            mTextServerName.text = bubble.serverInfo.serverMapName;

            // If no config row matches the server's level, the segment name and icon are left
            // unchanged.
            var cfg = GameCommon.Cfg.CServerSegment.I(bubble.serverInfo.level);
            if(cfg != null)
            {
                mTextRankName.text = cfg.Name;
                UIHelper.SetImageWithDisplayKey(mImageRankIcon, cfg.DKIcon);
            }

            // A best union id of 0 is taken as "no best union", and the whole guild block is
            // hidden.
            if(bubble.serverInfo.bestUnionID != 0)
            {
                mGo1stGuildInfo.SetActive(true);
                UIHelper.ShowUnionBasicCacheInfo(bubble.serverInfo.bestUnionID, mTextUnionName, mAllianceSymbolUnit);
            }
            else
            {
                mGo1stGuildInfo.SetActive(false);
            }

            // Forget runs the fetch without awaiting it, so Refresh returns before the score and
            // win counts arrive. The token from GetCancellationTokenOnHide is passed through to
            // the cache request.
            ShowCacheInfoAsync(bubble.serverInfo.serverID, GetCancellationTokenOnHide()).Forget();
        }

        async UniTaskVoid ShowCacheInfoAsync(int serverID, System.Threading.CancellationToken cancellationToken)
        {
            // The pooled set is returned when the using block ends. It only needs the "basic" key
            // to request the basic section of the record cache.
            using(HashSetPool<string>.Get(out var extraKeys))
            {
                extraKeys.Add("basic");

                var recordCache = await Logic.G.Player.GetMeta<Logic.SceneMeta>().GetServerRecordCacheAsync(serverID, extraKeys, cancellationToken);
                // A null cache or missing basic info leaves the score and win-count texts
                // unchanged.
                var basicInfo = recordCache?.BasicInfo;
                if(basicInfo != null)
                {
                    // The score is inserted into a localized string, while the win counts are
                    // shown as plain numbers.
                    mTextScore.text = GARBEZO.Localization.LocalizationMgr.Format("Text_ServerUnitInfo_SegmentPoint", basicInfo.score.ToString());
                    mTextInvadeWinNum.text = basicInfo.invadeWinnerCount.ToString();
                    mTextKvkWinNum.text = basicInfo.kvkWinnerCount.ToString();
                }
            }
        }




        /// <summary>
        /// Opens union info for the server's best union. The button lives inside the guild block,
        /// which is hidden when the id is 0.
        /// </summary>
        void OnBtnUnionInfoTrigger(GameObject go, PointerEventData data)
        {
            var serverBubbleComp = Data.unit.GetComponent<Render.Scene.ServerBubbleComp>();
            if (serverBubbleComp != null)
            {
                UIHelper.ShowUnionInfo(serverBubbleComp.Data.serverInfo.bestUnionID, serverBubbleComp.Data.serverInfo.serverID);
            }
        }  
        /// <summary>
        /// Opens the segment rules window with no data; that window always starts at its first
        /// group.
        /// </summary>
        void OnBtnRankIntroTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIServerRuleTips>();
        }
        /// <summary>
        /// Passes only the server id to the cross-server battle log window.
        /// </summary>
        void OnBtnInvadeRecordTrigger(GameObject go, PointerEventData data)
        {
            var serverBubbleComp = Data.unit.GetComponent<Render.Scene.ServerBubbleComp>();
            if (serverBubbleComp != null)
            {
                var serverID = serverBubbleComp.Data.serverInfo.serverID;
                WndMgr.Show<UIServerCrossBattlerLog>(new UIServerCrossBattlerLogData(){ serverID = serverID});
            }
        }
        /// <summary>
        /// Passes only the server id to the kvk battle log window.
        /// </summary>
        void OnBtnKvkRecordTrigger(GameObject go, PointerEventData data)
        {
            var serverBubbleComp = Data.unit.GetComponent<Render.Scene.ServerBubbleComp>();
            if (serverBubbleComp != null)
            {
                var serverID = serverBubbleComp.Data.serverInfo.serverID;
                WndMgr.Show<UIKvkBattleLog>(new UIKvkBattleLogData(){ serverID = serverID});
            }
        }
    }
}
