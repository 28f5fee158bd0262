/*
 * Handles the skin side of the furniture edit panel: applying or buying the selected piece's skin,
 * applying a wallpaper or floor skin across the whole area, and growing or shrinking a floor
 * piece. ApplySkin is reached from the buy button in FurnitureEdit.cs when the selected piece is
 * in skin edit. It applies the skin through BuildManager when FurnitureMeta reports it unlocked,
 * and otherwise opens the FurnitureSkinBuy window, whose success callback sends the unlock
 * request. ResetButton shows the apply-all and floor buttons only in skin edit.
 */
using EasyBuildSystem.Features;
using Logic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI 
{
    public partial class FurnitureEdit : UIPart
    {

        /// <summary>
        /// Picks between applying and buying by asking FurnitureMeta whether the piece's current
        /// skin config id is unlocked.
        /// </summary>
        void ApplySkin(PieceBehaviour select)
        {
            var skin = select.SkinCfgID();
            var meta = G.Player.GetMeta<FurnitureMeta>();
            if (meta.IsSkinUnLock(skin))
            {
                // Any failure code from the apply request is passed to CheckErrorCode and not
                // handled further here.
                var errorCode = BuildManager.ApplySkinToServer(select);
                UIHelper.CheckErrorCode(errorCode);
            }
            else
            {
                WndMgr.Show<FurnitureSkinBuy>(new FurnitureSkinBuyUIData()
                {
                    cfgID = skin,
                    isSkin = true,
                    successCallback = () =>
                    {
                        // The callback hands the buy window the boolean from UnLockSkinToServer,
                        // so the window learns whether the unlock request came back as a success.
                        return UnLockSkinToServer(skin);
                    }
                });
            }
        }

        /// <summary>
        /// Returns true only when CheckErrorCode accepts the error code from the unlock request for
        /// this skin config id.
        /// </summary>
        bool UnLockSkinToServer(int cfgID) 
        {
            var errorCode = G.Player.GetMeta<FurnitureMeta>().UnlockFurnitureSkinReq(cfgID);
            return UIHelper.CheckErrorCode(errorCode);
        }

        /// <summary>
        /// Sends one request that applies the selected skin to the whole area: a wallpaper change
        /// by furniture type for wallpaper pieces, or a floor skin change for floor pieces.
        /// </summary>
        void OnBtnApplyAllTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            var select = BuildManager.SelectedPiece;
            var meta = G.Player.GetMeta<FurnitureMeta>();
            var cfgID = select.SkinCfgID();
            if (!meta.IsSkinUnLock(cfgID))
            {
                WndMgr.Show<FurnitureSkinBuy>(new FurnitureSkinBuyUIData()
                {
                    cfgID = cfgID,
                    isSkin = true,
                });
            }

            // A piece that is neither wallpaper nor floor in skin edit sends no request.
            if(select.IsWallPaperWorkEdit())
            {
                UIHelper.CheckErrorCode(meta.ChangeFurnitureSkinReq((int)GameCommon.Const.FurnitureType.Wallpaper, cfgID));
            }else if(select.IsFloorSkinEdit())
            {
                UIHelper.CheckErrorCode(meta.ModifyFloorSkinReq(cfgID, 0, 0, 12, 12));
            }
        }

        void OnBtnFloorExtendTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            var select = BuildManager.SelectedPiece;
            if (select == null)
                return;
            var unitTransform = select.UnitTransform;
            // Widens the floor by one unit on X and Z and leaves Y alone, so a scale of (3,1,3)
            // becomes (4,1,4).
            unitTransform.Scale += new Vector3(1, 0, 1);
        }
        void OnBtnFloorScaleTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            var select = BuildManager.SelectedPiece;
            if (select == null)
                return;
            var unitTransform = select.UnitTransform;
            // Narrows the floor by one unit on X and Z, so a scale of (4,1,4) becomes (3,1,3).
            unitTransform.Scale -= new Vector3(1, 0, 1);
        }
    }
}
