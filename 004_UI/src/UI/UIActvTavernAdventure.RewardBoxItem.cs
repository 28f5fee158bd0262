/*
 * Holds the node references for one score-reward slot, looking them up by paths relative to the
 * slot's own root. The lookup runs from the slot's OnLoad, which then wires the item icon's click.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    public partial class UIActvTavernAdventure
    {
        private partial class RewardBoxItem
        {
            private GameObject mGoEffect;
            private GameObject mGoClaimed;
            private GARBEZOText mGARBEZOTextTxtScore;
            private ItemUnitView mItemUnitViewUIItemTemplate;

            public RewardBoxItem()
            {
            }

            /// <summary>
            /// The instance made without a game object has none until one is assigned.
            /// </summary>
            public RewardBoxItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoEffect => mGoEffect;

            public GameObject GoClaimed => mGoClaimed;

            public GARBEZOText GARBEZOTextTxtScore => mGARBEZOTextTxtScore;

            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;

            /// <summary>
            /// Must run before the item template's onClick is set in OnLoad.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoEffect = mGo.FindByFullPath("Effect");
                mGoClaimed = mGo.FindByFullPath("Claimed");
                mGARBEZOTextTxtScore = mGo.GetComponent<GARBEZOText>("bg/txt_score");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("bg/UIItemTemplate");
            }
        }
    }
}
