namespace GARBEZO
{
    /// <summary>
    /// Where assets are loaded from: asset bundles shipped in the package (Asset, which the code
    /// also names Assetbundle: OnDemandAssetsMgr calls it asset-bundle loading, Boot gives it the
    /// package's empty remote manifest), or bundles fetched from the CDN.
    /// </summary>
    public enum AssetType
    {
        Asset,
        Assetbundle = Asset,
        WebAsset,
    }
}
