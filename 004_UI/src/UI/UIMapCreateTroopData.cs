/*
 * Panel payload with an optional required arrival timestamp, editor template ID and troop-creation
 * data.
 */
using GameCommon.Const;
using GameCommon.Numeric;

namespace UI
{
    public class UIMapCreateTroopData : UIData
    {
        public long? needArriveTs; //必须在x时间到达目标
        public int editorTemplateId;
        public UITroopCreateData createData;
    }
}
