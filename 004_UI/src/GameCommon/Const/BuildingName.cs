namespace GameCommon.Const
{
    /// <summary>
    /// Building ids that UIBuildingInfoItem names as an enum, from BuildingConst: the hospital, the
    /// academy whose research the Library events follow, and the Michelin building whose daily reward
    /// the Action bubble shows.
    /// </summary>
    public enum BuildingName
    {
        Hospital = BuildingConst.HospitalBuildingID,
        Library = BuildingConst.AcademyBuildingID,
        Action = BuildingConst.MichelinBuildingID,
    }
}
