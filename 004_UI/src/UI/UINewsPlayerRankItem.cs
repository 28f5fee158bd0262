/*
 * Fills one player ranking row from a JSON object holding a user id, a zero-based rank and a rank
 * change. OnLoad finds the child nodes and wraps the avatar node in a UIPlayerAvatar widget.
 * BindData hands that widget and the name label to UIHelper, which fills them with player details.
 * Rows with empty content or a non-positive user id are left untouched.
 */
namespace UI
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.UI;

    [UINodeDescribe(typeof(UINewsHeadRepuRankingListChange), "rankinfo/List/RankItem (1)")]
    public class UINewsPlayerRankItem : UIWidget
    {
        private GameObject mGoDown;
        private GameObject mGoHold;
        private GameObject mGoUIPlayerAvatar;
        private GameObject mGoUp;
        private UIPlayerAvatar mPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxtDownNum;
        private GARBEZOText mGARBEZOTextTxtGuildShortName;
        private GARBEZOText mGARBEZOTextTxtName;
        private GARBEZOText mGARBEZOTextTxtNum;
        private GARBEZOText mGARBEZOTextTxtUpNum;

        public UINewsPlayerRankItem()
        {
        }

        public UINewsPlayerRankItem(GameObject go)
        {
            this.GameObject = go;
        }

        public void BindData(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            // The JSON is read as a string-to-long map, so every value must be numeric. Absent
            // keys fall back to 0.
            Dictionary<string, long> dictionary = GameCommon.JsonUtility.Deserialize<Dictionary<string, long>>(content);
            long uid = dictionary.GetValueOrDefault<string, long>("user_id", 0L);
            long rank = dictionary.GetValueOrDefault<string, long>("rank", 0L);
            long rankChange = dictionary.GetValueOrDefault<string, long>("change_rank", 0L);
            // A missing or zero user_id stops here, before the row is shown.
            if (uid <= 0L)
            {
                return;
            }
            if (!base.IsActive)
            {
                base.Show();
            }
            // The callback gets the cached player entry. It shows the union label only when the
            // joined union name is non-empty.
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(uid, this.mGARBEZOTextTxtName, this.mPlayerAvatar, null, null, "", false, delegate (alteria.PlayerCacheInfoNew cache) {
                string unionFullName = UIHelper.GetUnionFullName(cache.unionNickName, cache.unionName);
                this.mGARBEZOTextTxtGuildShortName.gameObject.SetActive(!string.IsNullOrEmpty(unionFullName));
                this.mGARBEZOTextTxtGuildShortName.text = unionFullName;
            }, "", "", false, false);
            // The stored rank is zero-based, so rank 0 displays as 1 and rank 9 as 10.
            UIHelper.ShowRank(((int) rank) + 1, this.mGARBEZOTextTxtNum, "");
            // Exactly one marker ends up active. For change_rank -3 only Down shows; for 0 only
            // Hold shows.
            this.mGoDown.SetActive(rankChange < 0L);
            this.mGoUp.SetActive(rankChange > 0L);
            this.mGoHold.SetActive(rankChange == 0L);
            this.mGARBEZOTextTxtDownNum.text = rankChange.ToString();
            this.mGARBEZOTextTxtUpNum.text = rankChange.ToString();
        }

        private void OnAutoLoad()
        {
            this.mGoUIPlayerAvatar = this.mGo.FindByFullPath("PlayerAvatarRoot/UIPlayerAvatar");
            this.mGoDown = this.mGo.FindByFullPath("Mark/Down");
            this.mGoUp = this.mGo.FindByFullPath("Mark/Up");
            this.mGoHold = this.mGo.FindByFullPath("Mark/Hold");
            this.mGARBEZOTextTxtNum = this.mGo.GetComponent<GARBEZOText>("txtNum");
            this.mGARBEZOTextTxtUpNum = this.mGo.GetComponent<GARBEZOText>("Mark/Up/txtUpNum");
            this.mGARBEZOTextTxtGuildShortName = this.mGo.GetComponent<GARBEZOText>("txtGuildShortName");
            this.mGARBEZOTextTxtName = this.mGo.GetComponent<GARBEZOText>("txtName");
            this.mGARBEZOTextTxtDownNum = this.mGo.GetComponent<GARBEZOText>("Mark/Down/txtDownNum");
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            // This needs the avatar node found by OnAutoLoad, and BindData passes the resulting
            // widget to UIHelper.
            this.mPlayerAvatar = (UIPlayerAvatar) base.WidgetContainer.AddSingle<UIPlayerAvatar>(this.mGoUIPlayerAvatar);
        }
    }
}
