/*
 * Binds a building piece to its config and skin IDs and its grid cell indices. For floors, it
 * derives material tiling and offset so a texture spanning several cells shows the right part in
 * each cell. It also resolves the display key or prefab for a category, reading skin config first
 * and decoration config second.
 */
using GameCommon.Cfg;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class PieceBindData
    {
        public int cfgId;
        public int skinId;
        public int indexX;
        public int indexY;

        /// <summary>
        /// Overwrites all four fields from other, which must be non-null.
        /// </summary>
        public void Copy(PieceBindData other)
        {
            this.cfgId = other.cfgId;
            this.skinId = other.skinId;
            this.indexX = other.indexX;
            this.indexY = other.indexY;
        }

        /// <summary>
        /// Every path that returns false leaves tiling (1,1,0,0) and uvSign 0.
        /// </summary>
        public bool GetMaterialTilingAndOffset(CategoryName category, out Vector4 tilingOffset, out int uvSign)
        {
            tilingOffset = new Vector4(1, 1, 0, 0);
            uvSign = 0;
            if (category != FurnitureCategory.floor)
                return false;
            var cfg = CFurnitureSkin.I(cfgId);
            if (cfg == null)
                return false;
            if (cfg.Size.Count != 2)
                return false;
            if (cfg.Size[0] == 1 && cfg.Size[1] == 1) // 自动选一个不影响效果
                return false;

            // The modulo wraps the indices into the texture grid. For Size [3,2] with indexX 4 and
            // indexY 5, x is 1 and y is 1. That gives uvSign 1*3+1 = 4 and tilingOffset (1/3, 1/2,
            // 1/3, 1/2).
            var x = indexX % cfg.Size[0];
            var y = indexY % cfg.Size[1];
            // C# modulo keeps the sign of the index, so a negative index such as -1 gives -1 and
            // is rejected here.
            if ((x >= cfg.Size[0]) || (y >= cfg.Size[1]) || (x < 0) || (y < 0))
                return false;
            uvSign = y * cfg.Size[0] + x;
            var xRate = 1.0f / cfg.Size[0];
            var yRate = 1.0f / cfg.Size[1];
            tilingOffset = new Vector4(xRate, yRate, xRate * x, yRate * y);
            return true;
        }

        public string GetPrefabsDk(CategoryName category)
        {
            // For these five categories, a missing skin config falls through to the decoration
            // lookup with the same cfgId.
            if (category == FurnitureCategory.floor || category == FurnitureCategory.wallpaper)
            {
                var cfgSkin = CFurnitureSkin.I(cfgId);
                if (cfgSkin != null)
                    return cfgSkin.FloorMaterial;
            }
            else if (category == FurnitureCategory.door)
            {
                var cfgSkin = CFurnitureSkin.I(cfgId);
                if (cfgSkin != null)
                    return cfgSkin.DoorDisplaykey;
            }
            else if (category == FurnitureCategory.wall)
            {
                var cfgSkin = CFurnitureSkin.I(cfgId);
                if (cfgSkin != null)
                    return cfgSkin.WallDisplaykey;
            }
            else if (category == FurnitureCategory.pillar)
            {
                var cfgSkin = CFurnitureSkin.I(cfgId);
                if (cfgSkin != null)
                    return cfgSkin.PillarDisplaykey;
            }

            var cfg = CFurnitureDecorate.I(cfgId);
            if (cfg == null)
                return null;
            var dkPrefab = cfg.DKPrefabs;

            // A non-zero skinId replaces the decoration prefab with that skin's SkinPfb.
            if (skinId != 0)
                dkPrefab = CFurnitureDecorateSkin.I(skinId).SkinPfb;
            return dkPrefab;
        }
    }
}
