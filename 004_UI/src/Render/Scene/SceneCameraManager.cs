/*
 * Manages one shared set of scene cameras. The constructor starts an asynchronous load of a camera
 * prefab by display key. OnLoad then parents it, builds one controller per CameraBindDataBase
 * found beneath it, and applies any default type and stored pose. Until that load finishes
 * mCameras is null: switching calls do nothing, while SetDefaultCamera and SetComplete record
 * their requests for OnLoad to apply. A scene claims the cameras with OnShow and releases them
 * with Clear using the same scene ID. The Normal camera's pose is saved to and restored from
 * player prefs under keys built from the data path and player ID.
 */
using UnityEngine;
using UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using Services.Pool.UObjectPool;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Cysharp.Threading.Tasks;
using Render;
using GARBEZO;

namespace Render.Scene
{
    public class SceneCameraManager
    {
        /// <summary>
        /// Maps a camera type to the controller class to create. Three wall-editing types share
        /// CameraControllerEditWall, and unlisted types fall back to CameraControllerBase.
        /// </summary>
        private static readonly Dictionary<GameCameraType, Type> CameraBase = new Dictionary<GameCameraType, Type>
        {
            {GameCameraType.Normal, typeof(CameraControllerNormal)},
            {GameCameraType.Edit, typeof(CameraControllerEdit)},
            {GameCameraType.EditWall, typeof(CameraControllerEditWall)},
            {GameCameraType.EditWallSkin, typeof(CameraControllerEditWall)},
            {GameCameraType.GuideAnimation, typeof(CameraControllerGuideAnimation)},
            {GameCameraType.City, typeof(CameraControllerCity)},
            {GameCameraType.CityVerticalView, typeof(CameraControllerCityVerticalView)},
            {GameCameraType.Guide, typeof(CameraControllerGuide)},
            {GameCameraType.EditWallPaper, typeof(CameraControllerEditWall)},
        };

        public static SceneCameraManager I { get; private set; }

        public CameraControllerBase Current { get; private set; }

        /// <summary>
        /// Null means no default was requested; DefaultCameraType then reports Normal.
        /// </summary>
        private GameCameraType? mDefaultCameraType;

        public bool IsPrepared => mCameras != null;

        private Dictionary<GameCameraType, CameraControllerBase> mCameras;

        private GameObject mCameraObj;

        private Action mOnLoadCompleteEvent;

        /// <summary>
        /// Set by OnDestroy, so a load that finishes afterwards destroys the loaded object instead
        /// of installing it.
        /// </summary>
        private bool mBDestroy;
        /// <summary>
        /// Zero means no scene owns the cameras; OnShow and Clear compare against this value.
        /// </summary>
        private long mSceneID;
        
        private string mDefaultCameraPositionSaveKey;
        private string mDefaultCameraRotationSaveKey;

        public static void Init()
        {
            // Starts with no default camera type, so no camera is shown on load unless
            // SetDefaultCamera runs first.
            I = new SceneCameraManager("DK_HomeCameraCtroller", null);
        }

        public static void DeInit()
        {
            I?.OnDestroy();
        }
        
        public GameCameraType DefaultCameraType => mDefaultCameraType ?? GameCameraType.Normal;

        /// <summary>
        /// Records whether the camera object should be active, so OnShow and Clear calls made
        /// before the load completes are applied by OnLoad.
        /// </summary>
        bool mBActive = true;

        private SceneCameraManager(string dk, GameCameraType? cameraType)
        {
            mBDestroy = false;
            mDefaultCameraType = cameraType;
            // The constructor returns at once; OnLoad runs later, when the pooled object arrives.
            GameObjectPool.Instance.GetWithDisplayKeyAsync(dk)
                .ContinueWith(OnLoad);
            I = this;
        }

        private void OnLoad(GameObject cameraObj)
        {
            var parameter = new Dictionary<string, string>
            {
                ["destroyed"] = $"{mBDestroy}",
            };
            SdkManager.Instance.TraceApplicationLog("SceneCameraManager_OnLoad", parameter);
            // Handles a manager that was destroyed while its load was still pending.
            if (mBDestroy)
            {
                UnityEngine.Object.Destroy(cameraObj);
                return;
            }

            cameraObj.transform.SetParent(G.NormalRoot);
            mCameraObj = cameraObj;
            var tr = cameraObj.transform;
            // Resets the local pose so the camera rig sits exactly at the parent's origin.
            tr.localPosition = Vector3.zero;
            tr.localRotation = Quaternion.identity;
            tr.localScale = Vector3.one;
            
            mCameras = new Dictionary<GameCameraType, CameraControllerBase>();
            var binds = cameraObj.GetComponentsInChildren<CameraBindDataBase>(true);

            foreach (var bind in binds)
            {
                if (!CameraBase.TryGetValue(bind.Type, out var type))
                {
                    type = typeof(CameraControllerBase);
                }

                // Each controller class needs a constructor taking the bind data and this manager.
                // A second bind of the same type replaces the first.
                mCameras[bind.Type] = (CameraControllerBase)Activator.CreateInstance(type, bind, this);
            }

            if (mDefaultCameraType != null)
            {
                ShowCamera(mDefaultCameraType.Value);
            }

            // Runs after the controllers exist, because it applies the stored pose to the Normal
            // controller.
            LoadDefaultPosAndRotation();
            mCameraObj.SetActive(mBActive);
            // Pending completion callbacks run once and are then dropped.
            mOnLoadCompleteEvent?.Invoke();
            mOnLoadCompleteEvent = null;
        }

        public void OnShow(long sceneID)
        {
            // A different scene is taking over, so the previous owner is cleared first. This also
            // unregisters its event handlers before they are registered again below.
            if (mSceneID != sceneID)
            {
                Clear(mSceneID);
                mSceneID = sceneID;
            }
            
            mBActive = true;
            
            if (mCameraObj != null)
            {
                mCameraObj.SetActive(true);
            }
            
            // Lets SetCameraType events switch the camera through the int overload of ShowCamera.
            EventMgr.I.RegisterEvent<int>(TEventType.SetCameraType, ShowCamera, this);
        }

        public void Clear(long sceneID)
        {
            // Only the scene that currently owns the cameras can clear them; a stale ID is
            // ignored.
            if (mSceneID != sceneID)
                return;
            
            mSceneID = 0;
            
            mOnLoadCompleteEvent = null;
            {
                if (mCameraObj != null)
                {
                    mCameraObj.SetActive(false);
                }
            }
            if (mCameras != null)
            {
                foreach (var pair in mCameras)
                {
                    // Controllers are cleared but kept, so the loaded set is reused by the next
                    // OnShow.
                    pair.Value.Clear();
                }
            }
            mDefaultCameraType = null;
            mBActive = false;

            EventMgr.I.UnregisterEvent(this);
        }

        public void Update(float deltaTime)
        {
            Current?.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            I = null;
            mBDestroy = true;
            Clear(mSceneID);
            if (mCameraObj != null)
            {
                UnityEngine.Object.Destroy(mCameraObj);
                mCameraObj = null;
            }

            SaveNormalCameraPosition();
        }

        public void SwitchCamera(GameCameraType showType, CameraControllerBase ctrl = null, bool resetPos = false)
        {
            if (mCameras == null)
                return;

            // Switching to the type already shown does nothing, even with a different ctrl or
            // resetPos.
            if (Current != null && mCameras.ContainsKey(Current.Type) && showType == Current.Type)
            {
                return;
            }

            if (ctrl == null)
            {
                // Without an explicit controller, the one built for showType is used.
                mCameras.TryGetValue(showType, out ctrl);
            }

            // A type with no controller leaves the current one as it is.
            if (ctrl != null)
            {
                // Exit receives the incoming controller and Enter receives the outgoing one, so
                // Current must be replaced only after both calls.
                Current?.Exit(ctrl);
                if (resetPos)
                {
                    ctrl.ResetPos(false);
                }

                ctrl.Enter(Current);
                Current = ctrl;
            }
        }

        public void BackDefault()
        {
            if (mCameras == null)
                return;

            SwitchCamera(mDefaultCameraType ?? GameCameraType.Normal, resetPos: false);
        }

        public void SetDefaultCamera(GameCameraType cameraType = GameCameraType.Normal, bool resetPos = false)
        {
            if (mCameras == null)
            {
                // Before loading, only the type is recorded; OnLoad shows it once the controllers
                // exist.
                mDefaultCameraType = cameraType;
                return;
            }

            mDefaultCameraType = cameraType;

            ShowCamera(cameraType);

            // Resets whichever controller is current after the switch, which is still the old one
            // if cameraType has no controller.
            if (resetPos)
            {
                if (Current != null)
                {
                    Current.ResetPos(false);
                }
            }
        }

        /// <summary>
        /// Int form used as the SetCameraType event handler; the value is cast straight to
        /// GameCameraType.
        /// </summary>
        public void ShowCamera(int showType)
        {
            SwitchCamera((GameCameraType)showType, resetPos: false);
        }

        public void ShowCamera(GameCameraType showType, CameraControllerBase ctrl = null)
        {
            SwitchCamera(showType, ctrl, resetPos: false);
        }

        public void SetComplete(Action onComplete = null)
        {
            // Until the camera object exists, callbacks are queued for OnLoad; after that they run
            // immediately.
            if (mCameraObj == null)
            {
                mOnLoadCompleteEvent += onComplete;
                return;
            }

            onComplete?.Invoke();
        }

        public CameraMoveBindData GetCameraMoveBindData(GameCameraType type)
        {
            // Returns null before loading, or when no controller exists for the type.
            if (mCameras == null || !mCameras.TryGetValue(type, out var ctrl))
                return null;
            return ctrl.mBindData;
        }
        
        private Vector3? DefaultCameraPosition
        {
            get {
                if (string.IsNullOrEmpty(mDefaultCameraPositionSaveKey))
                    return null;
                
                var str = GamePlayerPrefs.GetString(mDefaultCameraPositionSaveKey);
                if (string.IsNullOrEmpty(str))
                    return null;
                // Stored as "x,y,z", e.g. "1.5,2,-3" reads back as (1.5, 2, -3). Any other part
                // count yields null, and a part that fails to parse becomes 0.
                var split = str.Split(',');
                if (split.Length != 3)
                    return null;
                float.TryParse(split[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x);
                float.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y);
                float.TryParse(split[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var z);
                return new Vector3(x, y, z);
            }
            set
            {
                // A null value or an unset key leaves the stored string untouched.
                if (value.HasValue)
                {
                    if (string.IsNullOrEmpty(mDefaultCameraPositionSaveKey))
                        return;
                    // Written with the invariant float format, and read back with the same
                    // format.
                    var str = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", value.Value.x, value.Value.y, value.Value.z);
                    GamePlayerPrefs.SetByRole(mDefaultCameraPositionSaveKey, str);
                }
            }
        }
        
        private Quaternion? DefaultCameraRotation
        {
            get
            {
                if (string.IsNullOrEmpty(mDefaultCameraRotationSaveKey))
                    return null;
                
                // Unlike the position, the rotation is read and written through PlayerPrefs
                // directly.
                var str = PlayerPrefs.GetString(mDefaultCameraRotationSaveKey);
                if (string.IsNullOrEmpty(str))
                    return null;
                var split = str.Split(',');
                // Expects "x,y,z,w"; float.Parse throws FormatException on a malformed part
                // instead of defaulting it.
                if (split.Length == 4)
                {
                    return new Quaternion(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture),
                        float.Parse(split[2], CultureInfo.InvariantCulture), float.Parse(split[3], CultureInfo.InvariantCulture));
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    if (string.IsNullOrEmpty(mDefaultCameraRotationSaveKey))
                        return;
                    var str = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", value.Value.x, value.Value.y, value.Value.z, value.Value.w);
                    PlayerPrefs.SetString(mDefaultCameraRotationSaveKey, str);
                }
            }
        }
        
        public void LoadDefaultPosAndRotation()
        {
            // Both properties treat an empty key as absent, so these keys must be set before they
            // can read or write anything. The keys are rebuilt on each call from the current
            // player ID.
            mDefaultCameraPositionSaveKey = Application.dataPath + G.PlayerID + "CameraDefaultPosition";
            mDefaultCameraRotationSaveKey = Application.dataPath + G.PlayerID + "CameraDefaultRotation";
            if (mCameras != null && mCameras.TryGetValue(GameCameraType.Normal, out var cameraCtroller))
            {
                // The stored pose is applied only when both position and rotation are present.
                if (DefaultCameraPosition != null && DefaultCameraRotation != null)
                {
                    cameraCtroller.SetDefaultPositionAndRotation(DefaultCameraPosition.Value, DefaultCameraRotation.Value);
                }
            }
        }

        public void ResetNormalCameraPosition(bool self)
        {
            if (mCameras == null)
                return;        
            
            // True restores the saved pose; false asks the Normal controller to reset itself.
            if (self)
            {
                LoadDefaultPosAndRotation();
                return;
            }

            if (mCameras.TryGetValue(GameCameraType.Normal, out var cameraCtroller) && cameraCtroller != null)
                cameraCtroller.ResetPos(false);
        }
        
        public void SaveNormalCameraPosition()
        {
            if (mCameras != null && mCameras.TryGetValue(GameCameraType.Normal, out var cameraCtroller))
            {
                var tr = cameraCtroller.VirCamera.transform;
                if (tr != null)
                {
                    // While watching, the watch record's position and Euler angles are saved
                    // instead of the live transform; with no record, nothing is saved.
                    if (cameraCtroller.InWatch)
                    {
                        if (cameraCtroller.WatchRecord != null)
                        {
                            DefaultCameraPosition = cameraCtroller.WatchRecord.Value.position;
                            DefaultCameraRotation = Quaternion.Euler(cameraCtroller.WatchRecord.Value.eulerAngles);
                        }
                    }
                    else
                    {
                        // Saves world-space position and rotation. Without keys from
                        // LoadDefaultPosAndRotation these writes are dropped.
                        DefaultCameraPosition = tr.position;
                        DefaultCameraRotation = tr.rotation;
                    }
                }
            }
        }
    }
}
