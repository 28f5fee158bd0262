/*
 * Holds one tab's numeric id, display name and iconDK string.
 */
using UnityEngine;
using UnityEngine.UI;
using alteria;
using TMPro;
using GameCommon;
using Logic;

namespace UI
{
    /// <summary>
    /// Tab结构
    /// </summary>
    public class TabItemData
    {
        public int id;
        public string name;
        public string iconDK;
    }
}
