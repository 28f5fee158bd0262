/*
 * Reports whether effect limits apply, two global counts, and a limit count and priority for each
 * effect category.
 */
namespace Services.Effect
{
    /// <summary>
    /// 特效数量限制提供者
    /// </summary>
    public interface IEffectLimitProvider
    {
        bool Enabled { get; }

        int GlobalCount { get; }

        int GlobalAssetCount { get; }

        EffectCategoryData GetCategoryData(EffectCategory category);
    }
}
