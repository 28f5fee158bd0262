/*
 * Shows a function icon over a furniture piece in the player's building scene and opens that
 * function when tapped. Loading names the widget after the furniture config id, fills the element,
 * hides the name, binds to the head root and subscribes to move, selection, build-mode and
 * red-point events. RefreshVisible collects all these triggers. In BuildMode.None it shows and
 * shakes the icon while the function has red points, or otherwise shows the icon only for the
 * selected piece. It finishes by updating the black-market effect.
 */
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using Render.Scene;
using alteria;
using EasyBuildSystem.Features;
using Red;
using GARBEZO;

namespace UI
{
    //家具管理
    public class MapWidgetPlayerFunctionFurniture : MapWidgetBase<FurnitureComp, UIHUDFunctionFurniture>
    {
        /// <summary>
        /// Cached in RefreshVisible and read by the red-point handler; it stays at its default
        /// until the first refresh in None mode.
        /// </summary>
        private FunctionType mFunctionType; // 配置FunctionID
        
        public MapWidgetPlayerFunctionFurniture(HUDMapManager manager) : base(manager)
        {
            Element.OnClick = OnClick;
        }
        
        private void OnClick()
        {
            var furniture = Data?.Furniture;
            if (furniture == null)
            {
                return;
            }
            var decorateCfg = CFurnitureDecorate.I(furniture.cfgID);

            // The FunctionID from the decorate config is cast directly to FunctionType; the build
            // selection is cleared after navigating.
            UIHelper.GoToFunction((FunctionType)decorateCfg.FunctionID, true);
            BuildManager.CancelSelect();
        }
        
        protected override void OnLoadUnit()
        {
            Name = $"Furniture_{Data.Furniture.cfgID}";
            RefreshUI();
            Element.HideName(true);
            if (mFollowUnitObj == null)
            {
                mFollowUnitObj = Data.GetHeadRoot();
            }

            EventMgr.I.RegisterEvent(TEventType.OnOperateMoveStart, OnOperateMoveStart, this);
            EventMgr.I.RegisterEvent(TEventType.OnOperateMoveEnd, OnOperateMoveEnd, this);
            EventMgr.I.RegisterEvent<PieceBehaviour, PieceBehaviour>(TEventType.OnSelectPieceChange, OnSelectPieceChange, this);
            EventMgr.I.RegisterEvent<BuildMode, BuildMode>(TEventType.OnBuildModeChanged, OnBuildModeChanged, this);
            EventMgr.I.RegisterEvent<RedPointType>(TEventType.RefreshRedPoint, OnRefreshRedPoint, this); // 请注意：对功能的红点产生变化的事件
        }

        private void OnOperateMoveStart()
        {
            // The name is revealed during a move only in None mode.
            if (BuildManager.CurMode == BuildMode.None)
            {
                Element.ShowName();
            }
        }
        private void OnOperateMoveEnd()
        {
            // After a move the name stays visible only if the build mode is still None.
            Element.HideName(BuildManager.CurMode != BuildMode.None);
        }
        
        private void OnSelectPieceChange(PieceBehaviour arg1, PieceBehaviour cur)
        {
            RefreshVisible();
        }

        private void OnBuildModeChanged(BuildMode arg1, BuildMode cur)
        {
            RefreshVisible();
        }
        
        private void OnRefreshRedPoint(RedPointType redPointType)
        {
            // Maps the red-point type back to a function and compares it with the cached type, so
            // red points of other functions cause no refresh.
            FunctionType funType = RedPointConfig.RedTypeToFunction(redPointType);
            if (mFunctionType == funType)
            {
                RefreshVisible();
            }
        }
        
        protected override void OnUnLoadUnit()
        {
            // Releases the effect and every handler registered in OnLoadUnit.
            base.OnUnLoadUnit();
            Element?.ReleaseEffect();
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshUI()
        {
            var cfg = CFurnitureDecorate.I(Data.Furniture.cfgID);
            Element.Refresh(cfg.FunctionID);
            RefreshVisible();
        }

        private void RefreshEffect()
        {
            var cfg = CFurnitureDecorate.I(Data.Furniture.cfgID);
            bool show = false;
            // The effect shows only for the BlackMarket function, and only while a leaderboard
            // config exists for the player's current RankCfgId.
            if (cfg.FunctionID == (int)FunctionType.BlackMarket && CBlackMarketLeaderboardAct.I(G.Player.GetMeta<BlackMarketMeta>().RankCfgId) != null)
            {
                show = true;
            }

            if (show)
            {
                Element.AddEffect("DK_Win_FX_1_BlackMarket");
            }
            else
            {
                Element.ReleaseEffect();
            }
        }

        private void RefreshVisible()
        {
            // Outside None mode both icon and shake are always off.
            if (BuildManager.CurMode == BuildMode.None)
            {
                // Re-reads the function type here so OnRefreshRedPoint compares against the
                // current config.
                mFunctionType = (FunctionType)CFurnitureDecorate.I(Data.Furniture.cfgID).FunctionID;
                RedPointType redType = RedPointConfig.FunctionToRedType(mFunctionType);
                // A red count of 3 forces the icon on and shaking. A count of 0 stops the shake
                // and shows the icon only if the selected piece has this furniture's cfgId.
                if (RedPointManager.Instance.GetRedCount(redType) > 0)
                {
                    Element.SetIconActive(true);
                    Element.PlayShake();
                }
                else
                {
                    Element.StopShake();
                    Element.SetIconActive(BuildManager.SelectedPiece != null && BuildManager.SelectedPiece.pieceBindData.cfgId == Data.Furniture.cfgID);
                }
            }
            else
            {
                Element.SetIconActive(false);
                Element.StopShake();
            }

            RefreshEffect();
        }
    }
}
