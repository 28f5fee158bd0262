/*
 * One row of a server score ranking. OnLoad binds the child nodes by path. Refresh fills the row
 * from a rank slot item: rank display, server name (marked when it is the player's own server) and
 * score.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using GARBEZO;
    using GARBEZO.UI;

    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Public/UIServerScoreRankTemplate.prefab")]
    public class UIServerScoreRankTemplate : UIWidget
    {
        /// Bg/Ranks/Rank1
        GameObject mGoRank1;

        /// Bg/Ranks/Rank2
        GameObject mGoRank2;

        /// Bg/Ranks/Rank3
        GameObject mGoRank3;

        /// Content/RankScore
        GameObject mGoRankScore;

        /// txt_order
        GARBEZOText mGARBEZOTextTxtOrder;

        /// Icon
        Image mServerImageIcon;

        /// Content/txt_name
        GARBEZOText mGARBEZOTextTxtName;

        /// Content/RankScore/Score
        GARBEZOText mGARBEZOTextScore;

        /// Content/RankScore/Score/Icon
        GARBEZOImage mGARBEZOImageScoreIcon;
        
        public UIServerScoreRankTemplate() {}
        public UIServerScoreRankTemplate(GameObject go)
        {
            GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoRank1 = GameObject.FindByFullPath("Bg/Ranks/Rank1");
            mGoRank2 = GameObject.FindByFullPath("Bg/Ranks/Rank2");
            mGoRank3 = GameObject.FindByFullPath("Bg/Ranks/Rank3");
            mGoRankScore = GameObject.FindByFullPath("Content/RankScore");
            mGARBEZOTextTxtOrder = GameObject.GetComponent<GARBEZOText>("txt_order");
            mServerImageIcon = GameObject.GetComponent<Image>("Icon");
            mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZOText>("Content/txt_name");
            mGARBEZOTextScore = GameObject.GetComponent<GARBEZOText>("Content/RankScore/Score");
            mGARBEZOImageScoreIcon = GameObject.GetComponent<GARBEZOImage>("Content/RankScore/Score/Icon");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        /// <summary>
        /// 更新内容
        /// </summary>
        public void Refresh(alteria.RankSlotItemData data)
        {
            // Passes the rank, the three rank badge nodes and the order text to the helper, which
            // decides what to show for that rank.
            UIHelper.ShowRank(data.rank, mGoRank1, mGoRank2, mGoRank3, mGARBEZOTextTxtOrder);
            // The slot's id is used as a server id, cast to int, and compared with the local
            // player's server to decide whether to append the localized "me" suffix.
            var isSameServer = Utils.M.IsSameServer((int)(data.id), Logic.G.Player.ServerID);
            var serverName = UIHelper.GetServerName((int)data.id);
            this.mGARBEZOTextTxtName.text = isSameServer ? serverName + GARBEZO.Localization.LocalizationMgr.Get("Text_Invasion_server_me") : serverName;
            // The score is written through SetLongText rather than ToString.
            UIHelper.SetLongText(this.mGARBEZOTextScore, data.score);
        }
    }
}
