namespace GameCommon.Const
{
    /// <summary>
    /// Voyage land kinds that UIActvVoyage names as an enum. The code gives the crit reward no
    /// value and ActivityConst's ACTIVITY_VOYAGE_LAND_TYPE_ ids (1 to 5) have none, so it follows them.
    /// </summary>
    public enum VoyageLandType
    {
        VoyageLandType_Crit = 6,
    }
}
