/*
 * One collapsible class header in the alliance member tree view. Refresh picks the class icon from
 * the tree row index, shows online members over total members, and shows the up icon while the row
 * is expanded. The expand button passes the row index and child count to the OnClick callback held
 * in the data.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using DG.Tweening;
using GameCommon;
using Const = GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace UI
{
    public class UIAllianceClassItemData
    {
        public TreeViewItemCountData TreeViewItemCountData;
        public List<UnionPlayer> UnionPlayers;
        public System.Action<int, int> OnClick;
    }
    
    [UINodeDescribe(typeof(UIAllianceMember), "Root/Grid/MissionList/scroll_view/Template")]
    public class UIAllianceClassItem : UIWidget
    {
        UIAllianceClassItemData mData;
        
        private GARBEZOImage mImageClassIcon;
        private GARBEZOText mTextClassMemberNum;
        private GARBEZOImage mImageUpIcon;
        private GARBEZOButton mButtonExpand;

        public UIAllianceClassItem()
        {
        }

        public UIAllianceClassItem(GameObject go)
        {
            GameObject = go;
        }
        
        #region Create 以及API
        
        protected override void OnLoad()
        {
            OnAutoLoad();

            mButtonExpand.onClick.AddListener(OnClick);
        }

        private void OnAutoLoad()
        {
            mImageClassIcon = mGo.GetComponent<GARBEZOImage>("ClassIcon");
            mTextClassMemberNum = mGo.GetComponent<GARBEZOText>("CountIcon/Text");
            mImageUpIcon = mGo.GetComponent<GARBEZOImage>("Expand/BG1");
            mButtonExpand = mGo.GetComponent<GARBEZOButton>("Expand");
        }

        public void Refresh(UIAllianceClassItemData data)
        {
            mData = data;
            
            // The class is derived as the absolute value of index minus 5. For example, row 0
            // gives 5, row 4 gives 1, and row 7 gives 2.
            var classEnum = (Const.AllianceClassEnum) Mathf.Abs(data.TreeViewItemCountData.mTreeItemIndex - 5);
            UIHelper.SetImageWithDisplayKey(mImageClassIcon, ClientText.ClientTextConst.ClassIconDisplayKey[classEnum]);
            
            int onlineNum = data.UnionPlayers.Count(p => p.isOnline);
            // Shown as online over total; for example, 3 online out of 10 members gives 3/10.
            mTextClassMemberNum.text = $"{onlineNum}/{data.UnionPlayers.Count}";
            
            mImageUpIcon.gameObject.SetActive(data.TreeViewItemCountData.mIsExpand);
        }

        private void OnClick()
        {
            // Nothing happens if the data has no OnClick callback.
            mData.OnClick?.Invoke(mData.TreeViewItemCountData.mTreeItemIndex, mData.TreeViewItemCountData.mChildCount);
        }
        
        #endregion
    }
}
