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
        // Scenery and Tavern are furniture config types FurnitureEdit compares with
        // CFurnitureDecorate.Type; the code gives no values, so they follow.
        Scenery = 13,
        Tavern = 14,
    }
}
