namespace GameCommon.Const
{
    /// <summary>
    /// Ship equipment task kinds, the task types ShipMeta.GetTaskIds takes: 1 the main tasks by
    /// chapter, 2 the branch (gathering point) tasks.
    /// </summary>
    public enum ShipEquipTaskType
    {
        Chapter = 1,
        Branch = 2,
    }
}
