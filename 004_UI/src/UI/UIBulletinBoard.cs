/*
 * Bulletin board window that lists current announcements, grouped into one tab per announcement
 * type from the CAnnType config. On show it asks the announcement manager to pull data if it has
 * none. It then fills the tab IDs in ascending order, selects the first tab and marks every known
 * announcement as read for the red point. Selecting a tab rebuilds the list from the manager's
 * dictionary and resizes the looping scroll view. The list keeps only entries of that type that
 * are inside their effect window, visible on this server and available in the current language or
 * English, and sorts them by priority. The update event rebuilds the list for the active tab.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using Red;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/BulletinBoard/UIBulletinBoard.prefab", "Window", UILabel.Popup)]
    [Identifier(1114331811)]
    public class UIBulletinBoard : UIBase
    {
        /// <summary>
        /// Rows behind the scroll view. Row index equals list index, and the list is rebuilt on
        /// every tab click or update.
        /// </summary>
        private List<AnnouncementItemShowData> mAnnouncementList = new();
        /// <summary>
        /// Announcement type IDs in tab order. Tab index i maps to IDs[i].
        /// </summary>
        private List<int> IDs = new();

        protected GameObject mGoUIBulletinItem;
        protected GameObject mGoUIBulletinBoardTab;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoop;
        protected TabGroupController mTabGroupControllerTabs;
        protected GameObject mBtnReturnBtn;

        /// <summary>
        /// OnAutoLoad must run first, because the factory and the tab controller calls use the
        /// fields it resolves.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIBulletinItem>(mLoopVerticalScrollRectLoop, mGoUIBulletinItem, OnRefreshBar);
            mTabGroupControllerTabs.AddRefreshBarEvent<UIBulletinBoardTab>(OnRefreshTab);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
        }

        /// <summary>
        /// Rebuilds the rows for the tab's type and resets the scroll count to match. Without the
        /// count update, the scroll view would ask OnRefreshBar for indices that no longer exist.
        /// </summary>
        private void OnClickTab(int index)
        {
            var id = IDs[index];
            GenerateAnnouncementList(id);
            
            mLoopVerticalScrollRectLoop.totalCount = mAnnouncementList.Count;
            mLoopVerticalScrollRectLoop.RefreshCells(true);
        }

        /// <summary>
        /// Shows the configured name of the type behind this tab.
        /// </summary>
        private void OnRefreshTab(int index, UIBulletinBoardTab unit)
        {
            var cfg = CAnnType.I(IDs[index]);
            unit.SetData(cfg.Name);
        }

        private void OnRefreshBar(UIBulletinItem unit, int index)
        {
            var data = mAnnouncementList[index];
            unit.SetData(data);
        }

        /// <summary>
        /// Walks every announcement and keeps one show item per matching language entry. Items with
        /// no content are skipped.
        /// </summary>
        private void GenerateAnnouncementList(int typ)
        {
            mAnnouncementList.Clear();
            var dict = Announce.AnnounceMgr.Instance.Announcements;
            long currentTime = GameTime.Time;
            foreach (var item in dict)
            {
                var data = item.Value;
                if (data?.content == null || data.content.Count == 0)
                    continue;
                
                // Besides the type, an item must have effectStartTime <= now <= effectEndTime. For
                // example, with now = 500, a window of 400..600 passes, while 501..900 is skipped.
                if (typ != data.type)
                    continue;
                
                //时间
                if (data.effectStartTime> currentTime || data.effectEndTime < currentTime)
                    continue;
                
                //服务器
                bool serverVisable = false;
                // An empty server list means visible everywhere. Otherwise one matching server is
                // enough. Each entry must be an integer string, because int.Parse throws on
                // anything else.
                if (data.visibleServers.Count > 0)
                {
                    foreach (var serverID in data.visibleServers)
                    {
                        if (Utils.M.IsSameServer(int.Parse(serverID), Logic.G.ServerID))
                        {
                            serverVisable = true;
                            break;
                        }   
                    }
                }
                else
                {
                    serverVisable = true;
                }

                //语言
                if (serverVisable == false)
                    continue;
                
                // Language choice. If the current language is "fr" and the item has "en" and "de",
                // the "en" entry is shown. If the current language is "de", only "de" is shown.
                // When the current language is "en", exsitLang becomes true, so the fallback does
                // not add the entry a second time.
                alteria.AnnouncementItemContentData itemEN = null;
                bool exsitLang = false;
                foreach (var itemContent in data.content)
                {
                    if(itemContent.lang == "en")
                        itemEN = itemContent;
                    
                    // Every content entry in the current language is added, so an item with two
                    // such entries gives two rows.
                    if (itemContent.lang == LocalizationMgr.CurrentLanguage)
                    {
                        exsitLang = true;
                        
                        var showData = GenerateAnnouncementItemShowData(data, itemContent);
                        mAnnouncementList.Add(showData);
                    }
                }
                if (!exsitLang && itemEN != null)
                {
                    var showData = GenerateAnnouncementItemShowData(data, itemEN);
                    mAnnouncementList.Add(showData);
                }
            }
            
            // Descending priority: 10, 5, 1. List.Sort is not stable, so rows with equal priority
            // have no fixed order.
            mAnnouncementList.Sort((AnnouncementItemShowData p1,AnnouncementItemShowData p2)=> { return p2.priority.CompareTo(p1.priority); });
        }

        /// <summary>
        /// Copies the shared fields of the source item and attaches the single chosen content
        /// entry.
        /// </summary>
        private AnnouncementItemShowData GenerateAnnouncementItemShowData(alteria.AnnouncementItemData itemData, alteria.AnnouncementItemContentData contentData)
        {
            var show = new AnnouncementItemShowData()
            {
                type = itemData.type,
                content = contentData,
                effectStartTime = itemData.effectStartTime,
                effectEndTime = itemData.effectEndTime,
                startTime = itemData.startTime,
                endTime = itemData.endTime,
                priority = itemData.priority
            };
            return show;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Pulls only when the cache is empty. The list built below uses whatever is present
            // now, and OnAnnouncementsUpdated rebuilds it once new data arrives.
            if (Announce.AnnounceMgr.Instance.Announcements.Count == 0)
            {
                Announce.AnnounceMgr.Instance.ReqPullAnnouncements();
            }
            
            // IDs must be filled before RefreshChildCount and SwitchTab, because the tab refresh
            // and click handlers index into it.
            IDs.Clear();
            IDs.AddRange(CAnnType.Instance.Configs.Keys);
            IDs.Sort();
            
            mTabGroupControllerTabs.RefreshChildCount(IDs.Count);
            mTabGroupControllerTabs.SwitchTab(0, true);
            // Marks every currently known announcement as read, not only those shown in the
            // selected tab.
            RedPointManager.Instance.Read(RedPointType.Announcement, Announce.AnnounceMgr.Instance.Announcements.Keys.ToList());
        }
        

        private void OnBtnReturnBtnTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            CloseSelf();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnAnnouncementsUpdated, OnAnnouncementsUpdated, this);
        }

        /// <summary>
        /// Rebuilds the list for whichever tab is active, so the user stays on the same type.
        /// </summary>
        private void OnAnnouncementsUpdated()
        {
            OnClickTab(mTabGroupControllerTabs.ActivaIndexGet());
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Resolves the prefab nodes by path. If a path changes in the prefab, the matching field
        /// here must change too.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIBulletinItem = GameObject.FindByFullPath("Root/Content/Loop/Viewport/UIBulletinItem");
            mGoUIBulletinBoardTab = GameObject.FindByFullPath("Root/Tabs/tabs/UIBulletinBoardTab");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mLoopVerticalScrollRectLoop = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/Loop");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Tabs/tabs");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
        }

        /// <summary>
        /// Tab cell widget. SetData writes the same name to both text components, under sp_icon1
        /// and sp_icon2.
        /// </summary>
        [UINodeDescribe(typeof(UIBulletinBoard), "Root/Tabs/tabs/UIBulletinBoardTab")]
        class UIBulletinBoardTab : UIWidget
        {
            public GARBEZOText GARBEZOTextTxtTab1 => mGARBEZOTextTxtTab1;
            private GARBEZOText mGARBEZOTextTxtTab1;
            public GARBEZOText GARBEZOTextTxtTab2 => mGARBEZOTextTxtTab2;
            private GARBEZOText mGARBEZOTextTxtTab2;

            public UIBulletinBoardTab()
            {
            }

            public UIBulletinBoardTab(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(string name)
            {
                mGARBEZOTextTxtTab1.text = name;
                mGARBEZOTextTxtTab2.text = name;
            }

            private void OnAutoLoad()
            {
                mGARBEZOTextTxtTab1 = mGo.GetComponent<GARBEZOText>("sp_icon1/txt_tab");
                mGARBEZOTextTxtTab2 = mGo.GetComponent<GARBEZOText>("sp_icon2/txt_tab");
            }
        }
    }
    
    /// <summary>
    /// UI data that carries a single announcement show item.
    /// </summary>
    public class UIBulletinBoardPopData : UIData
    {
        public AnnouncementItemShowData mData { get; set; }
    }
}
