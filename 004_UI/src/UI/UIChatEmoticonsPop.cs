/*
 * Shows the player's displayable emoticons in a recycled vertical scroll list, lets the player
 * pick one, and sends a display request for it with the troop and scene ids from the window's
 * data. OnLoad ties the item template and the loop scroll to OnRefreshBar. OnShown and the
 * emotion-unlock event both reload the id list from SocialMeta and rebuild the cells. The
 * selection lives only in mSelectedId, and each cell draws its highlight by comparing its own id
 * with it, so a click just stores the id and redraws the visible cells.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using TGS.Chat;
using UnityEngine;

namespace UI
{
    [Identifier(690879952)]
    [UIDescribe("Assets/Res/UI/Prefab/Chat/UIChatEmoticonsPop.prefab", nameof(UILayer.Window), UILabel.TAU_PopPanel_Chat)]
    public class UIChatEmoticonsPop : UIBase<UIChatEmoticonsPopData>
    {
        #region AUTO_LOAD
        protected GameObject mGoUIEmoticonsItem;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectLoop;
        protected GameObject mBtnReturn;
        protected GameObject mBtnUIBtnCommon;
        #endregion
        
        private List<int> mEmoticonsList = new List<int>();
        /// <summary>
        /// -1 means nothing is picked; the confirm button treats any id of zero or less as no
        /// selection.
        /// </summary>
        private int mSelectedId = -1;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The loop scroll calls OnRefreshBar for each cell it shows, reusing instances of the
            // item template.
            LoopScrollFactory.Create<UIEmoticonsItem>(mLoopVerticalScrollRectLoop,mGoUIEmoticonsItem,OnRefreshBar);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshEmoticonsList();
        }

        private void RefreshEmoticonsList()
        {
            // GetShowEmojis refills the same list that OnRefreshBar reads. totalCount is then set
            // to its length so the scroll knows how many cells exist before the refresh.
            Logic.G.Player.GetMeta<Logic.SocialMeta>().GetShowEmojis(mEmoticonsList);
            mLoopVerticalScrollRectLoop.totalCount = mEmoticonsList.Count;
            mLoopVerticalScrollRectLoop.RefreshCells(true);
        }


        private void OnRefreshBar(UIEmoticonsItem unit, int index)
        {
            // Any index outside the current list is ignored, which leaves that cell as it was.
            if (index < 0 || index >= mEmoticonsList.Count)
            {
                return;
            }
            unit.BindData(mEmoticonsList[index]);
            // Example: with mSelectedId = 5, only the cell bound to id 5 shows its choose mark.
            unit.SetSelectState(mSelectedId == mEmoticonsList[index]);
            // The handler is set again on every refresh because cells are reused for different
            // ids.
            unit.onClickItem = OnClickItem;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registering with this as the owner lets UnregisterEvent remove all of this window's
            // handlers in one call.
            GameEvent.EventMgr.I.RegisterEvent<List<int>>(GameEvent.TEventType.OnUnlockEmotion,OnUnlockEmotion,this);
        }

        private void OnUnlockEmotion(List<int> ids)
        {
            RefreshEmoticonsList();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }


        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (mSelectedId <= 0)
            {
                UIHelper.PopTips("Text_Emoticons_Choose");
                return;
            }
            // The window closes only when CheckErrorCode accepts the request result; otherwise it
            // stays open with the selection kept.
            if (UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.SocialMeta>().DisplayEmotionReq(mSelectedId,Data.troopId,Data.sceneId)))
            {
                CloseSelf();
            }
        }

        private void OnClickItem(UIEmoticonsItem unit)
        {
            if (unit == null)
            {
                return;
            }
            mSelectedId = unit.ConfigId;
            // A refresh without arguments redraws the visible cells, so the old highlight goes off
            // and the new one comes on.
            mLoopVerticalScrollRectLoop.RefreshCells();
        }
        
        #region UI_UTILITY
        private void OnAutoLoad()
        {
            mGoUIEmoticonsItem = mGameObject.FindByFullPath("Root/Loop/Viewport/Content/UIEmoticonsItem");
            mLoopVerticalScrollRectLoop = mGameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Loop");
            // Both buttons react on pointer up, and the out parameters store the found button
            // objects.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mGameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mGameObject, "Root/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        }


        #endregion
    }
}
