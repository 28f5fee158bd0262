/*
 * Panel payload with a preset-index callback and the currently selected index.
 */
using System;

namespace UI
{
    public class UIMapTroopPresetsIconData : UIData
    {
        public Action<int> onSetPresetIndex;
        public int selectIndex;
    }
}
