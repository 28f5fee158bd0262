/*
 * Shows one emoticon config id, and both the emoticons popup and the GIF panel use it for their
 * cells. BindData stores the id, shows a lock overlay when SocialMeta says the emoji is still
 * locked, and loads the icon of the item mapped from the emoji id. A tap passes the cell to
 * onClickItem. A long press opens UIEmoticonsPopTips pointing at the pressed area to preview the
 * emoticon.
 */
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;
using GARBEZO;

namespace UI
{

    [UINodeDescribe(null,"Assets/Res/UI/Prefab/Chat/UIEmoticonsItem.prefab")]
    public class UIEmoticonsItem : UIWidget
    {
        /// <summary>
        /// The owning list sets this again on every cell refresh.
        /// </summary>
        public System.Action<UIEmoticonsItem> onClickItem;

        #region AUTO_LOAD

        private GameObject mGoChoose;

        private GameObject mGoUnlock;

        private UnityEngine.UI.Image mImageGif;

        private GameObject mBtnRoot;

        #endregion

        public int ConfigId { get; private set; }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The long-press listeners go on the same Root object as the tap listener added in
            // OnAutoLoad.
            UIHelper.AddListener(GARBEZO.EventTriggerType.LongPressBegin, mBtnRoot,OnLongPressBegin,false);
            UIHelper.AddListener(GARBEZO.EventTriggerType.LongPressEnd, mBtnRoot,OnLongPressEnd, false);
        }

        public void BindData(int cfgId)
        {
            ConfigId = cfgId;
            bool isUnlock = Logic.G.Player.GetMeta<Logic.SocialMeta>().IsEmojiUnlock(cfgId);
            // The lock overlay is shown when the emoji is not unlocked.
            mGoUnlock.SetActive(!isUnlock);
            // An emoji id with no entry in EmojiToItemIDMap becomes item id 0, through the default
            // value of int.
            var cfg = GameCommon.Cfg.CItem.I(GameCommon.Cfg.CItem.Instance.EmojiToItemIDMap.GetValueOrDefault(cfgId));
            UIHelper.SetImageWithDisplayKey(mImageGif,cfg.DKIcon);
        }

        public void SetSelectState(bool select)
        {
            mGoChoose.SetActive(select);
        }

        private void OnBtnRootTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            onClickItem?.Invoke(this);
        }

        private void OnLongPressBegin(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            // The tip follows the RectTransform of the pressed object, with its arrow pointing
            // down.
            UIData data = new UIEmoticonsPopTipsData()
            {
                emojiCfgId = this.ConfigId,
                clickRect = arg0.GetComponent<RectTransform>(),
                arrowDir = ArrowDir.Down
            };
            WndMgr.Show<UIEmoticonsPopTips>(data);
        }

        private void OnLongPressEnd(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
        }

        #region UI_UTILITY

        public UIEmoticonsItem()
        {
        }

        public UIEmoticonsItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoChoose = mGo.FindByFullPath("Root/Choose");
            mGoUnlock = mGo.FindByFullPath("Root/Unlock");
            mImageGif = mGo.GetComponent<UnityEngine.UI.Image>("Root/Gif");
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mBtnRoot,OnBtnRootTrigger,false);
        }

        #endregion
    }
}
