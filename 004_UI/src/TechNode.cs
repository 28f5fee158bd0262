/*
 * Exposes a read-only node ID that is set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechNode : MonoBehaviour
{
    [SerializeField] private int mNodeId;
    public int NodeID
    {
        get { return mNodeId; }
    }
}
