/*
 * Shows the camera's current view center as a coordinate label and offers a button that opens the
 * map-mark window. When shown, it reads the view center from the scene's WorldCameraSystem if one
 * exists. After that, it updates from OnViewCenterChange events. In Expd scene mode the label is
 * the tile's own ShowPos text; otherwise it is built from the position's x and z. The button's
 * visibility is checked on show and again whenever a FunctionStateChange event concerns MapMark.
 */
using GARBEZO;

namespace UI
{
	[UINodeDescribe("Assets/Res/UI/Prefab/Map/UIMapCoordinate.prefab")]
	public class UIMainMapCoordinate : UIPart<UIMainMapCoordinateData>
	{
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
		protected UnityEngine.GameObject mBtnBtnCollect;

		/// <summary>
		/// OnLoad calls this, so the text and button fields are bound before OnShown or any event
		/// handler touches them.
		/// </summary>
		private void OnAutoLoad() {
			mGARBEZOTextTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Txt");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "BtnCollect", OnBtnBtnCollectTrigger, out mBtnBtnCollect);
		}

		protected override void OnLoad() {
			OnAutoLoad();
		}

		protected override void OnShown() {
			base.OnShown();
			// If the scene or its camera system is missing, the chain yields null and the label
			// keeps its old text until the next OnViewCenterChange event.
			var viewCenter = Data.sceneHandle.Scene?.GetSystem<Map.WorldCameraSystem>()?.ViewCenter;
			if(viewCenter != null)
				OnViewCenterChange(viewCenter.Value);
			
			RefreshMapMarkBtnVisible();
		}

		private void RefreshMapMarkBtnVisible() {
			// The button appears only when the data asks for it and MapMark is unlocked; otherwise
			// it is forced off.
			if(Data.showCollectBtn) {
				mBtnBtnCollect.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.MapMark, false));
			} else {
				mBtnBtnCollect.SetActive(false);
			}
		}
		
		protected override void RegisterEvent() {
			base.RegisterEvent();
			GameEvent.EventMgr.I.RegisterEvent<UnityEngine.Vector3>(GameEvent.TEventType.OnViewCenterChange, OnViewCenterChange, this);
			GameEvent.EventMgr.I.RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);
		}

		private void OnFunctionStateChange(int functionID, bool arg2) {
			if(functionID == (int)GameCommon.Const.FunctionType.MapMark) {
				RefreshMapMarkBtnVisible();
			}
		}

		protected override void UnregisterEvent() {
			base.UnregisterEvent();
			// One call removes both handlers registered with this widget as owner.
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}
		

		private void OnViewCenterChange(UnityEngine.Vector3 pos) {
			if(Data.sceneHandle.SceneMode == alteria.SceneMode.Expd) {
				// Looks up the tile that contains the world position; if GetTile returns null, the
				// label becomes empty.
				var tile = Data.sceneHandle.Scene.GetSystem<Map.ExpdSystem>().ExpdTileConfig.GetTile(pos);
				mGARBEZOTextTxt.text = tile?.ShowPos ?? "";
			} else {
				using var releaser = GARBEZO.StringBuilderCache.Acquire(out var sb);
				// The label's Y value comes from pos.z, not pos.y.
				sb.Append("X:").Append(UIHelper.MapInt(pos.x)).Append(" Y:").Append(UIHelper.MapInt(pos.z));
				mGARBEZOTextTxt.text = sb.ToString();
			}
		}
		
		private void OnBtnBtnCollectTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1) {
			// Passes this scene's ID and server ID so the mark window opens for the scene being
			// viewed.
			WndMgr.Show<UI.UIMapMark>(new UI.UIMapMarkData(){sceneId = Data.sceneHandle.SceneID,serverId = Data.sceneHandle.Scene.ServerID});
		}
	}
}
