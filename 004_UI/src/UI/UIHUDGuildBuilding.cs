/*
 * Name plate over a union building that shows the union flag and a relationship-formatted nickname
 * and name, with an optional server name. It can also show state text, power and a march
 * countdown. Each ShowUnion call sets the state panel's visibility, hides the open marker and, for
 * a positive union id, starts ShowUnionInfoAsync. That method uses the player's own union data
 * directly when the id matches. Otherwise it awaits a cached lookup and drops the result if
 * mUnionID has changed meanwhile, so a late reply never overwrites a newer union.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using Logic;
using Cysharp.Threading.Tasks;
using GameCommon;

namespace UI
{
    /// <summary>
    /// 联盟建筑
    /// </summary>
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDGuildBuilding.prefab")]
    public class UIHUDGuildBuilding : HUDUIElement
    {
        private GameObject mGoState;
        private GameObject mGoUIAllianceSymbolUnit;
        private GameObject mGoPower;
        private GameObject mGoMoveRoot;
        private GameObject mGoStateOpen;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProStateText;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProName;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProLabPower;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProTime;

        private UIAllianceSymbolUnit mSymbolUnit;
        /// <summary>
        /// Union currently shown. The async lookup compares against it to discard stale results,
        /// and OnHide resets it to 0.
        /// </summary>
        private long mUnionID;

        public UIHUDGuildBuilding() { }

        public UIHUDGuildBuilding(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoState = mGo.FindByFullPath("Root/State");
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("Root/Name/UIAllianceSymbolUnit");
            mGoPower = mGo.FindByFullPath("Root/Power");
            mGoMoveRoot = mGo.FindByFullPath("Root/MoveRoot");
            mGoStateOpen = mGo.FindByFullPath("Root/StateOpen");
            mGARBEZOTextMeshProStateText = mGo.GetComponent<GARBEZOTextMeshPro>("Root/State/StateText");
            mGARBEZOTextMeshProName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Name");
            mGARBEZOTextMeshProLabPower = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Power/lab_power");
            mGARBEZOTextMeshProTime = mGo.GetComponent<GARBEZOTextMeshPro>("Root/MoveRoot/Root/Time");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Power starts hidden until a caller opts in with SetPowerRootVisible.
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            SetPowerRootVisible(false);
        }
        
        /// <summary>
        /// Works like ShowUnionInfo but keeps the state panel visible for text set through
        /// ShowStateInfo. A non-positive id returns early and leaves the previous name and flag on
        /// screen.
        /// </summary>
        public void ShowUnionTrapInfo(long unionId, string name, bool showServerName = false)
        {
            mGoState.SetActive(true);
            ShowStateOpen(false);
            if (unionId <= 0)
            {
                return;
            }

            ShowUnionInfoAsync(unionId, name, showServerName).Forget();
        }
        public void ShowUnionInfo(long unionId, string name, bool showServerName = false)
        {
            mGoState.SetActive(false);
            ShowStateOpen(false);
            if (unionId <= 0)
            {
                return;
            }
        
            ShowUnionInfoAsync(unionId, name, showServerName).Forget();
        }

        /// <summary>
        /// Passes an empty name, so the async path shows the union's own name instead of a
        /// localized key.
        /// </summary>
        public void ShowUnionInfo(long unionId, bool showServerName = false)
        {
            mGoState.SetActive(false);
            ShowStateOpen(false);
            if (unionId <= 0)
            {
                return;
            }
        
            ShowUnionInfoAsync(unionId, "", showServerName).Forget();
        }
        
        protected override void OnHide()
        {
            mUnionID = 0;
        }

        public void ShowStateInfo(string content)
        {
            mGARBEZOTextMeshProStateText.text = content;
        }

        public void ShowStateOpen(bool show)
        {
            mGoStateOpen.SetActive(show);
        }

        private async UniTaskVoid ShowUnionInfoAsync(long unionID, string name, bool showServerName = false)
        {
            this.mUnionID = unionID;
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // The player's own union is filled in at once from local meta, with no request,
            // provided its name is known.
            if (this.mUnionID == unionMeta.UnionID && unionMeta.UnionID > 0
                && !string.IsNullOrEmpty(unionMeta.UnionName))
            {
                // A non-empty name is treated as a localization key, and an empty one falls back
                // to the union name.
                name = string.IsNullOrEmpty(name) ? unionMeta.UnionName : GARBEZO.Localization.LocalizationMgr.Get(name);
                var relation = UIHelper.GetRelationshipState(0, unionID);
                // For the player's own union, the server name comes from the player's own server
                // id.
                var serverInfo = showServerName ? "(" + UIHelper.GetServerName(G.Player.ServerID) + ")" : "";
                mGARBEZOTextMeshProName.text = UIHelper.FormatNickPlayerNameWithRelationship(unionMeta.UnionNickName, name, relation, serverInfo);
                RefreshUnionFlag(unionMeta.UnionFlag);
                return;
            }

            var unionCache = await unionMeta.GetUnionCacheAsync(unionID);
            // Drops the result if the lookup failed, or if another union was shown or the plate
            // was hidden while awaiting.
            if (unionCache == null || this.mUnionID != unionCache.unionId)
            {
                return;
            }
            name = string.IsNullOrEmpty(name) ? unionCache.name : GARBEZO.Localization.LocalizationMgr.Get(name);
            var relation1 = UIHelper.GetRelationshipState(0, unionCache.unionId);
            var serverInfo1 = showServerName ? "(" + UIHelper.GetServerName(unionCache.serverId) + ")" : "";
            mGARBEZOTextMeshProName.text = UIHelper.FormatNickPlayerNameWithRelationship(unionCache.nickName, name, relation1, serverInfo1);
            RefreshUnionFlag(unionCache.flag);
        }

        /// <summary>
        /// 联盟旗帜
        /// </summary>
        /// <param name="flag"></param>
        public void RefreshUnionFlag(int flag)
        {
            // The symbol node is activated each time, so a flag refresh always makes it visible.
            mGoUIAllianceSymbolUnit.SetActive(true);
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(flag));
        }

        /// <summary>
        /// 战力
        /// </summary>
        /// <param name="visible"></param>
        public void SetPowerRootVisible(bool visible)
        {
            mGoPower.SetActive(visible);
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="visible"></param>
        public void SetMoveRootVisible(bool visible)
        {
            mGoMoveRoot.SetActive(visible);
        }

        /// <summary>
        /// 战力
        /// </summary>
        /// <param name="power"></param>
        public void RefreshPower(long power)
        {
            mGARBEZOTextMeshProLabPower.text = UIHelper.ThreeDigitsCommaSeparated(power);
        }

        /// <summary>
        /// 移动时间
        /// </summary>
        /// <param name="endTime"></param>
        public void RefreshMoveTime(long endTime)
        {
            // Stops any previous countdown and hides the row first, so an endTime of 0 or less
            // just clears it. A positive endTime shows the row, and the countdown hides it again
            // when it finishes.
            UIHelper.StopTiming(mGARBEZOTextMeshProTime);
            SetMoveRootVisible(false);
            if (endTime > 0)
            {
                SetMoveRootVisible(true);
                UIHelper.StartTiming(mGARBEZOTextMeshProTime, endTime, "Text_Flagship_March_Time",null, true, () =>
                {
                    SetMoveRootVisible(false);
                });
            }
        }
    }
}
