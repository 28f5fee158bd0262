// 本文件自动生成, 禁止手动修改
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.Events;
using GARBEZO.UI;
using TMPro;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// Bubble built from the Templates/UIHUDUpHeroBubble node of UIHUDMapWidgets; a tap starts an
    /// NPC dialogue and, once that window hides, opens hero recruitment for the unit given to
    /// Refresh.
    /// </summary>
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDUpHeroBubble")]
    public class UIHUDUpHeroBubble : HUDUIElement
    {
        GameObject mBtnBubble;

        /// <summary>
        /// Unit set by Refresh; read on each tap and again when the dialogue window hides.
        /// </summary>
        global::Render.Scene.LocalUnitHandle mUnitHandle;
        public UIHUDUpHeroBubble(){}

        public UIHUDUpHeroBubble(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mBtnBubble = mGo.FindByFullPath("Root/Bubble");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBubble, OnBtnBubbleTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(global::Render.Scene.LocalUnitHandle unitHandle)
        {
            mUnitHandle = unitHandle;
        }

        private void OnBtnBubbleTrigger(GameObject go, PointerEventData data)
        {
            // A unit without UpHeroComp, or whose NPC cfgID has no draw-card config, makes the tap
            // do nothing.
            var upHeroComp = mUnitHandle.GetComponent<global::Render.Scene.UpHeroComp>();
            if (null == upHeroComp)
            {
                return;
            }

            var drawcardsCfg = GameCommon.Cfg.CDrawCards.I(upHeroComp.NpcData.cfgID);
            if (null == drawcardsCfg)
            {
                return;
            }

            var guideMeta = global::Logic.G.Player.GetMeta<global::Logic.GuideMeta>();
            // When CheckClaimReward on the first dialogue ID returns true the normal dialogue is
            // shown, otherwise the first one; e.g. FirstDiaLogue 10 and NormalDiaLogue 11 with a
            // true result shows 11.
            var pickReward = guideMeta.CheckClaimReward(drawcardsCfg.FirstDiaLogue,true) ?drawcardsCfg.NormalDiaLogue : drawcardsCfg.FirstDiaLogue;
            // OnNpcDialogueEnd is attached to the window's hidden callback, so recruitment opens
            // only after the dialogue is hidden.
            WndMgr.Show<UINpcDialogue>(new UINpcDialogueData()
            {
                firstDialogueCfgID = pickReward,
            }).OnHiddenCallback += OnNpcDialogueEnd;
        }

        private void OnNpcDialogueEnd()
        {
            // Looked up again rather than kept from the tap; if the component is gone by now, no
            // recruitment screen opens.
            var upHeroComp = mUnitHandle.GetComponent<global::Render.Scene.UpHeroComp>();
            if (null != upHeroComp)
            {
                //根据configID打开招募界面
                WndMgr.Show<UIHeroLottery>(new UIHeroLotteryData()
                {
                    selectedDrawCardID = upHeroComp.NpcData.cfgID,
                });
            }
        }
    }
}
