/*
 * Exposes a read-only line ID that is set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 科技线条
/// </summary>
public class TechLine : MonoBehaviour
{
    [SerializeField] private int mLineId;
    public int LineID
    {
        get { return mLineId; }
    }
}
