namespace GameCommon.Const
{
    /// <summary>
    /// Skin change types as FurnitureSystem reads them from OnFurnitureSkinChange (the changeType
    /// of ChangeFurnitureSkinReq). Flat and Framework are FurnitureConst's skin types; Wallpaper is
    /// 12, FurnitureCategory.wallpaper, the type BuildManager sends wallpaper skin changes under.
    /// </summary>
    public enum FurnitureType
    {
        Flat = FurnitureConst.CSkinFloorType,
        Framework = FurnitureConst.CSkinFrameworkType,
        Wallpaper = 12,
        // Tavern is the furniture config type FurnitureEdit compares with CFurnitureDecorate.Type
        // for its upgrade button; the code gives no value, so it follows.
        Tavern = 13,
    }
}
