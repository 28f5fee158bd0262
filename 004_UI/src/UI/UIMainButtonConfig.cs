/*
 * Shows, hides or disables the main-screen buttons by the current main status and the player's
 * unlocked functions. SetButtons picks the inspector list for the status and hides any button with
 * no entry in it. Buttons without a FunctionMappings entry count as unlocked. Buttons in
 * CrossSeverMappings also need the player not to be crossing. A locked button follows its entry's
 * disableMode. The comparer lets the enum-keyed dictionary compare and hash keys by their int
 * value.
 */
using GameCommon.Const;
using Logic;
using System;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class UIMainButtonTypeEqualityComparer : IEqualityComparer<UIMainButtonType>
    {
        public static UIMainButtonTypeEqualityComparer Instance { get; } = new UIMainButtonTypeEqualityComparer();

        public bool Equals(UIMainButtonType x, UIMainButtonType y)
        {
            return x == y;
        }

        /// <summary>
        /// Equal enum values give equal ints, so hashes agree whenever Equals does.
        /// </summary>
        public int GetHashCode(UIMainButtonType obj)
        {
            return (int)obj;
        }
    }

    public class UIMainButtonConfig : MonoBehaviour
    {
        public void SetButtons(
            IReadOnlyDictionary<UIMainButtonType, GameObject> buttons,
            UIMainStatus status)
        {
            // With no player or no unlock data, the method returns without touching any button.
            var playerData = Logic.G.Player;
            if (playerData == null)
            {
                return;
            }
            var functionUnlockMeta = playerData.GetMeta<FunctionUnlockMeta>();
            if (functionUnlockMeta == null)
            {
                return;
            }
            
            // A status not listed here gets an empty list, so every button is hidden.
            ICollection<ButtonData> configs = status switch
            {
                UIMainStatus.Shop => homeButtons,
                UIMainStatus.WordMap => worldButtons,
                UIMainStatus.FurnitureEdit => furnitureEditButtons,
                UIMainStatus.ExpdMap => expdButtons,
                _ => Array.Empty<ButtonData>()
            };

            foreach (var kvp in buttons)
            {
                var type = kvp.Key;
                var button = kvp.Value;
                if (button == null)
                {
                    continue;
                }
                // Linear search; if a type appears twice in a list, the first entry wins.
                var data = FindButtonData(configs, type);
                if (data == null)
                {
                    button.SetActive(false);
                    continue;
                }

                bool functionUnlocked = true;
                // For example, Mail checks FunctionType.Mail, while RallyMonster has no mapping
                // and depends only on the crossing check below.
                if (FunctionMappings.TryGetValue(type, out var functionType))
                {
                    functionUnlocked = functionUnlockMeta.IsUnlock(functionType);
                }

                // An optional child named "lock" is shown only for the GreyAndGrey mode.
                var lockImg = button.transform.Find("lock");
                // For buttons in both tables, both conditions must hold to count as unlocked.
                if (Array.IndexOf(CrossSeverMappings, type) >= 0)
                {
                    var scene = Logic.G.Player.GetMeta<SceneMeta>();
                    functionUnlocked = functionUnlocked && !scene.IsCrossing;
                }

                void DisbleBtn(GameObject gameObject)
                {
                    UIHelper.SetEventEnabled(gameObject, false);
                }

                // Unlocked buttons are shown with events on and the lock hidden, undoing any
                // earlier locked state on the same object.
                if (functionUnlocked)
                {
                    button.SetActive(true);
                    UIHelper.SetEventEnabled(button, true);
                    if (lockImg != null)
                    {
                        lockImg.gameObject.SetActive(false);
                    }
                    continue;
                }
                // Inactive hides the button; Grey keeps it visible with events off; GreyAndGrey
                // also shows the lock child.
                switch (data.disableMode)
                {
                    case ButtonDisableMode.Inactive:
                        button.SetActive(false);
                        if (lockImg != null)
                        {
                            lockImg.gameObject.SetActive(false);
                        }
                        break;
                    case ButtonDisableMode.Grey:
                        button.SetActive(true);
                        DisbleBtn(button);
                        if (lockImg != null)
                        {
                            lockImg.gameObject.SetActive(false);
                        }
                        break;
                    case ButtonDisableMode.GreyAndGrey:
                        button.SetActive(true);
                        DisbleBtn(button);
                        if (lockImg != null)
                        {
                            lockImg.gameObject.SetActive(true);
                        }
                        break;
                    default:
                        // An unknown mode is logged and the button keeps its current state.
                        GARBEZO.D.I?.ErrorFormat("unknown ButtonDisableMode: {0}", data.disableMode);
                        break;
                }
            }
        }

        static ButtonData FindButtonData(ICollection<ButtonData> datas, UIMainButtonType type)
        {
            foreach (var data in datas)
            {
                if (data.type == type)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Types missing from this table are never blocked by function unlocks.
        /// </summary>
        static readonly Dictionary<UIMainButtonType, FunctionType> FunctionMappings = new(UIMainButtonTypeEqualityComparer.Instance)
        {
            [UIMainButtonType.World] = FunctionType.WorldMap,
            [UIMainButtonType.TownHall] = FunctionType.Town,
            [UIMainButtonType.Role] = FunctionType.Character,
            [UIMainButtonType.Inventory] = FunctionType.Warehouse,
            [UIMainButtonType.Design] = FunctionType.Design,
            [UIMainButtonType.SecretShop] = FunctionType.MysteryShop,
            [UIMainButtonType.Union] = FunctionType.Union,
            [UIMainButtonType.Mail] = FunctionType.Mail,
            [UIMainButtonType.Ship] = FunctionType.Ship,
            [UIMainButtonType.Recharge] = FunctionType.Recharge,
            [UIMainButtonType.ToDoList] = FunctionType.ToDoList,
            [UIMainButtonType.ExclusiveRally] = FunctionType.Rally,
        };

        static readonly UIMainButtonType[] CrossSeverMappings =
        {
            UIMainButtonType.RallyMonster, UIMainButtonType.UnionPirate
        };

        /// <summary>
        /// Serializable so the per-status lists can be edited in the inspector.
        /// </summary>
        [Serializable]
        class ButtonData
        {
            public UIMainButtonType type;
            public ButtonDisableMode disableMode;
        }

        enum ButtonDisableMode
        {
            Inactive,
            Grey,
            GreyAndGrey,
        }

        /// <summary>
        /// One list per UIMainStatus handled in SetButtons; a button type absent from a list is
        /// hidden in that status.
        /// </summary>
        [SerializeField]
        List<ButtonData> worldButtons = new List<ButtonData>();
        public Vector2 rightListOffsetYInWorld = new Vector2(710, -670);

        [SerializeField]
        List<ButtonData> homeButtons = new List<ButtonData>();
        public Vector2 rightListOffsetYInHome = new Vector2(550, -830);

        [SerializeField]
        List<ButtonData> furnitureEditButtons = new List<ButtonData>();

        [SerializeField]
        List<ButtonData> expdButtons = new List<ButtonData>();
    }
}
