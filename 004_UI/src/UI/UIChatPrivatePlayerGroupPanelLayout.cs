/*
 * Supplies the room list panel's constructors and its OnAutoLoad lookups for the empty-list
 * placeholder, the row template under the scroll content and the LoopScrollRect, each found by
 * path under the root GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
    public partial class UIChatPrivatePlayerGroupPanel : UIWidget
    {
        /* Methods begin */
        public UIChatPrivatePlayerGroupPanel(){}

        public UIChatPrivatePlayerGroupPanel(GameObject go)
        {
            GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoNoList = mGo.FindByFullPath("noList");
            mGoItem = mGo.FindByFullPath("scroll_rect/viewport/content/item");
            mLoopScrollRect = mGo.GetComponent<LoopScrollRect>("scroll_rect");
        }
        /* Methods end */
    }
}
