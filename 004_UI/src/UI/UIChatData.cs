/*
 * Holds the chat panel's open state: the starting tab, the private chat room, and a close
 * callback.
 */
using System;
using Logic;
using Const = GameCommon.Const;

namespace UI
{
    public class UIChatData : UIData
    {
        //初始tab
        public Const.FunctionType currChatTab = Const.FunctionType.Chat;
        
        //私聊
        public ChatRoomDataPackage chatRoom;
        public Action<Const.FunctionType> closeEvent;
    }
}
