/*
 * Panel payload holding one ThiefComp reference, null until set.
 */
using Render.Scene;
using UnityEngine;

namespace UI
{
    public class UIFriskSelectData : UIData
    {
        public ThiefComp ThiefComp
        {
            get;
            set;
        } = null;
    }
}
