/*
 * Text contract with a settable string text and a settable long AsyncReqId.
 */
using UnityEngine;

namespace GARBEZO.UI
{
    public interface ITFWText
    {
        string text { get; set; }
        
        long AsyncReqId { get; set; }
    }
}
