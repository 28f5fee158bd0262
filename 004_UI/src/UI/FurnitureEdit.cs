/*
 * Runs the action panel for the currently selected building piece. It rebuilds which buttons are
 * visible and the name, icon and power labels when the panel is shown, when the build mode
 * changes, when the selection changes and when a furniture upgrade finishes. ResetButton first
 * hides every child of the button list. It then turns buttons back on from the piece's state and
 * its CFurnitureDecorateCfg, which it stores in selectedCfg. RefreshBaseInfo and several click
 * handlers read that field, so ResetButton has to run before them. Click handlers forward to
 * BuildManager, to FurnitureMeta requests, or open other windows.
 */
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using alteria;
using Logic;
using System;
using EasyBuildSystem.Features;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Furniture/FurnitureEdit.prefab")]
    public partial class FurnitureEdit: UIPart
    {
        /// <summary>
        /// Config of the selected piece, written only by ResetButton. It keeps its previous value
        /// when ResetButton returns before assigning it, such as with no selection or in skin edit.
        /// </summary>
        CFurnitureDecorateCfg selectedCfg;
        /// <summary>
        /// Binds all prefab references and click listeners before the panel is first shown.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        protected override void OnShown()
        {
            base.OnShown();
            // ResetButton must come first because it sets selectedCfg, which RefreshBaseInfo
            // reads.
            ResetButton();
            RefreshBaseInfo();
        }
        protected override void RegisterEvent()
        {
            // Each registration passes this as owner, so the single UnregisterEvent(this) call
            // removes all three handlers together.
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnFurnitureUpgradeFinished, OnFurnitureUpgradeFinished, this);
            GameEvent.EventMgr.I.RegisterEvent<BuildMode, BuildMode>(GameEvent.TEventType.OnBuildModeChanged, OnChangedBuildMode, this);
            GameEvent.EventMgr.I.RegisterEvent<PieceBehaviour, PieceBehaviour>(GameEvent.TEventType.OnSelectPieceChange, OnChangeSelect, this);
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        void HideAllButton()
        {
            var parent = mGoBuyBtn.transform.parent;
            // i holds the child count taken once at the start, and k walks every child index from
            // 0 to count minus 1.
            for (int i = parent.childCount, k = 0; k < i; k++)
            {
                parent.GetChild(k).gameObject.SetActive(false);
            }
        }

        void ResetButton()
        {
            // Hiding everything first keeps buttons from the previous selection or mode from
            // staying visible, including when nothing is selected.
            HideAllButton();
            var select = BuildManager.SelectedPiece;
            if (select == null)
                return;

            // Skin edit gets its own button set and returns before selectedCfg is touched.
            if (select.IsSkinEdit())
            {
                mGoCloseBtn.SetActive(true);
                RefreshBuySkinBtn();
                mBtnApplyAll.SetActive(select.IsFloorSkinEdit() || select.IsWallPaperWorkEdit());
                mBtnFloorExtend.SetActive(select.IsFloorSkinEdit());
                mBtnFloorScale.SetActive(select.IsFloorSkinEdit());
                mBtnNextBtn.SetActive(select.IsWallPaperWorkEdit());
                mBtnForeBtn.SetActive(select.IsWallPaperWorkEdit());

                return;
            }

            bool show;
            // A created piece takes its config id and display flag from the FurnitureMeta record
            // under its ID. Any other piece uses the config id bound to the piece, with show
            // forced to false, so it never gets the store button.
            if (select.IsCreate())
            {
                var data = G.Player.GetMeta<FurnitureMeta>().GetFurniture(select.ID);
                selectedCfg = CFurnitureDecorate.I(data.cfgID);
                show = data.show;
            }
            else
            {
                show = false;
                selectedCfg = CFurnitureDecorate.I(select.pieceBindData.cfgId);
            }

            // With no config, every button stays hidden, the close button included.
            if (selectedCfg == null)
                return;

            // Outside None mode the piece is being placed or edited, so buy and rotate
            // apply. In None mode only the edit button is offered.
            var isCreate = BuildManager.CurMode != BuildMode.None;
            // Wall decorations get next and previous buttons but never the rotate button.
            bool is_scenery = selectedCfg.Type == FurnitureConst.CFurnitureWallDecorateType;
            RefreshBuyBtn(isCreate);
            mGoRotationBtn.SetActive(isCreate && !is_scenery);
            mGoEditBtn.SetActive(!isCreate);

            // The storage button needs all of these: a type 2 piece, None mode, a linked
            // building, and a config other than one excluded id.
            bool res_show = (selectedCfg.Type == 2) && !isCreate && selectedCfg.Building > 0 && selectedCfg.ID != 11001001;
            RefreshResStorageBtn(res_show);
            mGoCloseBtn.SetActive(true);

            bool btn_store_show = selectedCfg.ID != 11101001;
            // Storing needs the piece to be on display, the mode to be other than None,
            // and the config to be other than one excluded id.
            mGoStoredBtn.SetActive(btn_store_show && show && isCreate);
            mBtnNextBtn.SetActive(is_scenery);
            mBtnForeBtn.SetActive(is_scenery);

            // The skin button appears only when the config lists at least one skin, and the hero
            // show button only when HeroShow is non-empty.
            mBtnSkin.SetActive((selectedCfg.FurnitureSkin.Count > 0));
            mBtnHeroShow.SetActive(!string.IsNullOrEmpty(selectedCfg.HeroShow));

            // Only tavern pieces can show the upgrade button, and only once the TavernUpgrade
            // function is unlocked.
            if (selectedCfg.Type == (int)FurnitureType.Tavern)
            {
                bool unlock = G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.TavernUpgrade, false);
                mBtnUpgradeBtn.SetActive(unlock);
            }
            else
            {
                mBtnUpgradeBtn.SetActive(false);
            }
        }

        /// <summary>
        /// In skin edit it shows the skin's own name and hides the type icon. Otherwise it fills
        /// icon, name and power from selectedCfg.
        /// </summary>
        void RefreshBaseInfo()
        {
            var select = BuildManager.SelectedPiece;
            if (select == null)
                return;

            if (select.IsSkinEdit())
            {
                var skin = CFurnitureSkin.I(select.SkinCfgID());
                mGARBEZOTextNameTxt.text = skin.Name;
                mGARBEZOImageIcon.gameObject.SetActive(false);
                return;
            }
            if (selectedCfg == null)
                return;

            mGARBEZOImageIcon.gameObject.SetActive(true);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, FurnitureConst.GetFurnitureTypeIcon(selectedCfg.Type));
            mGARBEZOTextNameTxt.text = selectedCfg.Name;
            // The power row is hidden when Power is zero or below, though its text is still
            // written.
            mGoPower.SetActive(selectedCfg.Power > 0);
            mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(selectedCfg.Power);
        }

        /// <summary>
        /// The show argument is the caller's mode check. Inside, isCreate instead means the piece
        /// already exists: existing pieces show the confirm text, and new ones show the item and
        /// amount it costs to create.
        /// </summary>
        void RefreshBuyBtn(bool show)
        {
            mGoBuyBtn.SetActive(show);
            if (!show)
                return;

            int itemID;
            long cost;
            // No null check here; ResetButton, the only caller, returns earlier when nothing is
            // selected.
            var select = BuildManager.SelectedPiece;
            var isCreate = select.IsCreate();
            mGoBuySureTxt.SetActive(isCreate);
            mItemUnitViewBuyItem.gameObject.SetActive(!isCreate);

            if (!isCreate)
            {
                var meta = G.Player.GetMeta<FurnitureMeta>();

                meta.GetCurCreateCost(select.pieceBindData.cfgId, out itemID, out cost);
                mItemUnitViewBuyItem.Refresh(itemID, cost);
                // A zero cost swaps the amount label for the free text key instead of showing 0.
                if (cost == 0)
                {
                    mItemUnitViewBuyItem.SetAmountLabelText("Text_Btn_Free");
                }
            }
        }

        /// <summary>
        /// In skin edit the buy button always shows the confirm text and never a cost item.
        /// </summary>
        void RefreshBuySkinBtn()
        {
            mGoBuyBtn.SetActive(true);
            mGoBuySureTxt.SetActive(true);
            mItemUnitViewBuyItem.gameObject.SetActive(false);

        }
        /// <summary>
        /// Shows the stored amount of the resource tied to the config's linked building. For
        /// example, a count of 250 with a max of 1000 gives the label "250/1000" and a slider value
        /// of 0.25.
        /// </summary>
        void RefreshResStorageBtn(bool show)
        {
            mGoResourceBtn.SetActive(show);
            if (!show)
                return;
            var type = CBuilding.I(selectedCfg.Building).ItemID;
            var meta = G.Player.GetMeta<ResMeta>();

            long count = meta.GetRes(type);
            long max_count = meta.GetResMaxCount(type);

            mItemUnitViewResourceBtn.Refresh(type, 0, 0);
            mItemUnitViewResourceBtn.SetAmountLabelText($"{count}/{max_count}");
            mStorageSlider.value = (float)count / max_count;
        }

        /// <summary>
        /// Skin edit routes to ApplySkin; every other piece goes through
        /// BuildManager.ApplyBehaviour.
        /// </summary>
        private void OnBtnBuyBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var select = BuildManager.SelectedPiece;
            if (select.IsSkinEdit())
            {
                ApplySkin(select);

                return;
            }

            var errCode = BuildManager.ApplyBehaviour(select);
            // This error code returns before CheckErrorCode, so no error tip is raised here for
            // it.
            if (errCode == ErrCode.ErrCodeFurniturePlacedNeedItem)
            {
                return;
            }

            if (UIHelper.CheckErrorCode(errCode))
            {
                // After a successful apply in Edit or Placement mode, the mode becomes Edit and
                // the selection is cleared. In None mode the selection is kept.
                if(BuildManager.CurMode == BuildMode.Edit || BuildManager.CurMode == BuildMode.Placement)
                {
                    BuildManager.ChangeBuildMode(BuildMode.Edit);
                    BuildManager.CancelSelect();
                }
            }
        }

        private void OnBtnRotationBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            EasyBuildSystem.Features.BuildManager.I.GetManager<BuilderSelectManager>().RotatePreview();
        }

        private void OnBtnEditBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            BuildManager.ChangeBuildMode(BuildMode.Edit);
        }

        private void OnBtnResourceBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }
        private void OnBtnExteriorBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }
        /// <summary>
        /// Moves the selected piece to the cellar by its ID. On failure a tip is shown and the
        /// selection stays, and on success the selection is cleared.
        /// </summary>
        private void OnBtnStoredBtnTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            var select = BuildManager.SelectedPiece;
            if (select == null)
                return;

            var errCode = G.Player.GetMeta<FurnitureMeta>().PutFurnitureToCellarReq(select.ID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
                return;
            }
            BuildManager.CancelSelect();
        }

        /// <summary>
        /// What closing does depends on the mode. In Edit mode the piece is saved and editing ends,
        /// or the skin list reopens. In Placement mode the shop reopens. In None mode the
        /// selection is only cleared.
        /// </summary>
        private void OnBtnCloseBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (BuildManager.CurMode == BuildMode.Edit)
            {
                var select = BuildManager.SelectedPiece;
                if (select.IsSkinEdit())
                {
                    BuildManager.CancelSelect();
                    WndMgr.Show<FurnitureDdecoration>();
                }
                else
                {
                    // 保存
                    BuildManager.ApplyBehaviour(select);
                    // 退出编辑模式
                    BuildManager.CancelSelect();
                    BuildManager.ExitModel();
                }
            }
            else if (BuildManager.CurMode == BuildMode.Placement)
            {
                // The selection is cleared before the mode switches to Edit, and the shop opens
                // afterwards.
                BuildManager.CancelSelect();                
                BuildManager.ChangeBuildMode(BuildMode.Edit);
                WndMgr.Show<FurnitureShop>();
            }
            else if (BuildManager.CurMode == BuildMode.None)
            {
                BuildManager.CancelSelect();
            }
        }

        /// <summary>
        /// Next and previous both step through BuilderSelectManager; ResetButton shows them for
        /// wall decorations and wallpaper skin edit.
        /// </summary>
        private void OnBtnNextBtnTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            BuildManager.I.GetManager<BuilderSelectManager>().MoveNext();
        }

        private void OnBtnForeBtnTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            BuildManager.I.GetManager<BuilderSelectManager>().MovePrev();
        }

        /// <summary>
        /// Needs a config with at least one skin and a selected piece. View-only pieces open the
        /// skin window with furnitureId 0 and a preview callback, while real pieces pass their own
        /// ID and no callback.
        /// </summary>
        private void OnBtnSkinTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (selectedCfg == null || selectedCfg.FurnitureSkin.Count == 0)
                return;
            var select = BuildManager.SelectedPiece;
            if (select == null)
                return;
            if(select.OnlyView)
            {
                WndMgr.Show<FurnitureSkin>(new UIFurnitureSkinData() 
                {
                    furnitureCfgId = selectedCfg.ID,
                    furnitureId = 0,
                    onChangeDecorateSkin = OnPreviewSkinChange
                });
            }
            else
            {
                WndMgr.Show<FurnitureSkin>(new UIFurnitureSkinData()
                {
                    furnitureCfgId = selectedCfg.ID,
                    furnitureId = select.ID
                });
            }
        }

        /// <summary>
        /// Swaps the selected piece's prefab to the chosen skin while keeping its config id and ID.
        /// It does nothing if the piece has been destroyed.
        /// </summary>
        void OnPreviewSkinChange(int skinId)
        {
            var piece = BuildManager.SelectedPiece;
            if (GARBEZO.Common.IsDestroyed(piece))
                return;

            // Forget starts the replacement without awaiting it, so this method returns before the
            // new prefab is in place.
            BuildManager.ReplacePrefab(piece, piece.pieceBindData.cfgId, skinId, piece.ID).Forget();
        }

        /// <summary>
        /// Acts only for tavern configs: it opens the building popup for a fixed building id with
        /// upgrade switching allowed, then clears the selection.
        /// </summary>
        void OnBtnUpgradeBtnTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (selectedCfg == null)
                return;
            if (selectedCfg.Type != (int)FurnitureType.Tavern)
                return;
            //切换神殿
            WndMgr.Show<UIBuildingPopup>(new UIBuildingData()
            {
                BuildingID = 1426001,//固定神殿ID
                CanSwitchUpgrade = true
            });

            BuildManager.CancelSelect();
        }

        /// <summary>
        /// View-only pieces have no furniture record to show heroes for, so only a real piece's ID
        /// is passed on.
        /// </summary>
        void OnBtnHeroShowTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var select = BuildManager.SelectedPiece;
            if (select == null)
                return;
            //只是预览
            if (select.OnlyView)
                return;

            WndMgr.Show<FurnitureHeroShow>(new FurnitureHeroShowData()
            {
                furnitureId = select.ID
            });
        }
        void OnChangedBuildMode(BuildMode last, BuildMode cur)
        {
            ResetButton();
        }
        /// <summary>
        /// Both the button set and the labels depend on the new selection, so both are rebuilt.
        /// </summary>
        void OnChangeSelect(PieceBehaviour last, PieceBehaviour cur)
        {
            ResetButton();
            RefreshBaseInfo();
        }

        /// <summary>
        /// The upgraded id is ignored; the panel simply redraws from the current selection.
        /// </summary>
        void OnFurnitureUpgradeFinished(long id)
        {
            ResetButton();
            RefreshBaseInfo();
        }
        
    }
}
