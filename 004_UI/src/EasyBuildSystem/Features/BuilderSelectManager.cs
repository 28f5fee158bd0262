/*
 * Owns the single current piece selection in build mode and passes changes on to sibling
 * components. Setting SelectedPiece cancels the old piece's highlight and selects the new one. It
 * then calls enter, exit or change on every IMgrSelect component on the same GameObject before
 * firing the selection event. Mode changes, skin-edit requests and taps on empty space all go
 * through this setter. Next and previous requests are forwarded only to components that accept the
 * current piece, and touch handlers are hooked to static EasyTouch events in Awake and removed in
 * OnDestroy.
 */
using GameCommon;
using HedgehogTeam.EasyTouch;
using UI;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BuilderSelectManager : BuildManagerBase
    {
        PieceBehaviour mSelectedPiece;
        bool mInOverUI = false;

        /// <summary>
        /// Selection survives only while something is selected and the mode is neither Observation
        /// nor Expansion.
        /// </summary>
        bool CanOperationSelect
        {
            get
            {
                return CurrentMode != BuildMode.Observation && CurrentMode != BuildMode.Expansion &&
                       SelectedPiece != null;
            }
        }

        public PieceBehaviour SelectedPiece
        {
            get { return mSelectedPiece; }
            set
            {
                // When the owning manager blocks selection, every assignment, including null, is
                // dropped silently.
                if (!Mgr.CanSelect)
                {
                    return;
                }
                // Assigning the same reference again does nothing, so no events repeat.
                if (mSelectedPiece != value)
                {
                    var lastPiece = mSelectedPiece;
                    var id = lastPiece?.ID ?? 0;
                    var idNew = value?.ID ?? 0;
                    // True only when two distinct objects share a nonzero ID, for example old ID 7
                    // and new ID 7. Selecting from or to null gives ID 0 and therefore false.
                    var isSimilarity = id == idNew && id != 0 && idNew != 0;
                    if (lastPiece != null)
                    {
                        lastPiece.UnitSelect?.CancelSelect(isSimilarity);
                    }

                    mSelectedPiece = value;

                    if (mSelectedPiece != null)
                    {
                        mSelectedPiece.UnitSelect?.Select(isSimilarity);
                    }
                    // Sibling managers are told after the field is updated, so they see the new
                    // selection.
                    OnSelect(lastPiece, value);

                    BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnSelectPieceChange, lastPiece, value);
                }
            }
        }

        void OnSelect(PieceBehaviour last, PieceBehaviour cur)
        {
            var allMgrSelects = GetComponents<IMgrSelect>();
            foreach (var mgrSelect in allMgrSelects)
            {
                var last1 = mgrSelect.CanSelect(last);
                var cur1 = mgrSelect.CanSelect(cur);

                // Each component compares whether it accepted the old piece and the new one. False
                // to true enters, true to false exits, true to true changes, and false to false is
                // ignored.
                if (last1 && !cur1)
                {
                    mgrSelect.OnExitSelect(last);
                }
                else if (!last1 && cur1)
                {
                    mgrSelect.OnEnterSelect(cur);
                }
                else if (last1 && cur1)
                {
                    mgrSelect.OnChangeSelect(last, cur);
                }
            }
        }

        public override void OnChangeModel(BuildMode last, BuildMode cur)
        {
            if (CanOperationSelect)
                return;
            CancelSelect();
        }

        public void StartEditSkin(int skinTyp, int skinID)
        {
            switch (skinTyp)
            {
                case 3:
                    // The framework skin is applied first, then the door piece is selected.
                    BuildManager.ChangeFrameworkSkin(skinID);
                    this.SelectedPiece = this.GetManager<PieceManager>().GetPieceByCategory(FurnitureCategory.door);
                    break;
                case 2:
                {
                    // Wallpaper branch: the shared edit piece gets the skin config, reloads its
                    // model and is placed on the first wallpaper piece's grid position before it
                    // is selected.
                    PieceBehaviour pieceBehaviour = this.GetManager<BuildWallpaperManager>().EditPiece;
                    if (pieceBehaviour == null)
                        return;
                    pieceBehaviour.pieceBindData.cfgId = skinID;
                    pieceBehaviour.LoadModel();
                    pieceBehaviour.gameObject.SetActive(true);
                    pieceBehaviour.UnitTransform.Scale = Vector3.one;
                    var first = this.GetManager<BuildWallpaperManager>().GetFirst();
                    pieceBehaviour.UnitTransform.GPosition = first.UnitTransform.GPosition;
                    this.SelectedPiece = pieceBehaviour;
                    break;
                }
                case 1:
                {
                    // Floor branch: the same steps as wallpaper, but the edit piece keeps its
                    // current grid position. Any other skin type returns without changing the
                    // selection.
                    var pieceBehaviour = this.GetManager<FloorManager>().EditPiece;
                    if (pieceBehaviour == null)
                        return;
                    pieceBehaviour.pieceBindData.cfgId = skinID;
                    pieceBehaviour.LoadModel();
                    pieceBehaviour.gameObject.SetActive(true);
                    pieceBehaviour.UnitTransform.Scale = Vector3.one;
                    this.SelectedPiece = pieceBehaviour;
                    break;
                }
                default:

                    return;
            }
        }

        public void CancelSelect()
        {
            this.SelectedPiece = null;
        }

        public void CancelSelect(PieceBehaviour piece)
        {
            // Reference comparison, so only the selected instance clears the selection.
            if (piece == SelectedPiece)
            {
                CancelSelect();
            }
        }

        public void RotatePreview()
        {
            if (mSelectedPiece == null)
            {
                return;
            }
            
            mSelectedPiece.UnitTransform.FixRotation();
        }

        public void MoveNext()
        {
            var allMgrSelects = GetComponents<IMoveNextOrPrev>();
            foreach (var mgrSelect in allMgrSelects)
            {
                // Only components that both step and accept the current piece are moved, so a
                // stepping manager that does not own this category is skipped.
                if (mgrSelect is IMgrSelect s &&
                    s.CanSelect(mSelectedPiece))
                {
                    mgrSelect.MoveNext();
                }

            }
        }

        public void MovePrev()
        {
            var allMgrSelects = GetComponents<IMoveNextOrPrev>();
            foreach (var mgrSelect in allMgrSelects)
            {
                if (mgrSelect is IMgrSelect s &&
                    s.CanSelect(mSelectedPiece))
                {
                    mgrSelect.MovePrev();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();

            EasyTouch.On_TouchUp += On_TouchUp;
            EasyTouch.On_TouchStart += On_TouchStart;
        }

        void On_TouchStart(Gesture gesture)
        {
            if (mSelectedPiece == null) return;
            if (CurrentMode == BuildMode.Placement) return;
            // Movement of more than 3 units between the start and current position means this is
            // not a tap, so it is ignored.
            if (Vector3.Distance(gesture.position, gesture.startPosition) > 3)
                return;
            if (!Mgr.CanOperation)
                return;
            var isOver = UIHelper.IsOverUI(Input.mousePosition, true);
            // Remembered so that a touch which began over UI is not taken as a tap on empty space
            // when it ends.
            mInOverUI = isOver;
        }

        void On_TouchUp(Gesture gesture)
        {
            if (mSelectedPiece == null) return;
            if (CurrentMode == BuildMode.Placement) return;
            if (Vector3.Distance(gesture.position, gesture.startPosition) > 3)
                return;
            if (!Mgr.CanOperation)
                return;
            if (mInOverUI)
                return;
            mInOverUI = false;

            var isOver = UIHelper.IsOverUI(Input.mousePosition, true);
            if (isOver)
                return;
            // The ray check is limited to the selected piece's category; tapping anything other
            // than that piece drops the selection.
            var behaviour = this.GetManager<BuildRayManager>().CheckHandleBehaviour(mSelectedPiece.category);

            if (behaviour != mSelectedPiece)
            {
                CancelSelect();
            }
        }

        void OnDestroy()
        {
            // Without this, the static events would keep calling into a destroyed manager.
            EasyTouch.On_TouchUp -= On_TouchUp;
            EasyTouch.On_TouchStart -= On_TouchStart;
        }
    }
}
