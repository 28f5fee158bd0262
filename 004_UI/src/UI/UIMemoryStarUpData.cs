/*
 * Carries the memory ID that a star-up window opens with.
 */
using GameCommon;
using UnityEngine;
using Logic;
using GARBEZO.UI;

namespace UI
{
    public class UIMemoryStarUpData : UIData
    {
        public int memoryID;
    }
}
