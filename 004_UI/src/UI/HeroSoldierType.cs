/*
 * Shows one of three soldier-type icons. OnLoad maps the types 1 to 3 to their child nodes, and
 * Show(int) activates only the node whose key matches, so a type outside 1 to 3 hides all three.
 */
using System.Collections.Generic;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [UINodeDescribe(typeof(HeroSoldierType),
            "Assets/Res/UI/Prefab/Role/HeroSoldierType.prefab")]
    public class HeroSoldierType : UIWidget
    {
        #region NodePath
        GameObject mGoSoldier1;
        GameObject mGoSoldier2;
        GameObject mGoSoldier3;
        #endregion

        #region Event
        #endregion

        private Dictionary<int, GameObject> mSoldierTypeGos = new();

        public HeroSoldierType()
        {
        }

        public HeroSoldierType(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoSoldier1 = mGo.FindByFullPath("Soldier1");
            mGoSoldier2 = mGo.FindByFullPath("Soldier2");
            mGoSoldier3 = mGo.FindByFullPath("Soldier3");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Cleared before adding, because Dictionary.Add throws on a duplicate key if OnLoad
            // runs again.
            this.mSoldierTypeGos.Clear();
            mSoldierTypeGos.Add(1, mGoSoldier1);
            mSoldierTypeGos.Add(2, mGoSoldier2);
            mSoldierTypeGos.Add(3, mGoSoldier3);
        }


        /// <summary>
        /// Calls the base Show first so that the widget itself is visible before the icons are
        /// toggled.
        /// </summary>
        public void Show(int soldierType)
        {
            Show();
            foreach (var keyValue in this.mSoldierTypeGos)
            {
                keyValue.Value.SetActive(keyValue.Key == soldierType);
            }
        }
        
    }
}
