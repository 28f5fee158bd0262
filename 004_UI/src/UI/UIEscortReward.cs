/*
 * Fills one reward row for a transport mail with a timestamp, a tip line, the ship icon and a
 * looping reward list. RefreshReward is the entry point. It returns without touching any widget
 * when the activity data, the mail's transport extra info or the ship config is missing, so the
 * row keeps whatever it showed before.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using TGS;
using UnityEngine.UI;
using Utils;

namespace UI
{
	[UINodeDescribe((System.Type)null, "Assets/Res/UI/Prefab/ActvExpdTransport/UIEscortReward.prefab")]
	public class UIEscortReward : UIWidget
	{
		private MailTransportExtraInfo mPlunderInfo;
		private long mActivityId;

		private GARBEZOText mGARBEZOTextTime;
		private GARBEZOText mGARBEZOTextTips;
		private GARBEZOImage mGARBEZOImageIcon;
		private LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
		private ItemUnitView mItemUnitViewUIItemTemplate;

		public UIEscortReward()
		{
		}

		/// <summary>
		/// Wraps an already existing prefab instance instead of creating one.
		/// </summary>
		public UIEscortReward(UnityEngine.GameObject go)
		{
			GameObject = go;
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		public void RefreshReward(MailBriefEx mailBriefEx, long activityId)
		{
			ActivityItem actvData = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
			if (actvData == null)
			{
				return;
			}
			// Both the title extra info and the mail itself may be null; either case ends here
			// through the null-conditional chain.
			MailTransportExtraInfo extraInfo = mailBriefEx?.TitleExtraInfo?.transportExtraInfo;
			if (extraInfo == null)
			{
				return;
			}
			CActvTransportShipCfg transportCfg = CActvTransportShip.I(extraInfo.shipCfgId);
			if (transportCfg == null)
			{
				return;
			}

			// The tip text depends on the plunder count. With 2 plundered entries it formats the
			// battle-count string with 2; with none it shows the sailing-record string.
			if (extraInfo.plunderedInfos.Count > 0)
			{
				mGARBEZOTextTips.text = LocalizationMgr.Format("Text_KVK_Transport_Escort_Battle_Num", extraInfo.plunderedInfos.Count);
			}
			else
			{
				mGARBEZOTextTips.text = LocalizationMgr.Format("Text_KVK_Transport_Sailing_Record");
			}

			UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, transportCfg.Icon);
			mGARBEZOTextTime.text = UIHelper.FormatTimestamp((long)mailBriefEx.CreateTime);
			// The reward list comes from the mail's extra info, not from the ship config.
			ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectLoopHorizontalScrollRect.gameObject, extraInfo.endowItemDatas);
		}


		
	#region -> OnAutoLoad [UIAutoCode]

	private void OnAutoLoad()
	{
		mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Time");
		mGARBEZOTextTips = mGo.GetComponent<GARBEZOText>("Tips");
		mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
		mLoopHorizontalScrollRectLoopHorizontalScrollRect = mGo.GetComponent<LoopHorizontalScrollRect>("Reward/Loop Horizontal Scroll Rect");
		mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Reward/Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");

	}

	#endregion
	}
}
