/*
 * Head-up marker for a starfish NPC that shows a buy or sell mark according to the unit's
 * StarfishNpcComp.NpcType; Refresh must be called after load with the unit to mark.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using Logic;
using Render.Scene;
using DG.Tweening;
using GARBEZO.UI;
using EventType = GameEvent.EventType;
using GameEvent;


namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDStarfish")]
    public class UIHUDStarfish : HUDUIElement
    {
        GameObject mGoRedPoint;
        GARBEZOImage mImgBuy;
        GARBEZOImage mImgSell;
        GameObject mBtnStarFish;
        DOTweenAnimation[] mAnims;

        public UIHUDStarfish()
        {

        }

        public UIHUDStarfish(GameObject go)
        {
            GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoRedPoint = mGo.FindByFullPath("Root/StarFish/RedPoint");
            mImgBuy = mGo.GetComponent<GARBEZOImage>("Root/StarFish/BuyImg");
            mImgSell = mGo.GetComponent<GARBEZOImage>("Root/StarFish/SellImg");

            mBtnStarFish = mGo.FindByFullPath("Root/StarFish");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnStarFish, OnBtnStarFishTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Caches the DOTween animations on the starfish button; this must run after
            // OnAutoLoad, which resolves mBtnStarFish.
            mAnims = mBtnStarFish.GetComponents <DOTweenAnimation>();
        }

        /// <summary>
        /// Shows the sell mark for an acquirer (NpcType 1) and the buy mark for a buyer (NpcType 2),
        /// the operations StarfishNpcComp.Select opens for them.
        /// </summary>
        public void Refresh(Render.Scene.Unit unit)
        {
            var npcType = unit.GetComponent<StarfishNpcComp>().NpcType;
            // Each mark is set on every call, so an NpcType other than 1 or 2 hides both marks.
            mImgSell.gameObject.SetActive(npcType == 1);
            mImgBuy.gameObject.SetActive(npcType == 2);
        }

        public void Release()
        {

        }

        void OnBtnStarFishTrigger(GameObject go, PointerEventData data)
        {
        }

    }
}
