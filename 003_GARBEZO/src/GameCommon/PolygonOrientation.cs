namespace GameCommon
{
    /// <summary>
    /// The winding of a polygon's points, as PolygonUtility.GetPolygonOrientation finds it.
    /// </summary>
    public enum PolygonOrientation
    {
        Unknown,
        Clockwise,
        Counterclockwise,
        AntiClockwise = Counterclockwise,
    }
}
