/*
 * Project setting read by GameQuality: the variant name used when none is saved, and a
 * serializable map from rendering tier to bundle variant name.
 */
using GARBEZO.Settings;
using UnityEngine;
namespace GARBEZO {
  [System.Serializable]  
  public class QualityVariantMap : SerializableDictionary<GameQuality.RenderQuality, string>{}
  
  [System.Serializable]
  public class QualityConfig : GARBEZOProjectSetting<QualityConfig>
  {
    [Header("默认使用的Bundle变体名称")]
    public string defaultVariant;
    [Header("不同游戏质量对应的Bundle变体名称")]
    public QualityVariantMap VariantMap;
  }

}
