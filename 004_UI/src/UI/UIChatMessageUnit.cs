/*
 * Draws one chat message row in a scrolling list. OnLoad runs once to build lookup tables:
 * contentUnits is keyed by payload type, and userDefineUnits is keyed by user-defined chat type
 * and then subtype, with one widget often registered under several keys. Refresh hides every
 * registered widget, then picks a widget from the payload type or, for user-defined payloads, from
 * the chat type and subtype. It refreshes that widget and stores its Jump as the click handler. It
 * also updates player info, send state, reply and emoji-reply blocks, and derives whether the root
 * background is drawn. Clicks, long presses, the translate toggle and reply buttons go out through
 * the public callbacks or open popups.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Newtonsoft.Json;
using GARBEZO;
using GARBEZO.UI;
using TGS.Chat;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	[UINodeDescribe(prefab:"Assets/Res/UI/Prefab/Chat/UIChatMessageUnit.prefab")]
	public class UIChatMessageUnit : UIWidget
	{
		#region event
		public Action<UIChatMessageUnit> onLongPressContentEvent; //长按回调
		public Action<UIChatMessageUnit> onClickTranslateToggleEvent; //点击toggle 翻译或恢复原文回调
		public Action<UIChatMessageUnit, bool> onClickUnit; //点击单位的回调，条件是不能点击翻译按钮
		public Action<UIChatMessageUnit> onClickReplayBtnEvent;//点击回复失败UGC重发按钮
		
		/// <summary>
		/// Holds only the text, image and audio widgets whose child objects were found in OnLoad,
		/// keyed by the numeric PayloadType.
		/// </summary>
		private Dictionary<int, IContentUIBase> contentUnits = new Dictionary<int, IContentUIBase>();
		/// <summary>
		/// The outer key is a ChatUserDefineType. The inner key is the subtype: marquee prefab
		/// type, NPC chat type, file type or share type. The same widget object can sit under many
		/// inner keys.
		/// </summary>
		private Dictionary<int, Dictionary<int, IUserDefineContentUIBase>> userDefineUnits = new Dictionary<int, Dictionary<int, IUserDefineContentUIBase>>();
		private float mMaxTextLength = 0f;
		public Action<long> OnClickPlayerInfoEvent;

		private UIContentPlayerInfoUnit		playInfoUnit; //头像和名字
		private EventTriggerListener			contentTriggerListener;	//内容监听
		/// <summary>
		/// Cleared at the start of each Refresh and set to the chosen widget's Jump. When no widget
		/// matched, it stays null and clicks report false.
		/// </summary>
		private Func<RectTransform, bool>	onClickContent; 	//点击内容响应事件
		
		
		private UIContentTextReply mReplyUnit;
		private	UIContentEmojyReply mReplySmileyUnit;
		private	ReplyBtnRoot mReplyBtn;
		#endregion

		private GameObject mGoUIContentPlayerInfoUnit;
		private GameObject mGoUIContentTextUnit;
		private GameObject mGoRoot;
		private GameObject mGoUIContentImageUnit;
		private GameObject mGoUIContentAudioUnit;
		private GameObject mGoUIShareAllianceUnit;
		private GameObject mGoUIShareCoordUnit;
		private GameObject mGoSystem;
		private GameObject mGoSpBk;
		private GameObject mGoSendFail;
		private GameObject mGoSendLoading;
		private GameObject mGoUIShareUnit;
		private GameObject mGoUIContentTextReply;
		private GameObject mGoUIContentEmojyReply;
		private GameObject mGoReplyBtnRoot;
		private GameObject mGoContTranslate;
		private GARBEZOImage mGARBEZOImageRoot;
		private VerticalLayoutGroup mVerticalLayoutGroupContent;
		private GARBEZOToggle mToggleTranslate;
		
		/// <summary>
		/// The operate popup positions itself against this rectangle.
		/// </summary>
		public RectTransform Root => mGoRoot.transform as RectTransform;
		public ChatMessagePackage message { get; private set; }	//聊天消息
		public int loopIndex { get; set; }//UI在滚动列表中的位置

		public UIChatMessageUnit()
		{
		}

		public UIChatMessageUnit(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoUIContentPlayerInfoUnit = mGo.FindByFullPath("Root/UIContentPlayerInfoUnit");
			mGoUIContentTextUnit = mGo.FindByFullPath("Root/UIContentTextUnit");
			mGoRoot = mGo.FindByFullPath("Root");
			mGoUIContentImageUnit = mGo.FindByFullPath("Root/contentTypes/UIContentImageUnit");
			mGoUIContentAudioUnit = mGo.FindByFullPath("Root/contentTypes/UIContentAudioUnit");
			mGoUIShareAllianceUnit = mGo.FindByFullPath("Root/contentTypes/UIShareAllianceUnit");
			mGoUIShareCoordUnit = mGo.FindByFullPath("Root/contentTypes/UIShareCoordUnit");
			mGoSystem = mGo.FindByFullPath("Root/UIContentPlayerInfoUnit/System");
			mGoSpBk = mGo.FindByFullPath("Root/UIContentPlayerInfoUnit/sp_bk");
			mGoSendFail = mGo.FindByFullPath("Root/SendFail/SendFail");
			mGoSendLoading = mGo.FindByFullPath("Root/SendLoading");
			mGoUIShareUnit = mGo.FindByFullPath("Root/contentTypes/UIShareUnit");
			mGoUIContentTextReply = mGo.FindByFullPath("Root/UIContentTextReply");
			mGoUIContentEmojyReply = mGo.FindByFullPath("Root/UIContentEmojyReply");
			mGoReplyBtnRoot = mGo.FindByFullPath("ReplyBtnRoot");
			mGoContTranslate = mGo.FindByFullPath("Root/cont_translate");
			mGARBEZOImageRoot = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root");
			mVerticalLayoutGroupContent = GameObjectExtensions.GetComponent<VerticalLayoutGroup>(mGo, "Root/contentTypes");
			mToggleTranslate = GameObjectExtensions.GetComponent<GARBEZOToggle>(mGo, "Root/cont_translate/toggleTranslate");
		}

		/// <summary>
		/// OnAutoLoad must run first, because every step below uses the objects it found. Each
		/// listener is removed before it is added, so each event keeps one handler.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			var garbezoImage = mGoRoot.GetComponent<GARBEZOImage>();
			
			//监听事件
			contentTriggerListener = UIHelper.GetComponent<EventTriggerListener>(this.mGoRoot);
			if (contentTriggerListener != null)
			{
				contentTriggerListener.RemoveListener(EventTriggerType.LongPressBegin);
				contentTriggerListener.AddListener(EventTriggerType.LongPressBegin, OnLongPressContent);

				contentTriggerListener.RemoveListener(EventTriggerType.PointerClick);
				contentTriggerListener.AddListener(EventTriggerType.PointerClick, OnClickContent);
			}
			
			if (mToggleTranslate != null)
			{
				mToggleTranslate.onValueChanged.RemoveAllListeners();
				mToggleTranslate.onValueChanged.AddListener(OnTranslateToggleValueChangedAct);
			}

			// The Marquee and NPC tables are created before the text block because the text widget
			// is registered into both.
			if (!userDefineUnits.TryGetValue((int)ChatUserDefineType.Marquee, out var textUnit))
			{
				textUnit = new Dictionary<int, IUserDefineContentUIBase>();
				userDefineUnits.Add((int)ChatUserDefineType.Marquee, textUnit);
			}
			
			if (!userDefineUnits.TryGetValue((int)ChatUserDefineType.Npc, out var userDefineUnit))
			{
				userDefineUnit = new Dictionary<int, IUserDefineContentUIBase>();
				userDefineUnits.Add((int)ChatUserDefineType.Npc, userDefineUnit);
			}
			
			// Stays null when the text child is missing. Both reply widgets receive this layout.
			UIChatMaxLayout orignChatUnit = null;
			if (mGoUIContentTextUnit != null)	//文本
			{
				var textContent = new UIContentTextUnit(mGoUIContentTextUnit);
				orignChatUnit = textContent.ChatMaxLayout;
				contentUnits.Add((int)PayloadType.Textpayload,textContent);
				// In the marquee table the key is the numeric value of PayloadType.Textpayload. A
				// marquee whose configured prefab type equals that number therefore renders with
				// the text widget.
				textUnit.Add((int)PayloadType.Textpayload,textContent);
				// NPC chat types 0, 1 and 4 render with the text widget.
				userDefineUnit.Add(0, textContent);
				userDefineUnit.Add(4, textContent);
				userDefineUnit.Add(1, textContent);
			}
			
			if (mGoUIContentImageUnit != null)	//图片
			{
				var imageContent = new UIContentImageUnit(mGoUIContentImageUnit);
				contentUnits.Add((int)PayloadType.ImagePayload, imageContent);
				// The File table exists only when the image child is found. File type 1 maps to
				// the image widget.
				userDefineUnits.Add((int)ChatUserDefineType.File, new Dictionary<int, IUserDefineContentUIBase>() { { 1, imageContent } } );
				
			}
			
			if (mGoUIContentAudioUnit != null) //音频
			{
				var audioContent = new UIContentAudioUnit(mGoUIContentAudioUnit);
				contentUnits.Add((int)PayloadType.Audiopayload, audioContent);
			}
			
			// The Share table always exists, so share lookups with no matching widget return null
			// at the inner lookup.
			if (!userDefineUnits.TryGetValue((int)ChatUserDefineType.Share, out var shareContentUnits))
			{
				shareContentUnits = new Dictionary<int, IUserDefineContentUIBase>();
				userDefineUnits.Add((int)ChatUserDefineType.Share, shareContentUnits);
			}
			
			if (mGoUIShareCoordUnit != null) //分享位置
			{
				var shareCoordUnit = new UIShareCoordUnit(mGoUIShareCoordUnit);
				shareContentUnits.Add(1, shareCoordUnit);
			}
			
			if (mGoUIShareAllianceUnit != null) //分享联盟
			{
				var shareAllianceUnit = new UIShareAllianceUnit(mGoUIShareAllianceUnit); 
				shareContentUnits.Add(2, shareAllianceUnit);
			}
			
			// Every share type from 3 to 14 uses this generic widget, as do marquee prefab type 3
			// and NPC types 2 and 3. Share types 1 and 2 have their own widgets.
			if (mGoUIShareUnit != null)
			{
				var shareUnit = new UIShareUnit(mGoUIShareUnit);
				shareContentUnits.Add(3, shareUnit);
				shareContentUnits.Add(14, shareUnit);
				shareContentUnits.Add(13, shareUnit);
				shareContentUnits.Add(4, shareUnit);
				shareContentUnits.Add(5, shareUnit);
				shareContentUnits.Add(6, shareUnit);
				shareContentUnits.Add(8, shareUnit);
				shareContentUnits.Add(7, shareUnit);
				shareContentUnits.Add(10, shareUnit);
				shareContentUnits.Add(9, shareUnit);
				shareContentUnits.Add(11, shareUnit);
				shareContentUnits.Add(12, shareUnit);
				
				textUnit.Add(3, shareUnit);
				userDefineUnit.Add(2, shareUnit);
				userDefineUnit.Add(3, shareUnit);
			}
			
			if (mGoUIContentPlayerInfoUnit != null)//玩家信息头像
			{
				playInfoUnit = new UIContentPlayerInfoUnit(mGoUIContentPlayerInfoUnit);
			}

			if (mGoUIContentTextReply != null)//回复 文本
			{
				// Reply widgets are created through WidgetContainer.AddSingle and get click
				// callbacks that lead back to this row.
				mReplyUnit = (UIContentTextReply)WidgetContainer.AddSingle<UIContentTextReply>(mGoUIContentTextReply);
				mReplyUnit.mOnClickCallback = OnClickReplayContentUnit;
				mReplyUnit.ChatMaxLayout = orignChatUnit;
			}

			if (mGoUIContentEmojyReply != null)//回复 表情
			{
				mReplySmileyUnit = (UIContentEmojyReply)WidgetContainer.AddSingle<UIContentEmojyReply>(mGoUIContentEmojyReply);
				mReplySmileyUnit.mOnClickSmileyUnit = OnClickSmileyUnit;
				mReplySmileyUnit.ChatMaxLayout = orignChatUnit;
			}
			
			if (mGoReplyBtnRoot != null)
			{
				mReplyBtn = (ReplyBtnRoot)WidgetContainer.AddSingle<ReplyBtnRoot>(mGoReplyBtnRoot);
				mReplyBtn.OnClickReplayBtnEvent = OnBtnTextReplyTrigger;
				mReplyBtn.OnBtnEmojyReplyEvent = OnBtnEmojyReplyTrigger;
			}
		}
		
		/// <summary>
		/// Hides the player info and every registered content widget along with the row.
		/// </summary>
		protected override void OnHide()
		{
			base.OnHide();
			playInfoUnit?.Hide();
			Reset();
		}

		/// <summary>
		/// Order matters. The message is stored before Reset and before the helpers that read
		/// this.message, and Reset clears old widgets before one is chosen.
		/// </summary>
		public void Refresh(ChatMessagePackage message)
		{
			Show();
			
			this.message = message;
			
			Reset();
			Payload payload = this.message.RawMessage.payload;
			PayloadType type = payload.payloadTypeInEnum;
			// The toggle appears only for text messages the local player did not send. Its state
			// mirrors NeedTranslate.
			SetTranslateBtnVisible(type == PayloadType.Textpayload && !message.IsSelfSend, this.message.NeedTranslate);
			
			SetVerticalLayoutGroupEnable(type == PayloadType.Textpayload || type == PayloadType.UserDefine);

			playInfoUnit?.RefreshPlayerInfo(message);
			
			SetContentClickEnable(true);
			
			// Starts true. Only a file user-defined message sets it false, and a shown reply or
			// emoji block sets it back to true. Example: a file message with no reply and no
			// reactions gets a clear background; the same message with a reply gets white.
			bool bNeedBackGround = true;
			onClickContent = null;
			// Text, image and audio are the only types this table can hold. User-defined payloads
			// never match here and go to the branch below.
			if (contentUnits.TryGetValue((int)type, out var mgr) && mgr != null)
			{
				switch (type)
				{
					case PayloadType.Textpayload:
						mgr.Refresh(payload.textPayloadValue, this.message.NeedTranslate);
						break;
					case PayloadType.ImagePayload:
						mgr.Refresh(payload.imagePayloadValue, this.message.NeedTranslate);
						break;
					case PayloadType.Audiopayload:
						mgr.Refresh(payload.audioPayloadValue, this.message.NeedTranslate);
						break;
					case PayloadType.Videopayload:
					case PayloadType.UserDefine:
					case PayloadType.Mapbookmarkpayload:
					case PayloadType.Locationpayload:
						break;
					default:
						throw new ArgumentOutOfRangeException(nameof(type), type, null);
				}
			
				mgr.Show();
				// The widget's Jump now handles content clicks for this row.
				onClickContent = mgr.Jump;
			}
			else if (type == PayloadType.UserDefine)
			{
				HandleUserDefineChat(message.payloadPackage.UserDefineInfo, out bNeedBackGround);
			}
			
			// The send-failed and sending markers are set only for messages that are not system
			// messages.
			if (!message.IsSystem)
			{
				mGoSendFail.SetActive(message.State == ChatMessageState.SendFailed);
				mGoSendLoading.SetActive(message.State == ChatMessageState.Sending);
			}

			// Each Refresh call sits on the left of the ||, so both reply blocks are always
			// refreshed, even when the background flag is already true.
			bNeedBackGround = RefreshReplyContent(message) || bNeedBackGround;
			bNeedBackGround = RefreshEmojyReplyContent(message) || bNeedBackGround;
			
			mGARBEZOImageRoot.color = bNeedBackGround ? Color.white : Color.clear;
		}

		/// <summary>
		/// Shows the reply button when selected and hides it otherwise. It touches the button only
		/// when its active state would change.
		/// </summary>
		public void SetSelected(bool selected)
		{
			if (mReplyBtn == null)
			{
				return;
			}

			if (selected)
			{
				if (!mReplyBtn.IsActive)
				{
					mReplyBtn.Show();
				}
			}
			else if (mReplyBtn.IsActive)
			{
				mReplyBtn?.Hide();
			}
		}
		
		/// <summary>
		/// Returns true only when the referenced payload was bound and the reply block will show. A
		/// missing reference hides the block.
		/// </summary>
		private bool RefreshReplyContent(ChatMessagePackage chatMessage)
		{
			if (mReplyUnit == null)
			{
				return false;
			}
			
			if (chatMessage?.RefPayloadPackage == null)
			{
				mReplyUnit.Hide();
				return false;
			}

			mReplyUnit.BindReplyData(chatMessage.RefPayloadPackage, chatMessage.Pid);
			return true;
		}

		private bool RefreshEmojyReplyContent(ChatMessagePackage chatMessage)
		{
			if (mReplySmileyUnit == null)
			{
				return false;
			}

			// No reactions hides the emoji block and leaves the background decision to the other
			// parts.
			if (chatMessage.Expression.Count == 0)
			{
				mReplySmileyUnit.Hide();
				return false;
			}
			
			mReplySmileyUnit.Refresh(chatMessage.Expression);
			return true;
		}

		/// <summary>
		/// The out flag defaults to true. An unknown chat type, missing info or missing subtype
		/// leaves no widget, no click handler and a drawn background.
		/// </summary>
		private void HandleUserDefineChat(ChatUserDefineInfo userDefineInfo, out bool bNeedBackGround)
		{
			bNeedBackGround = true;
			if (userDefineInfo == null)
			{
				return;
			}
			
			IUserDefineContentUIBase contentUI = null;
			switch (userDefineInfo.chatType)
			{
				case ChatUserDefineType.Marquee:
					bNeedBackGround = true;
					contentUI = GetHandleMarqueeChatUnit(userDefineInfo);
					break;
				case ChatUserDefineType.Share:
					bNeedBackGround = true;
					contentUI = GetHandleShareChatUnit(userDefineInfo);
					break;
				case ChatUserDefineType.Npc:
					bNeedBackGround = true;
					contentUI = GetHandleNpcChatUnit(userDefineInfo);
					break;
				case ChatUserDefineType.File:
					bNeedBackGround = false;
					contentUI = GetFileChatUnit(userDefineInfo);
					break;
			}
			
			if (contentUI == null)
			{
				return;
			}
			
			contentUI.Show();
			contentUI.Refresh(userDefineInfo, message.NeedTranslate);
			onClickContent = contentUI.Jump;
			
			SetContentClickEnable(true);
		}

		private IUserDefineContentUIBase GetHandleMarqueeChatUnit(ChatUserDefineInfo userDefineInfo)
		{
			if (userDefineInfo.marqueeInfo == null)
			{
				return null;
			}
			
			// The prefab type comes from the marquee config entry for cfgID. A missing entry gives
			// 0, which is then looked up like any other key.
			int prefabType = CMarqueeRuntips.I(userDefineInfo.marqueeInfo.cfgID)?.PrefabType ?? 0;
			if(userDefineUnits.TryGetValue((int)ChatUserDefineType.Marquee, out var markUnit))
			{
				if (markUnit.TryGetValue(prefabType, out var unit))
				{
					return unit;
				}
			}

			return null;
		}


		/// <summary>
		/// Maps the NPC chat type through the NPC table. Returns null when NPC info is missing or
		/// the type is not registered.
		/// </summary>
		private IUserDefineContentUIBase GetHandleNpcChatUnit(ChatUserDefineInfo userDefineInfo)
		{
			if (userDefineInfo.npcChatInfo == null)
			{
				return null;
			}
			
			NpcChatType iType = userDefineInfo.npcChatInfo.chatType;
			if(userDefineUnits.TryGetValue((int)ChatUserDefineType.Npc, out var markUnit))
			{
				if (markUnit.TryGetValue((int)iType, out var unit))
				{
					return unit;
				}
			}

			return null;
		}
		
		/// <summary>
		/// Maps the file type through the File table. That table exists only when the image child
		/// was found, otherwise the result is null.
		/// </summary>
		private IUserDefineContentUIBase GetFileChatUnit(ChatUserDefineInfo userDefineInfo)
		{
			if (userDefineInfo.fileChatInfo == null)
			{
				return null;
			}
			
			FileChatType iType = userDefineInfo.fileChatInfo.fileType;
			if(userDefineUnits.TryGetValue((int)ChatUserDefineType.File, out var markUnit))
			{
				if (markUnit.TryGetValue((int)iType, out var unit))
				{
					return unit;
				}
			}

			return null;

		}

		/// <summary>
		/// Maps the share type through the Share table. Types with no registered widget return
		/// null.
		/// </summary>
		private IUserDefineContentUIBase GetHandleShareChatUnit(ChatUserDefineInfo userDefineInfo)
		{
			if (userDefineInfo.shareInfo == null)
			{
				return null;
			}
			
			ChatShareType iType = userDefineInfo.shareInfo.shareType;
			if(userDefineUnits.TryGetValue((int)ChatUserDefineType.Share, out var markUnit))
			{
				if (markUnit.TryGetValue((int)iType, out var unit))
				{
					return unit;
				}
			}

			return null;
		}

		
		//设置点击事件是否生效
		private void SetContentClickEnable(bool bEnable)
		{
			if (contentTriggerListener != null) contentTriggerListener.enabled = bEnable;
		}

		/// <summary>
		/// Sets isOn before changing visibility. Hides or shows both the toggle and its container
		/// together.
		/// </summary>
		private void SetTranslateBtnVisible(bool visible, bool isOn = false)
		{
			if (mToggleTranslate == null)
			{
				return;
			}
			mToggleTranslate.isOn = isOn;
			mToggleTranslate.gameObject.SetActive(visible);
			mGoContTranslate.SetActive(visible);
		}
		
		public void SetVerticalLayoutGroupEnable(bool enable)
		{
			if (mVerticalLayoutGroupContent == null)
			{
				return;
			}
			mVerticalLayoutGroupContent.enabled = enable;
		}

		/// <summary>
		/// Hides every widget in both tables. Widgets registered under several keys are hidden once
		/// per key.
		/// </summary>
		private void Reset()
		{
			foreach (var contentUI in contentUnits)
			{
				contentUI.Value?.Hide();
			}

			foreach (var keyValuePair in userDefineUnits.Values)
			{
				foreach (var iUserDefineContentUIBase in keyValuePair.Values)
				{
					iUserDefineContentUIBase.Hide();
				}
			}
		}

		/// <summary>
		/// Passes the clicked object's RectTransform to the current Jump. onClickUnit receives true
		/// only when Jump returned true; a null handler gives false.
		/// </summary>
		private void OnClickContent(GameObject clickObj, PointerEventData arg1)
		{
			var rtn = onClickContent?.Invoke(clickObj.transform as RectTransform);
			onClickUnit?.Invoke(this, rtn is true);
		}

		private void OnLongPressContent(GameObject arg0, PointerEventData arg1)
		{
			onLongPressContentEvent?.Invoke(this);
		}

		
		private void OnTranslateToggleValueChangedAct(bool arg0)
		{
			// A value that already matches the message's NeedTranslate is ignored, so setting isOn
			// to that value from Refresh starts no further refresh.
			if (message.NeedTranslate == arg0)
			{
				return;
			}

			message.SetTranslate(arg0);
			Refresh(message);//此处可以不用唯一缓存服务器翻译：本地处理，只刷新此消息
			onClickTranslateToggleEvent?.Invoke(this);
		}

		private void OnBtnTextReplyTrigger(GameObject arg0, PointerEventData arg1)
		{
			onClickReplayBtnEvent?.Invoke(this);
		}

		private void OnBtnEmojyReplyTrigger(GameObject arg0, PointerEventData arg1)
		{
			// Opens the emoji picker for this message, anchored to the button that was pressed.
			WndMgr.Show<UIChatIReplyEmjoyChoosePop>(new UIChatIReplyEmjoyChoosePopData()
			{
				message = message, rect = arg0.transform as RectTransform
			});
		}

		private void OnClickSmileyUnit(int smileyId, GameObject clickObj)
		{
			WndMgr.Show<UIChatIReplyEmjoyContentPop>(new UIChatIReplyEmjoyContentPopData()
			{
				message = message, clickSmileyId = smileyId, rect = clickObj.transform as RectTransform
			});
		}
		
		/// <summary>
		/// Clicking the reply block forwards the reply unit's DbId to the player-info callback.
		/// </summary>
		private void OnClickReplayContentUnit(UIContentTextReply unit)
		{
			OnClickPlayerInfoEvent?.Invoke(unit.DbId);
		}
	}
}
