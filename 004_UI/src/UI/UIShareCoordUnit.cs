/*
 * Chat card for a shared map position: it shows coordinates, a unit icon and a title, and for one
 * unit type a level and a power. Refresh turns the entity info into mJumpPos, which Jump uses both
 * as its "has a target" flag and as the destination. Expedition scenes close the chat panel and
 * start an async map jump. Other scenes jump only when the entity's server and scene match the
 * player's current ones.
 */
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using GameCommon;
using Utils;

namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIShareCoordUnit.prefab")]
	public class UIShareCoordUnit : UIWidget, IUserDefineContentUIBase
	{
		private alteria.ChatShareEntityInfo mEntityInfo;
		/// <summary>
		/// Null means there is no target; Jump then returns false.
		/// </summary>
		private Vector3? mJumpPos;

		private GameObject mGoLevel;
		private GameObject mGoPower;
		private GameObject mGoIconRoot;
		private GARBEZOText mGARBEZOTextUnit;
		private GARBEZOText mGARBEZOTextCoord;
		private GARBEZOImage mGARBEZOImageIconTaitan;
		private GARBEZOText mGARBEZOTextTitle;
		private GARBEZOImage mGARBEZOImageIcon;
		private GARBEZOText mGARBEZOLevelText;
		private GARBEZOText mGARBEZOPowerText;

		public UIShareCoordUnit()
		{
		}

		public UIShareCoordUnit(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoLevel = mGo.FindByFullPath("Share/Coordinate/Level");
			mGoPower = mGo.FindByFullPath("Share/Coordinate/Power");
			mGoIconRoot = mGo.FindByFullPath("Share/Coordinate/IconRoot");
			mGARBEZOTextUnit = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Unit");
			mGARBEZOTextCoord = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Coord");
			mGARBEZOImageIconTaitan = mGo.GetComponent<GARBEZOImage>("Share/Coordinate/IconRoot/Icon/Icon_Taitan");
			mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Title");
			mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Share/Coordinate/Level/Icon");
			mGARBEZOLevelText = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Level/Txt");
			mGARBEZOPowerText = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Power/Txt");
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		void IUserDefineContentUIBase.Show()
		{
			Show();
		}

		void IUserDefineContentUIBase.Hide()
		{
			Hide();
		}

		public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
		{
            mEntityInfo = info.shareInfo?.entityInfo;
			// Cleared before the null check, so a message without entity info never reuses an
			// earlier message's position.
			mJumpPos = null;
			if(mEntityInfo == null)
				return;

			// Map x goes to world X and map y to world Z on the ground plane, e.g. x 120 and y 450
			// give (120, 0, 450).
			mJumpPos = new Vector3(mEntityInfo.x,0,mEntityInfo.y);
			string showPosText = mEntityInfo.extraInfo?.showPos;
			if (string.IsNullOrEmpty(showPosText))
            {
				// Used when no display string was supplied, e.g. "X:120 Y:450".
				showPosText = string.Format("X:{0} Y:{1}", mEntityInfo.x, mEntityInfo.y);
            }
			mGARBEZOTextCoord.text = showPosText;
			mGARBEZOTextUnit.text = info.Content;

			mGoIconRoot.SetActive(true);
			// An explicit image key wins. Otherwise a head icon is derived from the unit type,
			// skin and type id unless the type is None, and with no key at all the icon root is
			// hidden.
			var displayIcon = mEntityInfo.extraInfo?.imageDk;
			if (string.IsNullOrEmpty(displayIcon) && mEntityInfo.unitType != GameCommon.Const.SceneUnitType.None)
			{
				displayIcon = UIHelper.GetUnitHeadIcon(mEntityInfo.unitType, mEntityInfo.typeID, mEntityInfo.skinId);
			}
			mGoIconRoot.SetActive(!string.IsNullOrEmpty(displayIcon));
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageIconTaitan, displayIcon);
			
			// The level and power rows appear only for CheckmateTitan; for other types they stay
			// hidden and their texts are not touched.
			mGoLevel.SetActive(mEntityInfo.unitType == GameCommon.Const.SceneUnitType.CheckmateTitan);
			mGoPower.SetActive(mEntityInfo.unitType == GameCommon.Const.SceneUnitType.CheckmateTitan);
			if (mEntityInfo.unitType == GameCommon.Const.SceneUnitType.CheckmateTitan)
			{
				mGARBEZOPowerText.text = UIHelper.ThreeDigitsCommaSeparated(mEntityInfo.combatPower);
				// A missing level looks up level 0; a null config leaves the level icon and text
				// as they were.
				var cfg = GameCommon.Cfg.CKVKEchoMonsterLevel.I(mEntityInfo.extraInfo?.level ?? 0);
				if (cfg != null)
				{
					UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.DKDifficultyIcon);
					mGARBEZOLevelText.text = cfg.Level;
				}
			}

			string titleText = mEntityInfo.extraInfo?.titleText;
			// Falls back to a fixed text key when no title is supplied.
			mGARBEZOTextTitle.text = string.IsNullOrEmpty(titleText) ? "Text_Map_Unit_Share_desc_2" : mEntityInfo.extraInfo.titleText;
		}

		public bool Jump(RectTransform a)
		{
			if (!mJumpPos.HasValue)
			{
				return false;
			}

			if (mEntityInfo.isExpdScene)
			{
				WndMgr.Hide<UIChatPanel>();
				// The jump is not awaited; it is tied to a token that cancels when the player
				// object is destroyed.
				UIHelper.GoToExpdMapByPositionAndSelectTileAsync(mEntityInfo.sceneId, mJumpPos.Value, null, true, null, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
			}
			else
			{
				var curServerId = G.Player.GetMeta<SceneMeta>().GetSceneServerId();
				var curScene = G.Player.GetMeta<SceneMeta>().GetSceneID();
				// A serverId of 0 counts as the same server. Otherwise M.IsSameServer decides,
				// e.g. current server 5 against entity server 7.
				bool isSameServer = mEntityInfo.serverId != 0 ? M.IsSameServer(curServerId, mEntityInfo.serverId) : true;
				// A mismatch in either server or scene only shows a tip and still returns true.
				if (!isSameServer || curScene != mEntityInfo.sceneId)
				{
					UIHelper.PopTips("Text_Different_Server_Map_Location");
					return true;
				}

				UIHelper.GoToWorldByPosition(mJumpPos.Value);
			}
			return true;
		}
	}
}
