/*
 * Keeps an ordered list of wallpaper pieces plus an ID lookup built from it, and answers nearest,
 * first, next and previous queries over them. ResetSortID must run before GetPiece, GetAllPieces,
 * FindNext or FindForeSocket, because the dictionary only exists after it; GetNearest and GetFirst
 * guard against a missing list instead. The list keeps the caller's order and any null entries,
 * while the dictionary skips nulls. EditPiece lazily builds one view-only wallpaper piece that is
 * used for skin editing.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using Render.Scene;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BuildWallpaperManager : BuildManagerBase
    {
        [System.NonSerialized] List<PieceBehaviour> mPieceBehaviours;
        private Dictionary<long, PieceBehaviour> mPieceDic;

        public void ResetSortID(List<PieceBehaviour> datas)
        {
            mPieceBehaviours ??= new List<PieceBehaviour>();
            mPieceBehaviours.Clear();
            mPieceBehaviours.AddRange(datas);
            mPieceDic = new Dictionary<long, PieceBehaviour>();
            mPieceDic.Clear();
            
            foreach (var piece in mPieceBehaviours)
            {
                if (piece == null) continue;
                // TryAdd keeps the first piece seen for an ID, so with duplicate IDs GetPiece
                // returns the earlier one while the list still holds both.
                mPieceDic.TryAdd(piece.ID, piece);
            }
        }

        public PieceBehaviour GetPiece(long id)
        {
            return mPieceDic.GetValueOrDefault(id);
        }

        public IEnumerable<PieceBehaviour> GetAllPieces()
        {
            return mPieceDic.Values;
        }

        public Vector3 GetGridPosition(Vector3 pos)
        {
            var socket = GetNearest(pos);

            // With no pieces the input position comes back unchanged.
            if (socket == null)
                return pos;

            // The piece ID is packed into y, the same encoding BuildSocketManager uses for socket
            // IDs.
            return new Vector3(0, socket.ID, 0);
        }

        public PieceBehaviour GetNearest(Vector3 position)
        {
            var min = float.MaxValue;
            PieceBehaviour result = null;
            if (mPieceBehaviours == null)
            {
                return null;
            }

            // Null entries kept by ResetSortID are skipped here.
            foreach (var piece in mPieceBehaviours)
            {
                if (piece == null) continue;
                var dis = Vector3.Distance(position, piece.Position);

                if (dis < min)
                {
                    result = piece;
                    min = dis;
                }
            }

            return result;
        }
         
        public PieceBehaviour FindNext(long id)
        {
            if (!mPieceDic.TryGetValue(id, out PieceBehaviour pieceBrvaviour)) return null;
              
            // The search runs on the ordered list, not the dictionary, so the step follows the
            // order given to ResetSortID and wraps from the last entry to the first.
            var index = mPieceBehaviours.FindIndex(p => p != null && p.ID == id);
            if (index != mPieceBehaviours.Count - 1)
            {
                return mPieceBehaviours[index + 1];
            }
            return mPieceBehaviours[0];
        }

        public PieceBehaviour FindForeSocket(long id)
        {
            var index = mPieceBehaviours.FindIndex(p => p != null && p.ID == id);
            // The search also runs on the ordered list; from the first entry the step wraps to the
            // last.
            if (index != 0)
            {
                return mPieceBehaviours[index - 1];
            }

            return mPieceBehaviours[^1];
        }
        
        public PieceBehaviour GetFirst()
        {
            if (mPieceBehaviours == null || mPieceBehaviours.Count == 0)
            {
                return null;
            }
            return mPieceBehaviours[0];
        }


        private PieceBehaviour mEditPiece;

        public PieceBehaviour EditPiece
        {
            get
            {
                // Built on first access: the piece is added to its own edit group, marked
                // view-only, and reset to unit scale, no rotation and the grid origin. Later reads
                // return the same instance.
                if (mEditPiece == null)
                {
                    var groupBehaviour = this.GetManager<GroupManager>()
                        .GetGroupBehaviour("Wallpaper_Edit", FurnitureCategory.wallpaper.ToString());
                    var piecee = PieceManager.GeneratePieceBehaviour(FurnitureCategory.wallpaper.ToString());
                    groupBehaviour.AddPiece(piecee);
                    piecee.OnlyView = true;
                    piecee.transform.localScale = Vector3.one;
					piecee.UnitTransform.Rotation = Quaternion.identity;
					piecee.UnitTransform.GPosition = new Vector3(0, 0, 0);
                    mEditPiece = piecee;
                }

                return mEditPiece;
            }
        }
    }
}
