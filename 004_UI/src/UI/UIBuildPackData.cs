/*
 * Extends UIData with a single integer hero config ID field.
 */
using GameCommon.Const;

namespace UI
{
    public class UIBuildPackData : UIData
    {
        public int heroCfgId;
    }
}
