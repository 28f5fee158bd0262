/*
 * Cost confirmation data: an onConfirm callback plus costItems mapping long keys to
 * UIHelper.TipsItemType, initially empty.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using alteria;

namespace UI
{
    public class UICostItemData : UIData
    {
        public Action onConfirm;
        public Dictionary<long, UIHelper.TipsItemType> costItems = new Dictionary<long, UIHelper.TipsItemType>();
    }
}
