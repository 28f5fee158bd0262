/*
 * One selectable symbol in the alliance flag editor. Refresh shows the icon for its index and
 * turns its toggle on when the flag's Pattern equals that index. Turning the toggle on writes the
 * index back into Pattern and calls the refresh callback.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIAllianceChangeSymbolItem: UIWidget
    {
        private int mIndex;
        private GameCommon.Const.UnionFlagInfo mUnionFlagInfo;
        private System.Action mAction;

        private GARBEZOToggle mToggleSymbol;
        private GARBEZOImage mImageIcon;

        public UIAllianceChangeSymbolItem()
        {
        }

        public UIAllianceChangeSymbolItem(GameObject go)
        {
            GameObject = go;
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mToggleSymbol.onValueChanged.AddListener(OnToggleSymbol);
        }

        private void OnAutoLoad()
        {
            mToggleSymbol = mGo.GetComponent<GARBEZOToggle>("");
            mImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
        }

        public GARBEZOToggle ToggleSymbol => mToggleSymbol;

        public void Refresh(int index, GameCommon.Const.UnionFlagInfo unionFlagInfo, System.Action onRefresh)
        {
            mIndex = index;
            mUnionFlagInfo = unionFlagInfo;
            mAction = onRefresh;

            // index also selects the display key, so it must be a valid index into
            // UnionFlagDisplayKey.
            UIHelper.SetImageWithDisplayKey(mImageIcon, ClientText.ClientTextConst.UnionFlagDisplayKey[index]);
            
            // Only a match switches the toggle on; other items keep their current toggle state.
            if (unionFlagInfo.Pattern == index)
            {
                mToggleSymbol.isOn = true;
            }
        }
        
        private void OnToggleSymbol(bool isOn)
        {
            // Off events are ignored, so only the newly selected item writes Pattern and calls the
            // callback.
            if (isOn)
            {
                mUnionFlagInfo.Pattern = mIndex;
                mAction?.Invoke();
            }
        }
    }
}
