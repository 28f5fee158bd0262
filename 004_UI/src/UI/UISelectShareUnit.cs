/*
 * One selectable destination in the share popup. For non-private rooms, Refresh shows a room icon
 * and a localized room name. For private chats it shows the other player's avatar and formatted
 * name, taken from the player cache. RefreshWithGuildList shows a fixed guild-member entry
 * instead. A click passes the unit itself to onClick, and the owner reads mRoomData from it.
 */
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public partial class UISelectShareUnit : UIWidget
    {
        public System.Action<UISelectShareUnit> onClick;
        /// <summary>
        /// Room last passed to Refresh; RefreshWithGuildList does not change it.
        /// </summary>
        public ChatRoomDataPackage mRoomData;
        
        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }
        
        protected override void OnHide()
        {
            mUIPlayerAvatar.Hide();
        }        
        
        void OnBtnUISelectShareUnitTrigger(GameObject go, PointerEventData data)
        {
            onClick?.Invoke(this);
        }

        /// <summary>
        /// 世界服，联盟，阵营服, 组队
        /// </summary>
        public void Refresh(ChatRoomDataPackage dataPackage)
        {
            mRoomData = dataPackage;
            if (!dataPackage.RoomType.IsPrivateChat())
            {
                mGARBEZOTextTxtName.text = ChatRoomTypeHelper.GetRoomName(dataPackage.RoomType);
                mImageImg.gameObject.SetActive(true);
                mUIPlayerAvatar.Hide();
                
                // Only union and server rooms set an icon here; other non-private rooms keep the
                // image's previous sprite.
                if( dataPackage.RoomType.IsUnionRoom())
                {
                    UIHelper.SetImageWithDisplayKey(mImageImg, "DK_icon_global_guild");
                }
                else if(dataPackage.RoomType.IsServerRoom())
                {
                    UIHelper.SetImageWithDisplayKey(mImageImg, "DK_icon_global_quest");
                }
            }
            else
            {
                mImageImg.gameObject.SetActive(false);
                // Name and avatar are written in the cache callback, so they may appear only after
                // Refresh returns.
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZO.UI.GARBEZOText>(dataPackage.ChatRoomData.GetTarget(),
                    mGARBEZOTextTxtName, onGetCacheCallback: p =>
                    {
                        mGARBEZOTextTxtName.text = UIChatHelper.FormatPlayerNameInSocialByUnifyInfo(p);
                        mUIPlayerAvatar.Show(p.BasicInfo);
                    });
            }
        }
        
        public void RefreshWithGuildList()
        {
            mGARBEZOTextTxtName.text = "Text_SharePop_GuildMember";
            mImageImg.gameObject.SetActive(true);
            mUIPlayerAvatar.Hide();
            UIHelper.SetImageWithDisplayKey(mImageImg, "DK_icon_global_guild");
        }
    }
}
