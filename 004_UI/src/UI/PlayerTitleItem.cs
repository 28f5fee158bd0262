/*
 * Shows one player title as an icon and a name. Refresh takes a title config ID and fills both
 * from the config returned for it.
 */
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;


namespace UI
{
    /// <summary>
    /// UI - 称号Item
    /// </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Player/PlayerTitleItem.prefab")]
    public class PlayerTitleItem : UIWidget
    {
        [UIComponentAutoLoad("Root/Img")]
        private GARBEZOImage mGARBEZOImageImg;
        [UIComponentAutoLoad("Root/txt_name")]
        private GARBEZOText mGARBEZOTextTxtName;

        public PlayerTitleItem() { }
        public PlayerTitleItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>("Root/Img");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("Root/txt_name");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(int cfgId)
        {
            var playerTitleCfg = CPlayerTitle.I(cfgId);
            // An unknown ID returns early, leaving the icon and name from any earlier Refresh in
            // place.
            if(playerTitleCfg== null)
            {
                return;
            }
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, playerTitleCfg.DKIcon);
            mGARBEZOTextTxtName.text = playerTitleCfg.Name;
        }

    }
}
