/*
 * Lets the player choose one hero from a random list supplied by HeroMeta and confirm it for a
 * special skill release. ShowCheck allows opening only when CheckCanRandomChooseHeroHurts
 * succeeds. OnShown resets state and requests the list, and the RandomChooseHeroHurts event
 * delivers it. That fills mHeroDatas and sizes the ChildGroupController, which calls ProvideData
 * for each slot. A slot click broadcasts OnChooseHeroInSpecialSkillRelease with the hero id; the
 * window stores it in mChooseHeroId and each slot toggles its Choose marker. The confirm button
 * sends ReqConfirmChooseHeroHurt and closes the window only on success.
 */
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using alteria;
using GameEvent;

namespace UI
{
    /// <summary>
    /// UI定义，文件由实用工具生成，请不要直接编辑此文件
    /// 在Res/Tools目录下使用GenUI BID 生成
    /// BID看UIdefine.xls
    /// </summary>
    /// <summary>
    /// 需手动挂接脚本UIHeroSpecialSkillReleaseBehaviour
    /// </summary>
    [Identifier(1675920012)]
    [UIDescribe(FilePath = "Assets/Res/UI/Prefab/Role/UIHeroSpecialSkillRelease.prefab",
    LayerDesc = "Window", Label = UILabel.FullScreen)]
    public class UIHeroSpecialSkillRelease : UIBase<UIHeroSpecialSkillReleaseData>
    {
        //Auto Generate Code Start
        protected UnityEngine.GameObject mGoItem;
        protected UnityEngine.GameObject mGoTips;
        protected ChildGroupController mChildGroupControllerChoose;
        protected UnityEngine.GameObject mBtnCloseBtn;
        protected UnityEngine.GameObject mBtnUIBtnCommon;
        private void OnAutoLoad()
        {
            mGoItem = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Item");
            mGoTips = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Tips");
            mChildGroupControllerChoose = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "Root/Choose");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Every slot the controller creates is filled through ProvideData with its index.
            mChildGroupControllerChoose.AddRefreshBarEvent<UIHeroSpecialSlotItem>(ProvideData);
        }

        protected override bool ShowCheck(UIHeroSpecialSkillReleaseData data)
        {
            // The window opens only when the check returns ErrCodeSuccess; any other code blocks
            // it.
            return G.Player.GetMeta<HeroMeta>().CheckCanRandomChooseHeroHurts(data.serverID, data.playerID, data.unionID, data.activityID) == ErrCodeCommon.ErrCodeSuccess;
        }
        //Auto Generate Code End
        private List<HeroData> mHeroDatas = new List<HeroData>();
        
        /// <summary>
        /// 0 means no hero chosen yet; OnBtnUIBtnCommonTrigger refuses to confirm in that state.
        /// </summary>
        private long mChooseHeroId;
        protected override void OnShown()
        {
            base.OnShown();
            // Resets everything before the request, so heroes from an earlier opening are not
            // shown and the tips and confirm button stay hidden until the response arrives.
            mChooseHeroId = 0;
            mHeroDatas.Clear();
            mGoTips.SetActive(false);
            mChildGroupControllerChoose.RefreshChildCount(0);
            mBtnUIBtnCommon.SetActive(false);
            G.Player.GetMeta<HeroMeta>().ReqRandomChooseHeroHurts(Data.serverID, Data.playerID, Data.unionID,Data.activityID);
        }
        protected override void OnHidden()
        {
            base.OnHidden();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, List<HeroData>>(TEventType.RandomChooseHeroHurts, OnRandomChooseHeroHurts,this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnChooseHeroInSpecialSkillRelease, OnChooseHeroInSpecialSkillRelease,this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRandomChooseHeroHurts(long playerID,List<HeroData> heroDatas)
        {
            // Ignores list responses meant for a different player ID.
            if (playerID != Data.playerID)
            {
                return;
            }
            // For example, 3 heroes hide the tips, show the confirm button and create 3 slots; an
            // empty list shows only the tips.
            mHeroDatas.Clear();
            mHeroDatas.AddRange(heroDatas);
            mGoTips.SetActive(mHeroDatas.Count == 0);
            mBtnUIBtnCommon.SetActive(mHeroDatas.Count > 0);
            mChildGroupControllerChoose.RefreshChildCount(mHeroDatas.Count);
        }

        private void ProvideData(int index, UIHeroSpecialSlotItem model)
        {
            // Skips indices outside the current list, leaving such a slot unfilled.
            if (index < 0 || index >= mHeroDatas.Count )
            {
                return;
            }
            model.Show(mHeroDatas[index]);
        }

        private void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnChooseHeroInSpecialSkillRelease(long heroId)
        {
            mChooseHeroId = heroId;
        }
        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // Nothing chosen yet: shows a message box and keeps the window open.
            if (mChooseHeroId == 0)
            {
                UIHelper.ShowMsgBoxSingle("Text_Heather_Special_Skill_Title", "Text_Heather_Special_Skill_Choose_Tips");
                return ;
            }
            var err = G.Player.GetMeta<HeroMeta>().ReqConfirmChooseHeroHurt(Data.serverID, Data.playerID, Data.unionID, mChooseHeroId, Data.activityID);
            // On failure, the error is shown and the window stays open for another attempt.
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.CheckErrorCode(err);
                return ;
            }
            CloseSelf();
        }
        /// <summary>
        /// Slot widget bound to Root/Item of this window; one instance per hero in mHeroDatas.
        /// </summary>
        [UINodeDescribe(typeof(UIHeroSpecialSkillRelease),FullPath = "Root/Item")]
        private class UIHeroSpecialSlotItem : UIWidget
        {
            private UnityEngine.GameObject mGoChoose;
            private UnityEngine.GameObject mGoUIHeroTemplate;
            public UnityEngine.GameObject GoChoose
            { get { return mGoChoose; } }
            public UnityEngine.GameObject GoUIHeroTemplate
            { get { return mGoUIHeroTemplate; } }
            public UIHeroSpecialSlotItem()
            {
            }
            public UIHeroSpecialSlotItem(GameObject go)
            {
                GameObject = go;
            }
            private void OnAutoLoad()
            {
                mGoChoose = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Choose");
                mGoUIHeroTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "UIHeroTemplate");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
                // Clicks on the hero card go to OnHeroClick, which only broadcasts this slot's
                // hero id.
                mUIHeroCardUnit = (UIHeroCardUnit)WidgetContainer.AddSingle<UIHeroCardUnit>(mGoUIHeroTemplate);
                mUIHeroCardUnit.onClick = OnHeroClick;
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Each slot listens to the same event as the window, so every marker follows the
                // current choice.
                EventMgr.I.RegisterEvent<long>(TEventType.OnChooseHeroInSpecialSkillRelease, OnChooseHeroInSpecialSkillRelease,this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }
            //Auto Generate Code End
            
            private UIHeroCardUnit mUIHeroCardUnit;
            /// <summary>
            /// Id of the hero shown here, compared with the broadcast id to decide whether the
            /// Choose marker is lit.
            /// </summary>
            private long mHeroID;

            public void Show(HeroData heroData)
            {
                base.Show();
                // The marker starts off each time the slot is filled.
                mGoChoose.SetActive(false);
                mUIHeroCardUnit.Show();
                mHeroID = heroData.id;
                mUIHeroCardUnit.Refresh(heroData.cfgID, heroData, false);
            }

            private void OnChooseHeroInSpecialSkillRelease(long heroID)
            {
                mGoChoose.SetActive(heroID == mHeroID);
            }

            private void OnHeroClick(UIHeroCardUnit cardUnit)
            {
                // Broadcasting instead of setting state directly lets the window and all slots
                // update from the same single event.
                EventMgr.I.FireEvent<long>(TEventType.OnChooseHeroInSpecialSkillRelease, mHeroID);
            }
        }
    }
}
