/*
 * Extension methods that classify a piece by category and resolve the skin config ID shown for it.
 * Doors, floors and wallpaper count as skin-editable, and a destroyed piece matches none of them.
 */
using GameCommon.Cfg;
using GameCommon.Const;
using System.Collections.Generic;
using GARBEZO;

using System.Linq;

namespace EasyBuildSystem.Features
{
    public static class PieceBehaviourHelper
    {
        
        /// <summary>
        /// A piece whose ID is zero or negative counts as not yet created.
        /// </summary>
        public static bool IsCreate(this EasyBuildSystem.Features.PieceBehaviour piece)
        {
            if (piece.IsDestroyed() == true)
            {
                return false;
            }

            return piece.ID > 0;
        }

        public static bool IsSkinEdit(this EasyBuildSystem.Features.PieceBehaviour piece)
        {
            return piece.IsFrameWorkEdit() || piece.IsFloorSkinEdit() || piece.IsWallPaperWorkEdit();
        }

        // 地板
        public static bool IsFloorSkinEdit(this EasyBuildSystem.Features.PieceBehaviour piece)
        {
            return piece.IsDestroyed() == false && piece.Category == FurnitureCategory.floor;
        }

        // 门
        public static bool IsFrameWorkEdit(this EasyBuildSystem.Features.PieceBehaviour piece)
        {
            return piece.IsDestroyed() == false && piece.Category == FurnitureCategory.door;
        }

        // 壁纸
        public static bool IsWallPaperWorkEdit(this EasyBuildSystem.Features.PieceBehaviour piece)
        {
            return piece.IsDestroyed() == false && piece.Category == FurnitureCategory.wallpaper;
        }


        /// <summary>
        /// Returns 0 for a destroyed piece or one that is not a door, floor or wallpaper. For a
        /// door, a default piece uses index 3 of the default unlock list; otherwise the first skin
        /// config the enumeration yields whose DoorDisplaykey equals the piece's current prefab key
        /// is used. With no match, a door falls through to 0, because the floor and wallpaper
        /// checks cannot match it.
        /// </summary>
        public static int SkinCfgID(this PieceBehaviour piece)
        {
            if (piece.IsDestroyed() == true)
            {
                return 0;
            }
            if (piece.IsFrameWorkEdit())
            {
                if (piece.IsDefault)
                {
                    return FurnitureConst.NewPlayerDefaultUnLockSkinId[3];
                }

                IReadOnlyDictionary<int, CFurnitureSkinCfg> skinCfgs = CFurnitureSkin.Instance.Configs;
                foreach (var skinCfg in skinCfgs.Where(skinCfg =>
                             skinCfg.Value.DoorDisplaykey == piece.CurrentPrefabsDk))
                {
                    return skinCfg.Value.ID;
                }
            }
            if (piece.IsFloorSkinEdit())
            {
                // A stored cfgId of 0 means none is bound, so the default list entry at index 1 is
                // used.
                if (piece.pieceBindData.cfgId != 0)
                    return piece.pieceBindData.cfgId;
                return FurnitureConst.NewPlayerDefaultUnLockSkinId[1];

            }
            if (piece.IsWallPaperWorkEdit())
            {
                // Same rule as for floors, with index 2 as the fallback.
                if (piece.pieceBindData.cfgId != 0)
                    return piece.pieceBindData.cfgId;
                return FurnitureConst.NewPlayerDefaultUnLockSkinId[2];
            }
            return 0;
        }
    }
}
