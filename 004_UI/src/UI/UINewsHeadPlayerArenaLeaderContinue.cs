/*
 * Shows a big news headline about a player keeping the arena lead for some days. BindData reads a
 * user id and a day count. It hands the id to UIHelper together with the avatar widget registered
 * in OnLoad, and fills the headline template from inside the helper's callback.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadPlayerArenaLeaderContinue), path = "Assets/Res/UI/Prefab/News/UINewsHeadPlayerArenaLeaderContinue.prefab")]
    public class UINewsHeadPlayerArenaLeaderContinue : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerArenaLeaderContinue(){}
        public UINewsHeadPlayerArenaLeaderContinue(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            //控件加载
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            if(IsActive == false){
                Show();
            }
            string userId = dailyNewsInfo.content.GetValueOrDefault("user_id", ""); //user_id
            var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", ""); //continue_days
            // Show has already run at this point, so missing content leaves a visible panel whose
            // text is not updated.
            if(string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(continueDays))
                return;
        
            // long.Parse throws if user_id is not a whole number that fits in a long.
            UIHelper.ShowPlayerBasicCacheInfo(long.Parse(userId), mGARBEZOTextTxt, mPlayerAvatar, null,null, "", true, (cache) =>
            {
                var name = cache.ShowRankName;
                // The argument order is the player's ShowRankName, then continue_days as received,
                // for example "5".
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new(){ name, continueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, continueDays);
                
            }, "", "", false, false);
            
        }
    }
}
