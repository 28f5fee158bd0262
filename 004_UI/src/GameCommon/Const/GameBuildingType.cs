namespace GameCommon.Const
{
    /// <summary>
    /// Building ids that the item obtain checks name as an enum; Tech is
    /// BuildingConst.AcademyBuildingID, the building the tech research hangs on.
    /// </summary>
    public enum GameBuildingType
    {
        Tech = BuildingConst.AcademyBuildingID,
    }
}
