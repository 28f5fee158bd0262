/*
 * Holds one chat display item: its type, payload object, and two day flags.
 */
using Logic;

namespace UI
{
    // 聊天界面显示的数据源
    public class ChatShowData
    {
        public ChatShowDataType dataType;
        public object data;
        public bool isOfToday;
        public bool isDayFirst;
    }
}
