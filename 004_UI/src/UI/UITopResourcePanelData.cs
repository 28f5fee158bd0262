/*
 * Top resource bar settings: resource IDs to show, flags for the player head, red point and
 * soldier count, and the host panel's type.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    public class UITopResourcePanelData : UIData
    {
        /// <summary>
        /// 需要显示的资源ID列表
        /// </summary>
        public IReadOnlyList<int> ShowResIDs { get; set; }
        public bool ShowPlayerHead { get; set; }
        public bool ShowRedPoint { get; set; }
        public bool ShowSoldierCount { get; set; }
        public Type HostUIType {get;set;}
    }
}
