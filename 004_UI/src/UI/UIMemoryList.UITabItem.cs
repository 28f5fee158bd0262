/*
 * A tab button in UIMemoryList's tab bar. OnAutoLoad caches the two state objects, sp_icon2 and
 * sp_icon1, and their label texts. Show attaches a point-style red point chosen by the tab's
 * index, and the owner's BindTabData calls it once for each tab it binds.
 */
using Red;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    public partial class UIMemoryList
    {
        [UINodeDescribe(typeof(UIMemoryList), "Root/Animation/Tabs/tabs/tab1")]
        private class UITabItem : UIWidget
        {
            GameObject mGoOn;
            GameObject mGoDown;
            GARBEZOText mGARBEZOTextDownTab;
            GARBEZOText mGARBEZOTextOnTab;

            public UITabItem()
            {
            }

            public UITabItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoOn
            {
                get { return mGoOn; }
            }

            public GameObject GoDown
            {
                get { return mGoDown; }
            }

            public GARBEZOText GARBEZOTextDownTab
            {
                get { return mGARBEZOTextDownTab; }
            }

            public GARBEZOText GARBEZOTextOnTab
            {
                get { return mGARBEZOTextOnTab; }
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// The index follows the owner's tab order, where 0 is the memory tab.
            /// </summary>
            public void Show(int index)
            {
                // Index 0 gets MemoryPhoto and returns early. Any other index, for example 1,
                // falls through to MemorialCard.
                if (index == 0)
                {
                    RedPointComponentHelper.AddRedPoint(mGo, RedPointType.MemoryPhoto, RedPointMode.Point, true);
                    return;
                }
                RedPointComponentHelper.AddRedPoint(mGo, RedPointType.MemorialCard, RedPointMode.Point, true);
            }

            private void OnAutoLoad()
            {
                mGoOn = GameObjectExtensions.FindByFullPath(mGo, "sp_icon2");
                mGoDown = GameObjectExtensions.FindByFullPath(mGo, "sp_icon1");
                mGARBEZOTextDownTab = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "sp_icon1/txt_tab");
                mGARBEZOTextOnTab = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "sp_icon2/txt_tab");
            }
        }
    }
}
