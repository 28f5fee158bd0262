/*
 * Keeps one floor piece per cell of the floor area, stored row by row so that a cell's index is y
 * × width + x. The pieces are created the first time FloorList is read in play mode. Loading
 * writes skin config IDs into the pieces' bind data in layers: the default skin over the whole
 * area, then each saved rectangle, then 0 for cells of rooms not in the Room state. After that the
 * pieces load their models asynchronously, cancelled when this object is destroyed. SetRoomUnLock
 * gives a room's zeroed cells the default skin, and a separate view-only edit piece is created on
 * demand.
 */
using System.Collections;
using System.Collections.Generic;

using Cysharp.Threading.Tasks;

using Framework;

using GameEvent;

using Logic;

using UnityEngine;
using UnityEngine.Events;

using GameCommon.Cfg;

namespace EasyBuildSystem.Features {
    public class FloorManager : BuildManagerBase {
        PieceBehaviour mEditPiece;

        private List<PieceBehaviour> mFloorList = new List<PieceBehaviour>();

        /// <summary>
        /// In play mode an empty list triggers GenerateEmptyFloor. In edit mode the stored list is
        /// returned even when it is empty.
        /// </summary>
        List<PieceBehaviour> FloorList {
            get {
                if (Application.isPlaying) {
                    if (mFloorList == null || mFloorList.Count == 0) {
                        GenerateEmptyFloor();
                    }
                }

                return mFloorList;
            }
        }

        /// <summary>
        /// Built once, in the group "Floor_Edit", as a view-only piece at the origin with unit
        /// scale and no rotation.
        /// </summary>
        public PieceBehaviour EditPiece {
            get {
                if (mEditPiece == null) {
                    var group = GetManager<GroupManager>().GetGroupBehaviour("Floor_Edit", FurnitureCategory.floor.ToString());
                    var pieceBehaviour = PieceManager.GeneratePieceBehaviour(FurnitureCategory.floor.ToString());
                    group.AddPiece(pieceBehaviour);
                    pieceBehaviour.OnlyView = true;
                    pieceBehaviour.transform.localScale = Vector3.one;
                    pieceBehaviour.UnitTransform.Rotation = Quaternion.identity;
                    pieceBehaviour.UnitTransform.GPosition = new Vector3(0, 0, 0);
                    mEditPiece = pieceBehaviour;
                }

                return mEditPiece;
            }
        }

        /// <summary>
        /// Builds one piece per cell, each in its own group named by its index, at grid position
        /// (x, 1, y). For example, a 4 by 3 area gives 12 pieces, and cell (1, 2) has index 9.
        /// </summary>
        private void GenerateEmptyFloor() {
            Vector2Int sizeVector = GetManager<AreaManager>().GetAreaByID(AreaType.Floor).size;
            mFloorList ??= new List<PieceBehaviour>();
            mFloorList.Clear();
            var categoryStr = FurnitureCategory.floor.ToString();
            ForeachIndex(Vector2Int.zero, sizeVector, sizeVector, (x, y, index) => {
                var group = GetManager<GroupManager>().GetGroupBehaviour($"Floor_{index}", categoryStr);
                var pieceBehaviour = PieceManager.GeneratePieceBehaviour(categoryStr);
                group.AddPiece(pieceBehaviour);
                // Scale, rotation and position are set only when the piece has a UnitTransform,
                // but the piece is added to the list either way.
                if (pieceBehaviour.UnitTransform != null) {
                    pieceBehaviour.UnitTransform.Scale = Vector3.one;
                    pieceBehaviour.UnitTransform.Rotation = Quaternion.identity;
                    pieceBehaviour.UnitTransform.GPosition = new Vector3(x, 1f, y);
                }

                pieceBehaviour.gameObject.SetActive(true);
                mFloorList.Add(pieceBehaviour);
            });
        }

        /// <summary>
        /// Turns a start corner and a size into exclusive end bounds.
        /// </summary>
        void ForeachIndex(Vector2Int star, Vector2Int size, Vector2Int allSize, System.Action<int, int, int> action) {
            ForeachIndex(star.x, star.y, star.x + size.x, star.y + size.y, allSize.x, action);
        }

        /// <summary>
        /// Walks rows in the outer loop and columns in the inner loop, and skips negative indexes.
        /// For example, start (2, 1), end (4, 3) and sizeX 5 give indexes 7, 8, 12 and 13.
        /// </summary>
        void ForeachIndex(int startX, int startY, int endX, int endY, int sizeX, System.Action<int, int, int> action) {
            for (int j = startY; j < endY; j++)
            for (int i = startX; i < endX; i++) {
                int index = j * sizeX + i;

                if (index < 0) continue;

                action?.Invoke(i, j, index);
            }
        }

        /// <summary>
        /// Visits the cells of every edit rectangle bound to the room, since one room may have
        /// several rectangles.
        /// </summary>
        void ForeachByRoomID(int roomId, System.Action<int, int, PieceBehaviour> action) {
            var _behaviour = GetManager<AreaManager>().GetAreaByID(AreaType.Floor);
            var sizeVector = _behaviour.size;

            foreach (var editArea in _behaviour.editAreaRectDatas) {
                if (editArea.bindRoomID != roomId)
                    continue;

                ForeachIndex(editArea.StartPos, editArea.Size, sizeVector, (x, y, index) => {
                    // Cells whose index lies beyond the floor list are skipped.
                    if (index > FloorList.Count - 1) {
                        return;
                    }

                    action?.Invoke(x, y, FloorList[index]);
                });
            }
        }

        /// <summary>
        /// A default skin ID of 0 or less falls back to NewPlayerDefaultUnLockSkinId, or to 1 when
        /// that has no value. Each cell also records its own grid coordinates.
        /// </summary>
        private void FillDefaultData(int defaultSkinID) {
            var defaultCfgId = defaultSkinID > 0 ? defaultSkinID : GameCommon.Const.FurnitureConst.NewPlayerDefaultUnLockSkinId.GetValueOrDefault(1);
            var sizeVec = AreaFloorSize;
            ForeachIndex(Vector2Int.zero, sizeVec, sizeVec, (x, y, index) => {
                var pieceBehaviour = FloorList[index];
                pieceBehaviour.pieceBindData.cfgId = defaultCfgId;
                {
                    pieceBehaviour.pieceBindData.indexX = x;
                    pieceBehaviour.pieceBindData.indexY = y;
                }
            });

            FillRoomData();
        }

        /// <summary>
        /// Sets config 0 on the cells of every room that is not in the Room state.
        /// </summary>
        private void FillRoomData() {
            foreach (var roomBehaviour in GetManager<RoomManager>().Rooms) {
                int roomID = roomBehaviour.roomID;
                if (roomBehaviour.mRoomState == RoomState.Room) {
                    continue;
                }

                ForeachByRoomID(roomID, (x, y, piece) => {
                    piece.pieceBindData.cfgId = 0;
                });
            }
        }

        /// <summary>
        /// Writes the rectangle's config ID into cells x to x + width - 1 and y to y + height - 1.
        /// For example, x 2, width 3 covers columns 2, 3 and 4.
        /// </summary>
        private void FillData(alteria.FloorSkinData skinData) {
            var sx = skinData.x;
            var sy = skinData.y;
            var ex = sx + skinData.width;
            var ey = sy + skinData.height;
            var sizeX = AreaFloorSize.x;

            ForeachIndex(sx, sy, ex, ey, sizeX, (i, j, index) => {
                var pieceBehaviour = FloorList[index];
                pieceBehaviour.pieceBindData.cfgId = skinData.cfgID;
                {
                    pieceBehaviour.pieceBindData.indexX = i;
                    pieceBehaviour.pieceBindData.indexY = j;
                }
            });
        }

        /// <summary>
        /// 设置底板方间皮肤
        /// </summary>
        public void StartLoadSkin(IEnumerable<alteria.FloorSkinData> skinDatas, int defaultSkinID) {
            // The order decides which layer wins: the default first, then saved rectangles
            // override it, and the room clearing runs last so cells of rooms not in the Room state
            // end with config 0.
            FillDefaultData(defaultSkinID);
            foreach (var skinData in skinDatas) {
                FillData(skinData);
            }
            
            FillRoomData();
            foreach (var t in FloorList) {
                t.LoadModelAsync(gameObject.GetCancellationTokenOnDestroy()).Forget();
            }
        }

        /// <summary>
        /// Only the cells inside this rectangle reload their models, even though FillRoomData may
        /// also change cells outside it.
        /// </summary>
        public void StartLoadSkin(alteria.FloorSkinData skinData) {
            FillData(skinData);

            FillRoomData();
            
            ForeachIndex(skinData.x, skinData.y, skinData.x + skinData.width, skinData.y + skinData.height, AreaFloorSize.x, (i, j, index) => {
                FloorList[index].LoadModelAsync(gameObject.GetCancellationTokenOnDestroy()).Forget();
            });
        }

        /// <summary>
        /// Read from AreaManager on every access, so it always reflects the current floor area.
        /// </summary>
        private Vector2Int AreaFloorSize {
            get {
                return GetManager<AreaManager>().GetAreaByID(AreaType.Floor).size;
            }
        }

        /// <summary>
        /// Cells already holding a non-zero config keep it, and only zeroed cells get the default.
        /// Every floor piece then reloads, not just this room's.
        /// </summary>
        public void SetRoomUnLock(int roomID, int defaultSkinID) {
            var defaultCfgId = defaultSkinID > 0 ? defaultSkinID : GameCommon.Const.FurnitureConst.NewPlayerDefaultUnLockSkinId.GetValueOrDefault(1);
            ForeachByRoomID(roomID, (x, y, piece) => {
                piece.pieceBindData.cfgId = piece.pieceBindData.cfgId == 0 ? defaultCfgId : piece.pieceBindData.cfgId;
                {
                    piece.pieceBindData.indexX = x;
                    piece.pieceBindData.indexY = y;
                }
                piece.gameObject.SetActive(true);
            });
            foreach (var t in FloorList) {
                t.LoadModelAsync(gameObject.GetCancellationTokenOnDestroy()).Forget();
            }
        }
    }
}
