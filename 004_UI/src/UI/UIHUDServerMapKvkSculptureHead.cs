/*
 * Shows a player's avatar and name on a sculpture HUD. OnLoad wraps the avatar child in a
 * UIPlayerAvatar and turns on its default click and frame material depth options. Show(playerID)
 * makes the HUD visible and hands the name label and avatar to UIHelper to fill from the player's
 * cached basic info.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDServerMapKvkSculptureHead.prefab")]
    public class UIHUDServerMapKvkSculptureHead : HUDUIElement
    {
        private GameObject mGoPlayerAvatar;
        private GARBEZOText mTextPlayerName;
        private UIPlayerAvatar mPlayerAvatar;
        public UIHUDServerMapKvkSculptureHead()
        {
        }
        public UIHUDServerMapKvkSculptureHead(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoPlayerAvatar = mGo.FindByFullPath("Root/UIPlayerAvatar");
            mTextPlayerName = mGo.GetComponent<GARBEZOText>("Root/Name");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerAvatar);
            mPlayerAvatar.ShowDefaultClickPlayerAvatar = true;
            mPlayerAvatar.ChangeFrameMaterialDepth = true;
        }

        public void Show(long playerID)
        {
            base.Show();

            UIHelper.ShowPlayerBasicCacheInfo(playerID, mTextPlayerName, mPlayerAvatar);
        }
    }
}
