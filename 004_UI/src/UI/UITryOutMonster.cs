/*
 * Full-screen window that lets the player cycle through detection bosses, each tied to a soldier
 * type, see the last damage dealt to the current one, and start a try-out battle. On show,
 * PreDealData rebuilds the boss list and both lookup maps from the constant config. It then picks
 * the boss matching the try-out hero's soldier type and asks StrengthVerifyMeta to pull battle
 * records. RefreshView draws the panel when RefreshTryOutUI fires and after each arrow click. All
 * button handlers find the current boss through mIndex.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using EventTriggerType = GARBEZO.EventTriggerType;

using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;



using Logic;
using static Logic.G;

using GameEvent;

#endregion

namespace UI
{
    [Identifier(556155755)]
    [UIDescribe("Assets/Res/UI/Prefab/Arena/UITryOutMonster.prefab", "Window", UILabel.FullScreen)]
    public class UITryOutMonster : UIBase<UITryOutMonsterData>
    {
        /// <summary>
        /// Try-out type passed both to the troop snapshot request and to the troop creation data,
        /// so the two calls use the same key.
        /// </summary>
        private const long TryOutTypeArenaHeroPower = -2;

        /// <summary>
        /// Position in mMonsterIDs of the boss on screen. The arrows wrap it, and RefreshView draws
        /// nothing when it is out of range.
        /// </summary>
        int mIndex;
        
        protected GARBEZOText mTextDamage;
        protected GARBEZOText mTextMonsterName;
        protected GARBEZOImage mImageMonsterType;
        
        protected ModelDisplayConfig mModelDisplayConfigModel;

        protected GameObject mBtnIllustrate;      //图鉴
        protected GameObject mBtnLastDamage;      //上次挑战
        protected GameObject mBtnLeft;      //左
        protected GameObject mBtnRight;      //右
        protected GameObject mBtnReturn;      //返回
        protected GameObject mBtnAttack;      //挑战
        protected GameObject mBtnRecord;      //挑战记录

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        protected override void OnShown()
        {
            base.OnShown();

            PreDealData();
            // RefreshView is not called here, so the panel is filled only when RefreshTryOutUI
            // fires or an arrow is clicked.
            Player.GetMeta<StrengthVerifyMeta>().ReqPullVerifyBattleRecords();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.RefreshTryOutUI, RefreshView, this);

        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Soldier type to boss id. If two pairs share a soldier type, the later pair wins.
        /// </summary>
        private Dictionary<int, int> mSoldierType2MonsterIDs = new Dictionary<int, int>();
        /// <summary>
        /// Boss id to its soldier type, read by RefreshView and by the attack, record and
        /// last-damage handlers.
        /// </summary>
        private Dictionary<int, int> mMonsterID2SoldierType = new Dictionary<int, int>();
        /// <summary>
        /// Boss ids in config order, which is the order the arrows step through.
        /// </summary>
        private List<int> mMonsterIDs = new List<int>();
        void PreDealData()
        {
            mMonsterIDs.Clear();
            mSoldierType2MonsterIDs.Clear();
            mMonsterID2SoldierType.Clear();
            var datas = CConstCfg.Instance.HeroPowerDetectBoss;
            // The config is a flat list of pairs, [bossId, soldierType, bossId, soldierType, ...].
            // An odd count logs an error and returns with the list empty, so RefreshView draws
            // nothing.
            if (datas.Count % 2 != 0)
            {
                D.I?.Error("CConstCfg.Instance.HeroPowerDetectBoss.Count % 2 != 0");
                return;
            }
            
            for (int i = 0; i < datas.Count; i+=2)
            {
                var monsterId = datas[i];
                var soldierType = datas[i + 1];
                mMonsterIDs.Add(monsterId);
                mSoldierType2MonsterIDs[soldierType] = monsterId;
                mMonsterID2SoldierType[monsterId] = soldierType;
            }
            mIndex = 0;
            
            // The index defaults to the first boss. It moves to the boss of the try-out hero's
            // soldier type when the hero config exists and that type appears in the pairs. For
            // example, pairs [501, 2, 502, 3] and a hero of soldier type 3 give mIndex 1.
            var cHero = CHero.I(Data.tryOutHeroID);
            if (cHero != null && mSoldierType2MonsterIDs.TryGetValue(cHero.Soldier, out var monsterId2))
            {
                mIndex = mMonsterIDs.IndexOf(monsterId2);
            }
        }

        void RefreshView()
        {
            if (mIndex < 0 || mIndex >= mMonsterIDs.Count)
            {
                return;
            }
            //怪物ID
            var monsterId = mMonsterIDs[mIndex];
            var cfg = CUnitConfigMonster.I(monsterId);
            if (null == cfg) return;
            // The record and attack buttons are activated only once a boss config resolves.
            mBtnRecord.SetActive(true);
            mBtnAttack.SetActive(true);
            
            mTextMonsterName.text = cfg.Name;
            var soldierType = mMonsterID2SoldierType[monsterId];
            UIHelper.SetImageWithDisplayKey(mImageMonsterType, SoldierConst.GetSoldierTypeIconDk(soldierType), false);
            
            mModelDisplayConfigModel.DisplayKey = cfg.DKPrefab;

            var damage = Player.GetMeta<StrengthVerifyMeta>().GetLastDamage(soldierType);
            // A positive last damage is formatted into the damage text and shows the last-damage
            // button. Otherwise the not-attacked string is assigned and the button is hidden.
            mTextDamage.text = damage > 0 ? LocalizationMgr.Format("Text_TryOut_Hero_Damage", UIHelper.ThreeDigitsCommaSeparated(damage)) : "Text_TryOut_Hero_Not_Attack";
            mBtnLastDamage.SetActive(damage > 0);
        }

        void OnBtnIllustrateTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(21001);
        }
        
        void OnBtnLastDamageTrigger(GameObject go, PointerEventData data)
        {
            // Shows the team of the last recorded battle for the current boss's soldier type.
            UIHelper.ShowVerifyTeamInfo(Player.GetMeta<StrengthVerifyMeta>().GetLastBattleRecordInfo(mMonsterID2SoldierType[mMonsterIDs[mIndex]]));
        }
        
        void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            // Steps back with wraparound, so with three bosses index 0 becomes 2.
            mIndex--;
            if (mIndex < 0)
            {
                mIndex = mMonsterIDs.Count - 1;
            }
            RefreshView();
        }
        void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            // Steps forward with wraparound, so with three bosses index 2 becomes 0.
            mIndex++;
            if (mIndex >= mMonsterIDs.Count)
            {
                mIndex = 0;
            }
            RefreshView();
        }
        
        //被挑战英雄兵种
        void OnBtnAttackTrigger(GameObject go, PointerEventData data)
        {
            var soldierType = mMonsterID2SoldierType[mMonsterIDs[mIndex]];
            //请求队伍快照
            Player.GetMeta<TroopMeta>().ReqGetTroopSnapshot(TryOutTypeArenaHeroPower);
            var monsterId = mMonsterIDs[mIndex];
            // The troop window gets the boss id and the try-out type and recommends the boss's
            // soldier type. It preselects the try-out hero only when that hero's id is positive.
            // The snapshot request is sent just before, without waiting for its reply.
            var mapData = new UIMapCreateTroopData()
            {
                createData = new UITroopCreateDataActivityTryOut(TryOutTypeArenaHeroPower, monsterId)
            };
            mapData.createData.RecommendSoldierType = soldierType;
            if (Data.tryOutHeroID > 0)
            {
                mapData.createData.RecommendHeroCfgIds.Add(Data.tryOutHeroID);
            }
            WndMgr.Show<UIMapCreateTroop>(mapData);
        }

        void OnBtnRecordTrigger(GameObject go, PointerEventData data)
        {
            // Opens the record list filtered by the current boss's soldier type.
            WndMgr.Show<UITryOutMonsterRecord>(new UITryOutMonsterRecordData
            {
                soldierType = mMonsterID2SoldierType[mMonsterIDs[mIndex]]
            });
        }

        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnAutoLoad()
        {
            // Binds widgets by hierarchy path under the prefab root and hooks each button's click.
            // OnLoad runs this before any handler can fire.
            mTextDamage = base.GameObject.GetComponent<GARBEZOText>("Root/Damage");
            mTextMonsterName = base.GameObject.GetComponent<GARBEZOText>("Root/Monster/Name");
            mImageMonsterType = base.GameObject.GetComponent<GARBEZOImage>("Root/Monster/Name/Img");
            mModelDisplayConfigModel = base.GameObject.GetComponent<ModelDisplayConfig>("Root/Model");
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Top/IllustrateBtn", OnBtnIllustrateTrigger, out mBtnIllustrate);
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Damage/Btn", OnBtnLastDamageTrigger, out mBtnLastDamage);
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Monster/Arrow/Left", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Monster/Arrow/Right", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Btn/UIBtnAttack", OnBtnAttackTrigger, out mBtnAttack);
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Btn/RecordBtn", OnBtnRecordTrigger, out mBtnRecord);
        }
    }
}
