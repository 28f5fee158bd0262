namespace UI;

/// <summary>
/// The ids of the screens that name theirs here, as the generated type table
/// (AutoScan/AutoGenScanTypes.UITypeAutoRegisterGen.cs) registers them.
/// </summary>
public static class UIIdentifier
{
    public const int FurnitureSkin = 1781464306;
    public const int FurnitureSkinBuy = -1307669452;
    public const int UIExpandFinish = 1298057310;
    public const int UIFunitureBuy = 1739039927;
    public const int EUIInteriorLevelUp = 624797286;
    public const int PlayerChangeName = 980152031;
}
