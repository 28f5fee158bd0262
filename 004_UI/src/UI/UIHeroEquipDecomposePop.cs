/*
 * Confirmation popup for decomposing a given set of hero equipment. On every show it turns the ids
 * in its data into equip records, asks HeroUtils for the combined decompose rewards and lists them
 * in a horizontal loop. The confirm button sends the decompose request for Data.equipIds and
 * closes the popup only when the error-code check passes. The return button closes the popup
 * directly.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Hero;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroEquipDecomposePop.prefab", "Window", default(UILabel))]
    [Identifier(-202455122)]
    public class UIHeroEquipDecomposePop : UIBase<UIHeroEquipDecomposePopData>
    {
        protected GameObject mGoTips;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectItemList;
        protected GARBEZOText mGARBEZOTextTips;
        protected GameObject mBtnUIBtnCommon;
        protected GameObject mBtnReturn;
        protected GameObject mBtnComposeTips;


        private void OnAutoLoad()
        {
            mGoTips = GameObject.FindByFullPath("Root/Tips");
            mLoopHorizontalScrollRectItemList =
                GameObject.GetComponent<LoopHorizontalScrollRect>("Root/ItemList");
            mGARBEZOTextTips =
                GameObject.GetComponent<GARBEZOText>("Root/Tips");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UIBtnCommon",
                OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger,
                out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BG/ComposeTips",
                OnBtnComposeTipsTrigger, out mBtnComposeTips);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }

        /// <summary>
        /// Ids with no equip data in HeroMeta are left out of the reward preview.
        /// </summary>
        private void Refresh()
        {
            // rewardDic is a field reused across shows, so it is cleared first to keep rewards
            // from piling up.
            rewardDic.Clear();
            // The pooled list goes back to the pool when the using block ends, so the reward fill
            // and the display both run inside it.
            using (ListPool<HeroEquipData>.Get(out var meta))
            {
                foreach (var id in Data.equipIds)
                {
                    var equipData = G.Player.GetMeta<HeroMeta>().GetEquipData(id);
                    if (equipData != null)
                    {
                        meta.Add(equipData);
                    }
                }

                // HeroUtils adds the rewards of all listed equips into one id-to-count map, which
                // the loop then shows.
                HeroUtils.GetEquipDecomposeItems(meta, rewardDic);
                ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectItemList.gameObject, rewardDic);
            }
        }

        private Dictionary<int, int> rewardDic = new();

        private void OnBtnUIBtnCommonTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // If the check fails, the popup stays open.
            if (UIHelper.CheckErrorCode(G.Player.GetMeta<HeroMeta>().DecomposeHeroEquipReq(Data.equipIds)))
            {
                CloseSelf();
            }
        }

        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnComposeTipsTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }
    }
}
