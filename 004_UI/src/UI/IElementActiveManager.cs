/*
 * Lets element handlers be added to and removed from an activity manager.
 */
using UnityEngine;

namespace UI
{
    public interface IElementActiveManager
    {
        public void AddElement(ElementActiveHandler handler);
        public void RemoveElement(ElementActiveHandler handler);
    }
}
