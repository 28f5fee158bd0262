/*
 * Binds each serialized field of the reward window to a node of the prefab by its fixed hierarchy
 * path, and wires the close button's click to OnBtnCloseTrigger. OnAutoLoad must run before any
 * field is used; OnLoad calls it first. Renaming or moving a node in the prefab leaves the
 * matching field unbound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using Network;

namespace UI
{
    public partial class UIActvExerciseReward
    {
        /// <summary>
        /// Cell template for the horizontal reward item list under MyDmg.
        /// </summary>
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoRankList;
        /// <summary>
        /// Cell template for the vertical list that both tabs share.
        /// </summary>
        protected GameObject mGoUIRankAwardTemplate;
        protected GameObject mGoTitle;
        protected GameObject mGoMiddle;
        protected GameObject mGoMyRank;
        protected GameObject mGoMyDmg;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectRankList;
        protected GARBEZOText mGARBEZOTextDmg;
        protected GARBEZOText mGARBEZOTextTime;
        protected TabGroupController mTabGroupControllerTabs;
        protected GARBEZOText mGARBEZOTextMyRank;
        protected GameObject mBtnClose;

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/MyDmg/RewardList/View/UIItemTemplate");
            mGoRankList = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/RankList");
            mGoUIRankAwardTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/RankList/Viewport/UIRankAwardTemplate");
            mGoTitle = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Title");
            mGoMiddle = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Middle");
            // This field points to the Down node, which holds TxtMyRank.
            mGoMyRank = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Down");
            mGoMyDmg = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/MyDmg");
            mLoopHorizontalScrollRectRewardList = GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(GameObject, "Root/Animation/MyDmg/RewardList");
            mLoopVerticalScrollRectRankList = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(GameObject, "Root/Animation/RankList");
            mGARBEZOTextDmg = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/MyDmg/txt_dmg");
            mGARBEZOTextTime = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Middle/Time/Text");
            mTabGroupControllerTabs = GameObjectExtensions.GetComponent<TabGroupController>(GameObject, "Root/Animation/Tabs/tabs");
            mGARBEZOTextMyRank = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Down/TxtMyRank");
            // Adds a click listener on the close button and also returns that object through the
            // out parameter.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
