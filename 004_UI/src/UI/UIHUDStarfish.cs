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
    /// <summary>
    /// Starfish HUD button. Its animations are collected at load but not played here.
    /// </summary>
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
            // Collects every DOTweenAnimation on the button itself, not on its children.
            mAnims = mBtnStarFish.GetComponents <DOTweenAnimation>();
        }

        public void Release()
        {

        }

        void OnBtnStarFishTrigger(GameObject go, PointerEventData data)
        {
        }

    }
}
