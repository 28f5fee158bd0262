using UnityEngine;

/// <summary>
/// Guide界面的额外数据
/// </summary>
public class GuideExtraData : MonoBehaviour
{
    /// <summary>
    /// Id that the guide UI reads from this object.
    /// </summary>
    public long ID;
}
