/*
 * Binds one hero card's child nodes by path: the not-found cover, the selection highlight, the
 * item view shown once the underpants is revealed, the hero portrait and a gift button. It also
 * wires both the card and the gift button to click handlers. The card's OnLoad calls OnAutoLoad,
 * so these fields stay unset until the card loads.
 */
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    public partial class UIActvFindUnderpants : UIBase<UIActivityData>
    {
        private partial class HeroCard : UIWidget
        {
            /// <summary>
            /// 未获取时显示的根节点
            /// </summary>
            private GameObject mGoNotFind;
            /// <summary>
            /// 选中时的根节点
            /// </summary>
            private GameObject mGoSelect;
            /// <summary>
            /// 获取内裤之后的展示
            /// </summary>
            private ItemUnitView mItemUnitViewCard;
            /// <summary>
            /// Portrait under the mask node; RefreshView fills it from the hero config's card
            /// display key, and only when that config exists.
            /// </summary>
            private Image mImageRole;
            /// <summary>
            /// Reward button; RefreshView shows it only when the underpants is found and guessed
            /// but its reward is not yet received.
            /// </summary>
            private GameObject mBtnCardGift;

            public GameObject GoNotFind { get { return mGoNotFind; } }
            public GameObject GoSelect { get { return mGoSelect; } }
            public ItemUnitView ItemUnitViewCard { get { return mItemUnitViewCard; } }
            public Image ImageRole { get { return mImageRole; } }
            public GameObject BtnCardGift { get { return mBtnCardGift; } }

            private void OnAutoLoad()
            {
                mGoNotFind = mGo.FindByFullPath("NotFind");
                mGoSelect = mGo.FindByFullPath("Select");
                mItemUnitViewCard = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mImageRole = mGo.GetComponent<Image>("mask/role");
                // A tap anywhere on the card reaches OnBtnHeroCardTrigger, which passes the card
                // to whatever onClick the owner window assigned.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnHeroCardTrigger);
                mBtnCardGift = mGo.FindByFullPath("UIBtnGift ");
                // The gift button gets its own click handler, so claiming a reward goes to
                // OnBtnCardGiftTrigger instead of the card-wide handler.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnCardGift, OnBtnCardGiftTrigger);
            }
        }
    }
}
