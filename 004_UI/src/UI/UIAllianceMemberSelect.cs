/*
 * Lets the player pick members of their own union from a tree grouped by class, with either single
 * or multiple selection, and passes the chosen IDs to a callback on confirm. On show it copies any
 * preselected IDs and pulls the local union's members. It builds the tree when
 * OnUpdateUnionMembers arrives for that union. Header and member rows all edit the window's
 * mTempSelectIDs set and keep each other in step through the SelectClass, RefreshMemberSelectItem
 * and RefreshClass events. In GvG mode, members listed in SignPlayerIDs show a signed label
 * instead of a toggle and are left out of the confirmed list.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine.UI;
    using GARBEZO;
    using GARBEZO.UI;
    using GameCommon;
    using GameCommon.Const;
    using alteria;
    using GARBEZO.Localization;
    using GameEvent;
    using Logic;
    using Sirenix.Utilities;

    /// <summary>
    /// Every row widget receives a reference to the same mTempSelectIDs instance, so a change made
    /// by one row is visible to all the others and to the confirm handler.
    /// </summary>
    [Identifier(-889355399)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceMemberSelect.prefab", "Window", UILabel.NONE)]
    public class UIAllianceMemberSelect: UIBase<UIAllianceMemberSelectData>
    {
        //自动代码标记开始:Auto Generate

        /// <summary>
        /// 成员信息
        /// 类型: GameObject
        /// 路径: Root/Grid/MissionList/scroll_view/Member
        /// </summary>
        protected GameObject mGoMember;

        /// <summary>
        /// Template
        /// 类型: GameObject
        /// 路径: Root/Grid/MissionList/scroll_view/Template
        /// </summary>
        protected GameObject mGoTemplate;

        /// <summary>
        /// 滚动列表
        /// 类型: GARBEZOLoopListView
        /// 路径: Root/Grid/MissionList/scroll_view
        /// </summary>
        protected GARBEZOLoopListView mLoopListScroll;

        /// <summary>
        /// 任命
        /// 类型: GARBEZOText
        /// 路径: Root/Buttons/BtnConfirm/Text
        /// </summary>
        protected GARBEZOText mTextBtnComfirmTitle;

        /// <summary>
        /// 关闭按钮
        /// 类型: GameObject
        /// 路径: Root/Title/BtnClose
        /// </summary>
        protected GameObject mBtnClose;

        /// <summary>
        /// 选择按钮
        /// 类型: GameObject
        /// 路径: Root/Buttons/BtnConfirm
        /// </summary>
        protected GameObject mBtnConfirm;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Both sets are cleared so choices from an earlier show don't carry over. Preselected
            // IDs are copied only when the list is non-null and non-empty.
            mSelectIDs.Clear();
            mTempSelectIDs.Clear();

            UIAllianceMemberSelectData data = Data;
            if (data != null)
            {
                var selectids = data.SelectIDs;
                if (selectids != null && selectids.Count > 0)
                {
                    mSelectIDs.AddRange(Data.SelectIDs);
                    mTempSelectIDs.AddRange(Data.SelectIDs);
                }
            }

            var meta = G.Player.GetMeta<UnionMeta>();
            // Always pulls the local player's current union, whatever data was passed in.
            meta.PullUnionMembers(meta.UnionID);
        }

        /// <summary>
        /// Hides all cached row widgets and clears the tree counts, mirroring the member window.
        /// </summary>
        protected override void OnHidden()
        {
            foreach (var kv in mMemberItems)
            {
                kv.Value.Hide();
            }
            foreach (var kv in mClassItems)
            {
                kv.Value.Hide();
            }
            mTreeItemCountMgr.Clear();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, Dictionary<long, UnionPlayer>, int>(TEventType.OnUpdateUnionMembers, OnUpdateUnionMembers, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, CloseSelf, this);
            // Member rows fire RefreshMemberSelectItem after each toggle change; here it only
            // re-evaluates the confirm button.
            EventMgr.I.RegisterEvent(TEventType.RefreshMemberSelectItem, OnRefreshMemberSelectItem, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnUpdateUnionMembers(long unionID, Dictionary<long, UnionPlayer> members, int maxNum)
        {
            // Only a roster for the local player's current union is accepted. It is stored in the
            // private mUnionInfo rather than in Data.
            UnionMeta meta = G.Player.GetMeta<UnionMeta>();
            if (meta.UnionID != unionID)
            {
                return;
            }
            mUnionInfo.members = members;
            mUnionInfo.maxNum = maxNum;
            RefreshView();
        }

        private void OnRefreshMemberSelectItem()
        {
            // 刷新按钮
            RefreshConfirmButton();
        }

        private void RefreshView()
        {
            // 任命
            string buttonTitleKey = Data.ShowType == AllianceMemberShowType.GvG ? "Text_union_invite_cap" : "Text_MileStone_Confim";
            mTextBtnComfirmTitle.text = buttonTitleKey;

            // 成员列表
            mTreeItemCountMgr.Clear();
            // Adds classes from 5 down to 1, so tree index 0 is class 5, as in the member window.
            for (int i = 5; i > 0; i--)
            {
                var list = G.Player.GetMeta<UnionMeta>().GetUnionMembersWithClass((AllianceClassEnum)i, mUnionInfo);
                mTreeItemCountMgr.AddTreeItem(list.Count, true);
            }

            if (!mLoopListScroll.ListViewInitialized)
            {
                mLoopListScroll.InitListView(mTreeItemCountMgr.GetTotalItemAndChildCount(), InitBarFuncMember);
            }
            else
            {
                mLoopListScroll.SetListItemCount(mTreeItemCountMgr.GetTotalItemAndChildCount(), false);
                mLoopListScroll.RefreshAllShownItem();
            }

            // 刷新按钮
            RefreshConfirmButton();
        }

        private GARBEZOLoopListViewItem InitBarFuncMember(GARBEZOLoopListView loopListView, int index)
        {
            if (index < 0 || mTreeItemCountMgr == null)
            {
                return null;
            }

            TreeViewItemCountData tivtemCountData = mTreeItemCountMgr.QueryTreeItemByTotalIndex(index);
            if (tivtemCountData == null)
            {
                return null;
            }
            // For example, tree index 1 gives |1 - 5| = 4.
            AllianceClassEnum allianceClass = (AllianceClassEnum)Mathf.Abs(tivtemCountData.mTreeItemIndex - 5);
            List<UnionPlayer> players = G.Player.GetMeta<UnionMeta>().GetUnionMembersWithClass(allianceClass, mUnionInfo);
            // Sorted in place on every row request, so child indexes stay consistent between
            // calls.
            MemberSortWithTimeAndPower(players);
            if (!tivtemCountData.IsChild(index))
            {
                if (players == null)
                {
                    return null;
                }
                var item = mLoopListScroll.NewListViewItem("Template");
                if (item != null)
                {
                    // The header receives the shared selection set together with the select type,
                    // the show type and the signed IDs, so it can count signed members and drive
                    // the group toggle.
                    SelectClassItemData data = new SelectClassItemData();
                    data.TreeViewItemCountData = tivtemCountData;
                    data.UnionPlayers = players;
                    data.OnClick = OnExpandClicked;
                    data.SelectIDs = mTempSelectIDs;
                    data.SelectType = Data.SelectType;
                    data.ShowType = Data.ShowType;
                    data.SignPlayerIDs = Data.SignPlayerIDs;
                    RefreshAllianceClassItem(item.gameObject, data);
                }
                return item;
            }
            else
            {
                if (players == null || players.Count == 0)
                {
                    return null;
                }
                int childIndex = tivtemCountData.GetChildIndex(index);
                if (players.Count <= childIndex)
                {
                    return null;
                }
                UnionPlayer data = players[childIndex];
                if (data == null)
                {
                    return null;
                }
                var item = mLoopListScroll.NewListViewItem("Member");
                if (item != null)
                {
                    // The member row is also told its class so it can react to SelectClass events
                    // fired for that class.
                    RefreshAllianceMemberItem(item.gameObject, data, allianceClass);
                }
                return item;
            }
        }
        /// <summary>
        /// Reuses or creates the header widget bound to this row object, then refreshes it with the
        /// shared selection set.
        /// </summary>
        private void RefreshAllianceClassItem(GameObject go, SelectClassItemData data)
        {
            int go_instance_id = go.GetInstanceID();
            if (!mClassItems.TryGetValue(go_instance_id, out var widgetItemData))
            {
                widgetItemData = new SelectClassItem(go);
                mClassItems.Add(go_instance_id, widgetItemData);
            }
            widgetItemData.Refresh(data, mTempSelectIDs);
        }

        /// <summary>
        /// A new SelectMemberItemData is built on each call, while the widget itself is reused per
        /// row GameObject.
        /// </summary>
        private void RefreshAllianceMemberItem(GameObject go, UnionPlayer data, AllianceClassEnum allianceClass)
        {
            int go_instance_id = go.GetInstanceID();
            if (!mMemberItems.TryGetValue(go_instance_id, out var widgetItemData))
            {
                widgetItemData = new SelectMemberItem(go);
                mMemberItems.Add(go_instance_id, widgetItemData);
            }
            SelectMemberItemData itemData = new SelectMemberItemData();
            itemData.UnionPlayer = data;
            itemData.AllianceClass = allianceClass;
            itemData.SelectType = Data.SelectType;
            itemData.ShowType = Data.ShowType;
            itemData.SignPlayerIDs = Data.SignPlayerIDs;
            widgetItemData.Refresh(itemData, mTempSelectIDs);
        }

        /// <summary>
        /// Groups without members are not toggled; otherwise the tree count changes and the shown
        /// rows are redrawn.
        /// </summary>
        public void OnExpandClicked(int index, int childCount)
        {
            if (childCount > 0)
            {
                mTreeItemCountMgr.ToggleItemExpand(index);
                mLoopListScroll.SetListItemCount(mTreeItemCountMgr.GetTotalItemAndChildCount(), true);
                mLoopListScroll.RefreshAllShownItem();
            }
        }

        /// <summary>
        /// Sorts by power in descending order only, because b is compared with a. For example,
        /// powers 300, 800 and 500 end up as 800, 500 and 300.
        /// </summary>
        public void MemberSortWithTimeAndPower(List<UnionPlayer> list)
        {
            list.Sort((a, b) => { return b.power.CompareTo(a.power); });
        }

        /// <summary>
        /// Per-header payload built in InitBarFuncMember. SelectIDs is the window's live set, not a
        /// copy.
        /// </summary>
        public class SelectClassItemData
        {
            public TreeViewItemCountData TreeViewItemCountData;
            public List<UnionPlayer> UnionPlayers;
            public Action<int, int> OnClick;
            public HashSet<long> SelectIDs;
            public AllianceMemberSelectType SelectType;
            public AllianceMemberShowType ShowType;
            public HashSet<long> SignPlayerIDs;
        }

        private Dictionary<int, SelectMemberItem> mMemberItems = new();
        private Dictionary<int, SelectClassItem> mClassItems = new();
        private TreeViewItemCountMgr mTreeItemCountMgr = new TreeViewItemCountMgr();

        #region 确认按钮
        /// <summary>
        /// Confirm is clickable only while the selection set holds at least one ID.
        /// </summary>
        private void RefreshConfirmButton()
        {
            UIHelper.SetEventEnabled(mBtnConfirm, mTempSelectIDs.Count > 0);
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            // In GvG, signed IDs are removed before the callback. For example, selected {1, 2, 3}
            // with signed {2} gives [1, 3]. The list order follows HashSet enumeration, which has
            // no defined order.
            List<long> needNotifyList;
            if (Data.ShowType == AllianceMemberShowType.GvG)
            {
                // 针对GvG需要过滤已经签到的数据
                needNotifyList = mTempSelectIDs.Where(id => !Data.SignPlayerIDs.Contains(id)).ToList();
            }
            else
            {
                needNotifyList = mTempSelectIDs.ToList();
            }
            // The callback is optional, and the window closes whether or not one was given.
            Data.ConfirmAction?.Invoke(needNotifyList);
            CloseSelf();
        }
        #endregion

        /// <summary>
        /// Roster holder filled by OnUpdateUnionMembers; GetUnionMembersWithClass reads the members
        /// from it.
        /// </summary>
        private UnionInfo mUnionInfo = new UnionInfo();
        #region item
        /// <summary>
        /// mTempSelectIDs is the live selection edited by the rows. mSelectIDs receives the same
        /// preselected IDs on each show.
        /// </summary>
        private HashSet<long> mTempSelectIDs = new();
        private HashSet<long> mSelectIDs = new();

        /// <summary>
        /// Header row for one class, showing its icon, its member count, an expand button and a
        /// toggle for the whole group.
        /// </summary>
        [UINodeDescribe(typeof(UIAllianceMemberSelect), "Root/Grid/MissionList/scroll_view/Template")]
        private class SelectClassItem : UIWidget
        {
            #region 属性
            private SelectClassItemData mData;
            private HashSet<long> mSelectIDs;

            private GARBEZOImage mImageClassIcon;
            public GARBEZOImage ImageClassIcon
            {
                get
                {
                    return mImageClassIcon;
                }
            }

            private GARBEZOText mTextClassMemberNum;
            public GARBEZOText TextClassMemberNum
            {
                get
                {
                    return mTextClassMemberNum;
                }
            }

            private GARBEZOButton mButtonExpand;
            public GARBEZOButton ButtonExpand
            {
                get
                {
                    return mButtonExpand;
                }
            }

            private Toggle mClassToggle;
            public Toggle ClassToggle
            {
                get
                {
                    return mClassToggle;
                }
            }

            private GameObject mBtnToggle;
            public GameObject BtnToggle
            {
                get
                {
                    return mBtnToggle;
                }
            }

            #endregion 属性

            protected override void OnLoad()
            {
                OnAutoLoad();

                // The expand button calls the window's OnExpandClicked through the OnClick
                // delegate stored in mData.
                mButtonExpand.onClick.AddListener(OnClick);
            }

            protected override void RegisterEvent()
            {
                // Member rows fire RefreshClass after every toggle change, so each registered
                // header recomputes its group toggle.
                EventMgr.I.RegisterEvent(TEventType.RefreshClass, OnRefreshClass, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            private void OnRefreshClass()
            {
                RefreshToggle();
            }

            public SelectClassItem()
            {
                // use code to construct ui object
            }

            public SelectClassItem(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Shows the widget again if OnHidden hid it, then stores the data and the set
            /// reference. It derives the class from the tree index to pick the icon by its display
            /// key.
            /// </summary>
            public void Refresh(SelectClassItemData data, HashSet<long> selectIDs)
            {
                if (!IsActive)
                {
                    Show();
                }
                mData = data;
                mSelectIDs = selectIDs;
                AllianceClassEnum allianceClass = (AllianceClassEnum)Mathf.Abs(data.TreeViewItemCountData.mTreeItemIndex - 5);
                UIHelper.SetImageWithDisplayKey(mImageClassIcon, ClientText.ClientTextConst.ClassIconDisplayKey[allianceClass]);
                if (mData.ShowType == AllianceMemberShowType.GvG)
                {
                    // GvG需要屏蔽已经签到的数据
                    int signCount = mData.UnionPlayers.Count(p => mData.SignPlayerIDs.Contains(p.playerID));
                    // GvG shows signed members over the total; for example, 3 signed out of 10
                    // shows "3/10".
                    mTextClassMemberNum.text = $"{signCount}/{mData.UnionPlayers.Count}";
                }
                else
                {
                    mTextClassMemberNum.text = $"{data.UnionPlayers.Count}";
                }
                RefreshToggle();
            }

            /// <summary>
            /// Single selection hides the group toggle. In multi selection the toggle is on only
            /// when the group is non-empty and every member's ID is in the set; without the Count
            /// check, All would return true for an empty group.
            /// </summary>
            private void RefreshToggle()
            {
                if (mData.SelectType == AllianceMemberSelectType.Single)
                {
                    mClassToggle.gameObject.SetActive(false);
                }
                else
                {
                    mClassToggle.gameObject.SetActive(true);
                    mClassToggle.isOn = mData.UnionPlayers.Count > 0 && mData.UnionPlayers.All(p => mData.SelectIDs.Contains(p.playerID));
                }   
            }

            /// <summary>
            /// An empty group is ignored. Otherwise the toggle flips and every ID in the group is
            /// added to the shared set or removed from it.
            /// </summary>
            private void OnBtnToggleTrigger(GameObject go, PointerEventData data)
            {
                if (mData.UnionPlayers.Count == 0)
                {
                    return;
                }
                mClassToggle.isOn = !mClassToggle.isOn;
                var ids = mData.UnionPlayers.Select(p => p.playerID).ToList();
                if (mClassToggle.isOn)
                {
                    mSelectIDs.UnionWith(ids);
                }
                else
                {
                    mSelectIDs.ExceptWith(ids);
                }
                AllianceClassEnum allianceClass = (AllianceClassEnum)Mathf.Abs(mData.TreeViewItemCountData.mTreeItemIndex - 5);
                // Member rows of this class receive SelectClass and set their own toggles. Each
                // toggle that actually changes runs its OnValueChanged, which updates the set
                // again and fires the refresh events.
                EventMgr.I.FireEvent(TEventType.SelectClass, allianceClass, mClassToggle.isOn);  // 单选多选都需要刷新界面
            }

            private void OnClick()
            {
                // Passes this header's tree index and child count to the window's OnExpandClicked.
                mData.OnClick?.Invoke(mData.TreeViewItemCountData.mTreeItemIndex, mData.TreeViewItemCountData.mChildCount);
            }

            private void OnAutoLoad()
            {
                mImageClassIcon = mGo.GetComponent<GARBEZOImage>("ClassIcon");
                mTextClassMemberNum = mGo.GetComponent<GARBEZOText>("CountIcon/Text");
                mButtonExpand = mGo.GetComponent<GARBEZOButton>("Expand");
                mClassToggle = mGo.GetComponent<Toggle>("Toggle");
                mBtnToggle = mGo.FindByFullPath("Toggle/BtnToggle");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnToggle, OnBtnToggleTrigger, false);
            }
        }

        /// <summary>
        /// Per-row payload rebuilt on every refresh of a member row.
        /// </summary>
        public class SelectMemberItemData
        {
            public UnionPlayer UnionPlayer;
            public AllianceClassEnum AllianceClass;
            public AllianceMemberSelectType SelectType;
            public AllianceMemberShowType ShowType;
            public HashSet<long> SignPlayerIDs;
        }

        /// <summary>
        /// Member row showing the avatar, name, power, online markers and a selection toggle, or a
        /// signed label in place of the toggle in GvG.
        /// </summary>
        [UINodeDescribe(typeof(UIAllianceMemberSelect), "Root/Grid/MissionList/scroll_view/Member")]
        private class SelectMemberItem : UIWidget
        {

            #region 属性
            private SelectMemberItemData mData;
            private UIPlayerAvatar mPlayerAvatar;
            private HashSet<long> mSelectIDs;

            private GameObject mGoUIPlayerAvatar;
            public GameObject GoUIPlayerAvatar
            {
                get
                {
                    return mGoUIPlayerAvatar;
                }
            }

            private GameObject mGoOffline;
            public GameObject GoOffline
            {
                get
                {
                    return mGoOffline;
                }
            }

            private GameObject mGoOnline;
            public GameObject GoOnline
            {
                get
                {
                    return mGoOnline;
                }
            }

            private GARBEZOText mTextName;
            public GARBEZOText TextName
            {
                get
                {
                    return mTextName;
                }
            }

            private GARBEZOText mTextPower;
            public GARBEZOText TextPower
            {
                get
                {
                    return mTextPower;
                }
            }

            private Toggle mToggle;
            public Toggle Toggle
            {
                get
                {
                    return mToggle;
                }
            }

            private GARBEZOText mTextSigned;
            public GARBEZOText TextSigned
            {
                get
                {
                    return mTextSigned;
                }
            }
            private GameObject mBtnTouch;
            public GameObject BtnTouch
            {
                get
                {
                    return mBtnTouch;
                }
            }

            #endregion 属性

            protected override void OnLoad()
            {
                OnAutoLoad();
                mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
                // Every toggle change, whether from a tap or from code setting isOn, passes
                // through OnValueChanged.
                mToggle.onValueChanged.AddListener(OnValueChanged);
            }

            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<AllianceClassEnum, bool>(TEventType.SelectClass, OnSelectClass, this);
                EventMgr.I.RegisterEvent(TEventType.RefreshMemberSelectItem, OnRefreshMemberSelectItem, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Ignores classes other than its own. Setting isOn triggers OnValueChanged when the
            /// value changes, which edits the shared set.
            /// </summary>
            private void OnSelectClass(AllianceClassEnum aClass, bool isOn)
            {
                if (aClass != mData.AllianceClass)
                {
                    return;
                }
                mToggle.isOn = isOn;
            }

            /// <summary>
            /// Resyncs the toggle with the shared set. In single selection this is what turns off
            /// the previously picked row after another row is picked.
            /// </summary>
            private void OnRefreshMemberSelectItem()
            {
                // 刷新界面
                mToggle.isOn = mSelectIDs.Contains(mData.UnionPlayer.playerID);
            }

            public SelectMemberItem()
            {
                // use code to construct ui object
            }

            public SelectMemberItem(GameObject go)
            {
                GameObject = go;
            }

            public void Refresh(SelectMemberItemData data, HashSet<long> selectIDs)
            {
                if (!IsActive)
                {
                    Show();
                }
                // mData and the set are assigned before isOn is set, so an OnValueChanged raised
                // by that assignment acts on the new member.
                mData = data;
                mSelectIDs = selectIDs;
                mToggle.isOn = mSelectIDs.Contains(mData.UnionPlayer.playerID);
                // In GvG a signed member shows the signed label and has no toggle; other modes
                // always show the toggle.
                if (mData.ShowType == AllianceMemberShowType.GvG)
                {
                    // 需要屏蔽已经签到的数据
                    bool isSigned = mData.SignPlayerIDs.Contains(mData.UnionPlayer.playerID);
                    mTextSigned.gameObject.SetActive(isSigned);
                    mToggle.gameObject.SetActive(!isSigned);
                }
                else
                {
                    mTextSigned.gameObject.SetActive(false);
                    mToggle.gameObject.SetActive(true);
                }
                if (mData.UnionPlayer.playerID == G.PlayerID)
                {
                    mPlayerAvatar.Show(G.PlayerID);
                    long power = G.Player.GetMeta<NumericMeta>().NumericData.PowerCap;
                    mTextPower.text = UIHelper.ThreeDigitsCommaSeparated(power);
                    mTextName.text = G.Player.GetMeta<BasicMeta>().Name;
                }
                else
                {
                    // For other players, the online and offline markers are set inside the
                    // cached-info callback from p.BasicInfo.isOnline.
                    UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(mData.UnionPlayer.playerID, mTextName, mPlayerAvatar, mTextPower, null, "", false, p =>
                    {
                        mGoOffline.SetActive(!p.BasicInfo.isOnline);
                        mGoOnline.SetActive(p.BasicInfo.isOnline);
                    });
                }
            }

            /// <summary>
            /// Single selection replaces the whole set with this ID, multi selection adds it, and
            /// unticking removes it. For example, in single mode {5} becomes {7} when 7 is ticked;
            /// the following RefreshMemberSelectItem then turns row 5's toggle off, and its removal
            /// finds nothing left to remove.
            /// </summary>
            private void OnValueChanged(bool isOn)
            {
                if (isOn)
                {
                    if (mData.SelectType == AllianceMemberSelectType.Single)
                    {
                        mSelectIDs.Clear();
                        mSelectIDs.Add(mData.UnionPlayer.playerID);
                    }
                    else
                    {
                        mSelectIDs.Add(mData.UnionPlayer.playerID);
                    }
                }
                else
                {
                    mSelectIDs.Remove(mData.UnionPlayer.playerID);
                }
                EventMgr.I.FireEvent(TEventType.RefreshMemberSelectItem);
                EventMgr.I.FireEvent(TEventType.RefreshClass);
            }

            private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
            {

            }

            /// <summary>
            /// Looks up the row's children by their relative paths and wires the touch area's click
            /// handler.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoUIPlayerAvatar = mGo.FindByFullPath("UIPlayerAvatar");
                mGoOffline = mGo.FindByFullPath("Offline");
                mGoOnline = mGo.FindByFullPath("Online");
                mTextName = mGo.GetComponent<GARBEZOText>("lab_name");
                mTextPower = mGo.GetComponent<GARBEZOText>("Power/Text");
                mToggle = mGo.GetComponent<Toggle>("Toggle");
                mTextSigned = mGo.GetComponent<GARBEZOText>("txtSigned");
                mBtnTouch = mGo.FindByFullPath("Touch");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnTouch, OnBtnTouchTrigger, false);
            }
        }
        #endregion item
        #region 自动代码-请通过工具重新生成不要手动修改

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        /// <summary>
        /// Looks up the list parts and wires the close and confirm buttons, storing the button
        /// objects.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoMember = GameObject.FindByFullPath("Root/Grid/MissionList/scroll_view/Member");
            mGoTemplate = GameObject.FindByFullPath("Root/Grid/MissionList/scroll_view/Template");
            mLoopListScroll = GameObject.GetComponent<GARBEZOLoopListView>("Root/Grid/MissionList/scroll_view");
            mTextBtnComfirmTitle = GameObject.GetComponent<GARBEZOText>("Root/Buttons/BtnConfirm/Text");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Buttons/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
        }
        #endregion 自动代码-请通过工具重新生成不要手动修改

    }
}
