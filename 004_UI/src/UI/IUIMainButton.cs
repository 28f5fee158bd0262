/*
 * Main button types are numbered 0 to 15 with no gaps, and IUIMainButton maps each type it holds
 * to its GameObject through a read-only dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    // 以下按钮类型顺序都和UI2UISceneBoundWidget.prefab里子元素的声明顺序一致，
    // 最初的声明顺序来自于ui_main.prefab中按钮的显示顺序
    // 顺序发生变化是因为为了适配通向引导系统和场景，做过后续调整
    public enum UIMainButtonType
    {
        World = 0,
        BackHome = 1,
        TownHall = 2,
        Role = 3,
        SecretShop = 4,
        Inventory = 5,
        Design = 6,
        Union = 7,
        Mail = 8,
        MiniWorldMap = 9,
        Ship = 10,
        Recharge = 11,
        ToDoList = 12,
        RallyMonster = 13,
        UnionPirate = 14,
        ExclusiveRally = 15,
    }

    /// <summary>
    /// 主按钮集合
    /// </summary>
    public interface IUIMainButton
    {
        /// <summary>
        /// The indexer throws KeyNotFoundException for a type with no button; TryGetValue returns
        /// false instead.
        /// </summary>
        IReadOnlyDictionary<UIMainButtonType, GameObject> Buttons { get; }
    }
}
