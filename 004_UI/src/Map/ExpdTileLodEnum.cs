namespace Map
{
    /// <summary>
    /// Tile data ids (CKVKLODShow rows) that UIExpedMapIcon draws in its own way. ShowUnitMark is
    /// the map-mark count, id 9 in ExpdTileSystem.GetTileLodData; the code gives the others no
    /// value, so they follow it and match none of that method's ids.
    /// </summary>
    public enum ExpdTileLodEnum
    {
        ShowUnitMark = 9,
        UnlockTask,
        Occupy,
        Switch,
        Occupied,
        MoveImpossible,
        MoveImpossibleLimited,
    }
}
