/*
 * Draws one row of the private chat list: the other player's name and avatar, the room's creation
 * or last-message time, and a red-point marker keyed by the room name. Tapping the row passes the
 * row itself to onClickUnit. Tapping delete opens a confirmation box whose confirm action asks
 * SocialMeta to delete the room. The delete button does nothing until InitData has set roomData.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.ComTypes;
using GameCommon;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using UnityEngine;
using Object = System.Object;

namespace UI
{
    public class UIChatPrivateListCanvasItem : UIWidget
    {
        #region AUTO_LOAD
        private GameObject mGoHead;
        private GameObject mGoRight;
        private GARBEZO.UI.GARBEZOText mTimeText;
        private GARBEZO.UI.GARBEZOText mtargetInfoName;
        private GameObject mBtnDeleteBtn;
        #endregion

        /// <summary>
        /// The room this row was last filled with; the owner can read it from the row passed to
        /// onClickUnit.
        /// </summary>
        public ChatRoomDataPackage roomData;
        private UIPlayerAvatar mAvatar;
        public System.Action<UIChatPrivateListCanvasItem> onClickUnit;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The avatar widget is attached to the head object through this row's container.
            mAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoHead);
        }

        public void InitData(ChatRoomDataPackage roomInfo)
        {
            // The red point is keyed by the room name and shown in Point mode.
            RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.PrivateChat, roomInfo.RoomName, Red.RedPointMode.Point, true);
            roomData = roomInfo;
            long playerId = roomData.ChatRoomData.GetTarget();
            // Name and avatar load only for a positive target id; otherwise they keep whatever
            // they showed before.
            if (playerId > 0)
            {
                UIHelper.ShowPlayerBasicCacheInfo(playerId, mtargetInfoName, mAvatar,null,null,"",true, p =>
                {
                    // The callback replaces the name with the formatted player name once cached
                    // info arrives.
                    mtargetInfoName.text = UIChatHelper.FormatPlayerNameInSocialByUnifyInfo(p);
                });
            }

            // The time text is always updated, whatever the target id.
            mTimeText.text = UIHelper.FormatDateTime(roomData.ChatRoomData.CreateTimeOrLastMsgTime);
        }

        private void OnBtnDeleteBtnTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (roomData != null)
            {
                // The delete request is sent only from the sure callback of this box, which is
                // given an OpenSecondData tagged PrivateChatDel.
                UIHelper.ShowMsgBoxOptions(title: null, content: "Text_chat_delete_tips", sure: () =>
                {
                    G.Player.GetMeta<SocialMeta>().TryDeleteChatRoomReq(roomData.RoomName);
                }, openSecondData: new OpenSecondData(OpenSecondEnum.PrivateChatDel, OpenSecondVerifyType.CHECKED_INVOKE_BTN2_RETURN));
            }
        }

        private void OnBtnItemTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            onClickUnit?.Invoke(this);
        }

        #region UI_UTILITY
        public UIChatPrivateListCanvasItem()
        {
        }

        public UIChatPrivateListCanvasItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoHead = mGo.FindByFullPath("Head_k1");
            mGoRight = mGo.FindByFullPath("Right");
            mTimeText = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Time");
            mtargetInfoName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("NameWhole/Name");
            // Pointer up anywhere on the row counts as a tap on the row.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mGo, OnBtnItemTrigger, false);
            mBtnDeleteBtn = mGo.FindByFullPath("Right/btns/DeleteBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mBtnDeleteBtn, OnBtnDeleteBtnTrigger, false);
        }
        #endregion
    }
}
