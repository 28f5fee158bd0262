namespace GARBEZO
{
    /// <summary>
    /// Where assets are loaded from: the project's files, asset bundles shipped in the package, or
    /// bundles fetched from the CDN.
    /// </summary>
    public enum AssetType
    {
        Asset,
        Assetbundle,
        WebAsset,
    }
}
