/*
 * Fills a list of ship equipment affix rows held by a ChildGroupController, one UIEquipAffixUnit
 * per affix string. Each equipment refresh gathers affix texts and term ids through UIHelper into
 * the shared mShipEquipTermId list. RefreshShipEquip then sizes the group and marks rows as
 * effective up to a count taken from durability, or marks every row with the 99999 cap. The
 * animated paths await delays on one token from a lazily created CancellationTokenSource, which
 * OnHide cancels and disposes. The dictionary-based Refresh is a separate path that orders rows by
 * affix id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GARBEZO;
using GARBEZO.UI;
using Utils;
using GameCommon.Const;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Ship/UIShipAttribute.prefab")]
    public partial class UIShipAttribute : UIWidget
    {
        public UIShipAttribute()
        {
        }

        public UIShipAttribute(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The bar callback is empty, so rows are filled only by the refresh methods' own
            // loops.
            mChildGroupControllerRoot.AddRefreshBarEvent<UIEquipAffixUnit>(OnRefreshAttributeBar);
        }

        protected override void OnHide()
        {
            base.OnHide();

            // Cancelling makes any pending delay in the two effect methods throw, so their
            // endEvent is not invoked. Setting the field to null lets GetCancellationToken build a
            // fresh source next time.
            mCts?.Cancel();
            mCts?.Dispose();
            mCts = null;
        }

        /// <summary>
        /// A null equipData empties the list. The term id list is cleared, passed to UIHelper, and
        /// then read by RefreshShipEquip as the term id for each row.
        /// </summary>
        public void RefreshByShipEquipData(alteria.ShipEquipData equipData = null, bool showMaxAttr = false)
        {
            if (equipData == null)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }

            mShipEquipTermId.Clear();
            // 词缀
            var infos = UIHelper.GetEquipAffixInfos(equipData, false, true, showMaxAttr, mShipEquipTermId);
            if (infos.Count == 0)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }

            // Durability sets how many leading rows count as effective.
            int effectiveCount = ShipUtils.GetShipEquipEffectAffixCount(equipData.durability);

            RefreshShipEquip(infos, effectiveCount, mShipEquipTermId);
        }

        /// <summary>
        /// 舰船装备地图
        /// </summary>
        public void RefreshByShipEquipData(alteria.ShipMapEquipData equipData, bool showMaxAttr = false)
        {
            if (equipData == null)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }

            mShipEquipTermId.Clear();
            
            var infos = UIHelper.GetEquipAffixInfos(equipData.cfgId, equipData.level, equipData.affixDatas, false, true, showMaxAttr, mShipEquipTermId);
            if (infos.Count == 0)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }

            int effectiveCount = ShipUtils.GetShipEquipEffectAffixCount(equipData.durability);

            RefreshShipEquip(infos, effectiveCount, mShipEquipTermId);
        }

        public void PlayRandomEffect(int cfgId, Action endEvent = null)
        {
            // Starts the effect without awaiting it. The token ties the effect to this widget
            // until it hides.
            PlayRandomEffect(cfgId, endEvent, GetCancellationToken()).Forget();
        }

        private async UniTaskVoid PlayRandomEffect(int cfgId, Action endEvent, CancellationToken token)
        {
            var cfg = CShipEquip.I(cfgId);
            int Quality = cfg.EquipQuality;

            var qualityCfg = CShipEquipQuality.I(Quality);
            
            // Lights the rows after the configured ShipTermID entries, up to the quality's
            // TermCount. For example, 2 configured terms and a TermCount of 4 light rows 2 and 3.
            // The group must already hold that many rows from an earlier refresh.
            for (int i = cfg.ShipTermID.Count; i < qualityCfg.TermCount; i++)
            {
                mChildGroupControllerRoot.GetChildBindObject<UIEquipAffixUnit>(i).SetBgVisible(true);
            }

            await UniTask.Delay(500, cancellationToken: token);
            
            for (int i = cfg.ShipTermID.Count; i < qualityCfg.TermCount; i++)
            {
                // PlayBackgroundEffect's return value is treated as seconds and scaled to
                // milliseconds, for example 0.35 gives a 350 ms wait. Each row's effect therefore
                // finishes before the next one starts.
                await UniTask.Delay((int)(mChildGroupControllerRoot.GetChildBindObject<UIEquipAffixUnit>(i).PlayBackgroundEffect() * 1000), cancellationToken: token);
            }
            
            
            // This is reached only if none of the delays were cancelled.
            endEvent?.Invoke();
        }

        /// <summary>
        /// 刷新属性，额外显示前往+X 
        /// </summary>
        public void RefreshByEquipDataWithUp(alteria.ShipEquipData equipData, bool isMax = false)
        {
            mShipEquipTermId.Clear();
            var infos = UIHelper.GetEquipAffixInfos(equipData, !isMax, true, false, mShipEquipTermId);
            if (infos.Count == 0)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }
            
            RefreshShipEquip(infos, 99999, mShipEquipTermId);
        }
        
        /// <summary>
        /// 播放属性刷新，提升其他技能的动效
        /// </summary>
        public void PlayShipEquipDataWithSkillUp(alteria.ShipEquipData equipData, Action endEvent = null)
        {
            RefreshByEquipDataWithSkillUp(equipData, endEvent, GetCancellationToken()).Forget();
        }

        private async UniTaskVoid RefreshByEquipDataWithSkillUp(alteria.ShipEquipData equipData, Action endEvent, CancellationToken token)
        {
            mShipEquipTermId.Clear();
            // This first pass adds a trailing true flag. Its list is the one shown while the
            // effect plays.
            var infos = UIHelper.GetEquipAffixInfos(equipData, false, false, false, mShipEquipTermId, true);
            int num = infos.Count;

            if (num == 0)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }
            
            RefreshShipEquip(infos, 99999, mShipEquipTermId);

            // Shows the first list for one second before the highlights start.
            await UniTask.Delay(1000, cancellationToken: token);
            
            // Expects mShipEquipTermId to hold at least num ids, one per row. Only rows whose term
            // has a Skill above zero play the skill effect.
            for (int i = 0; i < num; i++)
            {
                var unit = mChildGroupControllerRoot.GetChildBindObject<UIEquipAffixUnit>(i);
                if (CShipTerm.I(mShipEquipTermId[i]).Skill > 0)
                {
                    unit.PlaySkillEffect();
                }
            }

            // 刷新新数据
            mShipEquipTermId.Clear();
            // The second call, without the trailing flag, gives the final list that replaces the
            // rows shown during the effect.
            infos = UIHelper.GetEquipAffixInfos(equipData, false, false, false, mShipEquipTermId);
            num = infos.Count;
            RefreshShipEquip(infos, 99999, mShipEquipTermId);
            
            endEvent?.Invoke();
        }

        /// <summary>
        /// 预览通过配置ID生成的装备信息
        /// </summary>
        public void RefreshByEquipCfgID(int cfgId, bool addRandomAffix = true, bool showMaxAttr = false)
        {
            mShipEquipTermId.Clear();
            var infos = UIHelper.GetEquipCfgAffixInfos(cfgId, true, addRandomAffix, mShipEquipTermId, showMaxAttr);
            if (infos.Count == 0)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }

            RefreshShipEquip(infos, 99999, mShipEquipTermId);
        }

        /// <summary>
        /// 预览通过奖励ID获得的装备信息
        /// </summary>
        /// <param name="rewardId"></param>
        /// <param name="addRandomAffix"></param>
        public void RefreshEquipByRewardId(int rewardId, bool addRandomAffix = true)
        {
            // Uses the first Equip reward whose item config has Type 17 and previews the equipment
            // config id in UseParameter[0]. If no reward matches, the list is emptied.
            var endow = EndowHelper.GetPreviewEndowItems(rewardId);

            foreach (var itemData in endow)
            {
                if (itemData.itemType == ItemUseType.Equip)
                {
                    var itemCfg = UIHelper.GetItemCfgByID(itemData.ID);
                    if (itemCfg != null && itemCfg.Type == 17) //装备类型
                    {
                        RefreshByEquipCfgID(itemCfg.UseParameter[0], addRandomAffix);
                        return;
                    }
                }
            }

            mChildGroupControllerRoot.RefreshChildCount(0);
        }

        /// <summary>
        /// Rows follow ascending affix id, not dictionary order. For example, keys {5, 2} show
        /// affix 2 first. Row backgrounds are hidden on this path.
        /// </summary>
        public void Refresh(IReadOnlyDictionary<int, int> affixInfos, bool needShowAddPlus)
        {
            if (affixInfos == null || affixInfos.Count == 0)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }

            mAttributeIds.Clear();
            mAttributeIds.AddRange(affixInfos.Keys);
            mAttributeIds.Sort();
            mChildGroupControllerRoot.RefreshChildCount(affixInfos.Count);

            for (var i = 0; i < affixInfos.Count; i++)
            {
                var unit = mChildGroupControllerRoot.GetChildBindObject<UIEquipAffixUnit>(i);

                int affixId = mAttributeIds[i];
                int affixVal = affixInfos[affixId];

                unit.Refresh(UIHelper.GetAffixInfo(affixId, affixVal, needShowAddPlus));
                unit.SetBgVisible(false);
            }
        }


        /// <summary>
        /// Sizes the group to the number of texts, then refreshes each row with its text, an
        /// effective flag and a term id. Row i is effective while i + 1 &lt;= effectiveCount, so a
        /// count of 2 makes rows 0 and 1 effective and row 2 not. When the id list is shorter than
        /// the texts, the term id falls back to 0.
        /// </summary>
        private void RefreshShipEquip(List<string> shipEquipAffixDatas, int effectiveCount, List<int> shipEquipTermId)
        {
            if (shipEquipAffixDatas == null)
            {
                mChildGroupControllerRoot.RefreshChildCount(0);
                return;
            }

            mChildGroupControllerRoot.RefreshChildCount(shipEquipAffixDatas.Count);

            for (int i = 0; i < shipEquipAffixDatas.Count; i++)
            {
                var unit = mChildGroupControllerRoot.GetChildBindObject<UIEquipAffixUnit>(i);
                int cfgId = i >= shipEquipTermId.Count ? 0 : shipEquipTermId[i];
                unit.Refresh(shipEquipAffixDatas[i], i + 1 <= effectiveCount, cfgId);
            }
        }


        private void OnRefreshAttributeBar(int index, UIEquipAffixUnit unit)
        {
        }
        
        
        /// <summary>
        /// Creates the source on first use, so every effect started before the next hide shares one
        /// token.
        /// </summary>
        private CancellationToken GetCancellationToken()
        {
            if (mCts == null)
            {
                mCts = new CancellationTokenSource();
            }
            return mCts.Token;
        }

        /// <summary>
        /// Each refresh clears and refills this list, so it holds the term ids from the most recent
        /// fill.
        /// </summary>
        private List<int> mShipEquipTermId = new List<int>();
        private List<int> mAttributeIds = new List<int>();
        private CancellationTokenSource mCts;
    }
}
