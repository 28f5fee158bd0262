/*
 * Callback given a Canvas together with its previous and current sorting order.
 */
using UnityEngine;

namespace UI
{
    public interface ICanvasModifySubscriber
    {
        void OnSortingOrderChanged(Canvas canvas,int prev, int current);
    }
}
