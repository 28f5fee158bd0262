/*
 * A progress bubble that fills a slider toward a target as an item's stock grows, queued so that
 * only one bubble shows at a time. ShowPowerTips maps an item to its slider configs, keeps those
 * with a target above zero, sums the gains per config id in a static dictionary, and enqueues each
 * id once. DoShowSliderBubble either adds the head id's gain to the open bubble when it shows that
 * same id, or opens a bubble for the head. Each bubble animates from stock minus gain to current
 * stock, closes after a stay time, and then shows the next queued id. The queue and dictionary are
 * static and shared by every instance.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GameEvent;
namespace UI
{
	public class UISliderBubbleData : UIData
	{
		public int cfgId;
		public long num;
		public long sliderMax;
	}

	[Identifier(-737836539)]
	[UIDescribe("Assets/Res/UI/Prefab/Common/UISliderBubble.prefab", "Overlying", default(UILabel))]
	public class UISliderBubble : UIBase<UISliderBubbleData>
	{
		/// <summary>
		/// Stock before the gain, never below zero; it is the starting point of the bar.
		/// </summary>
		private long mNowValue;
		/// <summary>
		/// Total gain shown by this bubble, increased by AddNum.
		/// </summary>
		private long mAddNum;
		/// <summary>
		/// Close timer handle; 0 means no timer is pending.
		/// </summary>
		private long mTimer;
		public int cfgId;
		private long mSliderMax;

		protected GameObject mGoFxUiFillArea;
		protected GameObject mGoEffect;
		protected Slider mSliderSlider;
		protected GARBEZOText mGARBEZOTextNum;
		protected GARBEZOImage mGARBEZOImageImg;
		protected GARBEZOImage mGARBEZOImageUIItemTemplate;
		protected GameObject mBtnBtnGoto;
		
		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			cfgId = Data.cfgId;
            mSliderMax = Data.sliderMax;
            var cfg = CSliderBubble.I(cfgId);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageUIItemTemplate, cfg.DKItemImg);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, cfg.DKHead);

            mAddNum = Data.num;
			// For example, stock 120 with a gain of 30 starts the bar at 90, while stock 20 with a
			// gain of 30 starts it at 0.
			mNowValue = System.Math.Max(G.Player.GetMeta<StorageMeta>().GetItemNum(cfg.ItemID) - mAddNum, 0);
			// The target comes from a queued entry whose maximum was above zero, so the division
			// has a positive divisor.
			mSliderSlider.value = mNowValue * 1.0f / mSliderMax;
			RefreshView();
        }

		private static Queue<int> sCfgIdQueue = new Queue<int>();
        private static Dictionary<int,(long, long)> mCfgIdDict = new Dictionary<int, (long, long)>();
        public static void ShowPowerTips(int itemId, long updateNum)
        {
            if (!CSliderBubble.Instance.Item2Ids.TryGetValue(itemId, out var idList))
            {
                return;
            }
            foreach (var cfgId in idList.Vals)
            {
				var sliderMax = GetSliderMax(cfgId);
                if (sliderMax > 0)
                {
					if (mCfgIdDict.TryGetValue(cfgId, out var tuple))
					{
						// A pending id sums its gains and takes the latest target; for example,
						// gains of 30 then 20 become 50.
						mCfgIdDict[cfgId] = (tuple.Item1 + updateNum, sliderMax);
                    }
					else
					{
                        mCfgIdDict[cfgId] = (updateNum, sliderMax);
                        // Enqueued only on first insert, so each id sits in the queue once until
                        // it is consumed.
                        sCfgIdQueue.Enqueue(cfgId);
                    }
				}
			}
            DoShowSliderBubble();
        }

		
        /// <summary>
        /// Returns the bar target, or 0 when the config is missing, locked, or its condition list
        /// is too short.
        /// </summary>
        public static long GetSliderMax(int cfgId)
        {
			var cfg = CSliderBubble.I(cfgId);
			if (cfg == null)
			{
				return 0;
			}
            if (cfg.UnlockType == (int)SliderBubbleUnlockType.function && cfg.UnlockCondition.Count > 0)
			{
				if (G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(cfg.UnlockCondition[0]))
				{
					return cfg.SliderMax;
				}
                return 0;
            }

            // The two condition entries are building ids whose levels bound the range. The loop
            // finds the first level above the current level of the building GenID(type, 1). For
            // example, range 2 to 5 with current level 3 returns the GoldCost of level 4. A
            // current level of 6 or more finds nothing and returns 0.
            if (cfg.UnlockType == (int)SliderBubbleUnlockType.building && cfg.UnlockCondition.Count > 1)
			{
				int goldLvlMax = 0;
				var buildingMeta = G.Player.GetMeta<BuildingMeta>();
				var firstTypeAndLv = BuildingConst.ParseID(cfg.UnlockCondition[0]);
				int tagTypeId = firstTypeAndLv.Item1;
				int nowGoldlvl = buildingMeta.GetBuildingLevel(BuildingConst.GenID(tagTypeId, 1));
				int lvlMin = BuildingConst.ParseID(cfg.UnlockCondition[0]).Item2;
				int lvlMax = BuildingConst.ParseID(cfg.UnlockCondition[1]).Item2;
				for (int lvl = lvlMin; lvl <= lvlMax + 1; lvl++)
				{
					if (nowGoldlvl < lvl)
					{
						goldLvlMax = BuildingConst.GenID(tagTypeId, lvl);
						break;
					}
				}
				if (goldLvlMax <= 0)
				{
					return 0;
				}
                return CBuilding.I(goldLvlMax).GoldCost;
            }
			return 0;
        }

        private static void DoShowSliderBubble()
        {
            if (sCfgIdQueue.Count == 0)
            {
                return;
            }
            var ui = WndMgr.Get<UISliderBubble>();
            // While a bubble is open, only a matching head id merges; any other id waits in the
            // queue until CloseUI drains it.
            if (ui != null && ui.IsActive)
            {
                int cfgId = sCfgIdQueue.Peek();
                if (ui.cfgId == cfgId)
                {
                    sCfgIdQueue.Dequeue();
                    var data = mCfgIdDict.GetValueOrDefault(cfgId);
                    mCfgIdDict.Remove(cfgId);
                    ui.AddNum(data.Item1, data.Item2);
                }
                return;
            }
            var cfgId1 = sCfgIdQueue.Dequeue();
            var data1 = mCfgIdDict.GetValueOrDefault(cfgId1);
            mCfgIdDict.Remove(cfgId1);
            // The shown gain is capped at the target; for example, a gain of 150 with a target of
            // 100 shows 100.
            var shownNum = data1.Item1 <= data1.Item2 ? data1.Item1 : data1.Item2;
            WndMgr.Show<UISliderBubble>(new UISliderBubbleData() { cfgId = cfgId1, num = shownNum, sliderMax = data1.Item2 });
        }

        /// <summary>
        /// Merges more gain into the open bubble and restarts its animation and close timer.
        /// </summary>
        public void AddNum(long num, long sliderMax)
        {
            mAddNum += num;
            mSliderMax = sliderMax;
            RefreshView();
        }
		private void RefreshView()
		{

			// The old timer is removed so that only one close timer runs per bubble.
			if (mTimer != 0)
			{
				G.Timer.DelTimer(mTimer);
				mTimer = 0;
			}

			mGoFxUiFillArea.Reactivate();

            mGARBEZOTextNum.text = mSliderMax.ToString();

            var cfg = CSliderBubble.I(cfgId);
            // The end value is capped at the target so the bar never passes full.
            var nowValue = System.Math.Min(G.Player.GetMeta<StorageMeta>().GetItemNum(cfg.ItemID), mSliderMax);
            // Any running tween is stopped before the new one-second linear fill starts.
            mSliderSlider.DOKill();
            mSliderSlider.DOValue(nowValue * 1.0f / mSliderMax, 1.0f).SetEase(Ease.Linear);
			mTimer = G.Timer.AddTimer(CConstCfg.Instance.SliderBubbleStayTime, CloseUI);

			// The goto button appears only when a jump config exists and the bar is full.
			mBtnBtnGoto.SetActive(cfg.JumpType > 0 && nowValue >= mSliderMax && CItemObtain.I(cfg.JumpType) != null);
        }

		private void CloseUI(float a)
		{
			CloseSelf();
			// After closing, the next queued id, if any, opens its own bubble.
			DoShowSliderBubble();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// Stopping the tween and the timer on hide keeps a hidden bubble from firing CloseUI
			// later.
			mSliderSlider.DOKill();
			if (mTimer != 0 )
			{ 
				G.Timer.DelTimer(mTimer);
				mTimer = 0;
			}
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnBtnBtnGotoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
            // Data.cfgId equals the cfgId field here, since AddNum only merges the same id.
            var cfg = CSliderBubble.I(Data.cfgId);
            if (cfg.JumpType > 0)
            {
                var itemObtainCfg = CItemObtain.I(cfg.JumpType);
                if (itemObtainCfg != null)
                {
                    UIHelper.ItemObtainFunctionJump(itemObtainCfg);
                    CloseUI(0);
                    return;
                }
            }
        }

		private void OnAutoLoad()
		{
			mGoFxUiFillArea = base.GameObject.FindByFullPath("Content/Root/Middle/Slider/Fx_Ui_FillArea");
			mGoEffect = base.GameObject.FindByFullPath("Content/Root/BtnGoto/Effect");
			mSliderSlider = base.GameObject.GetComponent<Slider>("Content/Root/Middle/Slider");
			mGARBEZOTextNum = base.GameObject.GetComponent<GARBEZOText>("Content/Root/Middle/BoxGroup/Item/Num");
			mGARBEZOImageImg = base.GameObject.GetComponent<GARBEZOImage>("Content/Title/Img");
			mGARBEZOImageUIItemTemplate = base.GameObject.GetComponent<GARBEZOImage>("Content/Root/Middle/BoxGroup/Item/UIItemTemplate/Img_icon");
			UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Content/Root/BtnGoto", OnBtnBtnGotoTrigger, out mBtnBtnGoto);
		}
	}
}
