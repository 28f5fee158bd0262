/*
 * Fills one server label on the server map from a ServerBubble and shows it. OnLoad must run
 * before Show, because Show writes through the node references that OnAutoLoad resolves from the
 * prefab. The server name, the server id and the union nickname all get one shared color, chosen
 * by whether the bubble is the player's own server.
 */
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/ServerMap/UIServerInfoLable.prefab")]
    public class UIServerBubbleInfo : HUDUIElement
    {
        #region FrameWork Auto Generate
        //===================================================
        //        !!!Attention!!!
        //===================================================

        private GameObject mGoUnion;
        private GARBEZOText mTextUnionName;
        private GARBEZOText mTextRankName;
        private GARBEZOImage mImageRankIcon;
        private GARBEZOText mTextServerID;
        private GARBEZOText mTextServerName;

        #region Constructor
        public UIServerBubbleInfo()
        {
        }

        public UIServerBubbleInfo(GameObject go)
        {
            GameObject = go;
        }
        #endregion

        private void OnAutoLoad()
        {
            mGoUnion = mGo.FindByFullPath("Root/Content/Info/Server1stGuildInfo");
            mTextUnionName = mGo.GetComponent<GARBEZOText>("Root/Content/Info/Server1stGuildInfo/GuildTotalName");
            mTextRankName = mGo.GetComponent<GARBEZOText>("Root/Content/ServerSegment/GuildTotalName");
            mImageRankIcon = mGo.GetComponent<GARBEZOImage>("Root/Content/ServerSegment/Icon");
            mTextServerID = mGo.GetComponent<GARBEZOText>("Root/Content/Info/ServerInfo/ServerID");
            mTextServerName = mGo.GetComponent<GARBEZOText>("Root/Content/Info/ServerInfo/ServerName");
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Show(alteria.ServerBubble data)
        {
            Show();
            // Both hex strings are passed to AddColor. The first is used when IsSameServer holds
            // for the current ServerID and the bubble's server, so the player's own server gets a
            // different color in every colored field below.
            string rankColor = Utils.M.IsSameServer(Logic.G.ServerID, data.serverInfo.serverID) ? "1BFF00FF" : "FFFFFFFF";
            mTextServerName.text = UIHelper.AddColor(data.serverInfo.serverMapName, rankColor);
            mTextServerID.text = UIHelper.AddColor(UIHelper.GetServerName(data.serverInfo.serverID), rankColor);
            var rankCfg = GameCommon.Cfg.CServerSegment.I(data.serverInfo.level);
            // When no segment config comes back for the level, the rank name and icon keep their
            // previous values rather than being cleared.
            if (rankCfg != null)
            {
                mTextRankName.text = rankCfg.Name;
                UIHelper.SetImageWithDisplayKey(mImageRankIcon, rankCfg.DKIcon);
            }

            // A null or empty nickname hides the whole union row, so it never shows bare brackets.
            if (string.IsNullOrEmpty(data.serverInfo.bestUnionNickname))
            {
                mGoUnion.SetActive(false);
            }
            else
            {
                mGoUnion.SetActive(true);
                mTextUnionName.text = UIHelper.AddColor($"[{data.serverInfo.bestUnionNickname}]",rankColor);
            }
        }
    }
}
