namespace EasyBuildSystem.Features
{
    /// <summary>
    /// The piece model that a BlueprintTemplate holds.
    /// </summary>
    [System.Serializable]
    public class PieceData
    {
    }
}
