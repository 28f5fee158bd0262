/*
 * Drives the fishing scene. Enter finds "Boat/BoatRoot" among the root objects of the loaded scene
 * named "Fish" and caches, by weapon ID, each weapon's Animator and MMF_Player, its hero mount
 * object and its attack position. It may switch to the night environment, then opens UIIdleMain
 * with this manager so the UI can call back into it. The UI then calls ShowWeaponHero,
 * ShowWeaponAnim and GetWeaponAttackPos, which only read those caches. InitBoatRoot must run
 * first, because the other three Init methods return early while mGoBoatRoot is null. Exit cancels
 * hero loads still pending and releases the environment effect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Animancer;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using MoreMountains.Feedbacks;
using Services.Effect;
using Services.Pool.UObjectPool;
using GARBEZO;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Logic
{
    public class FishingMgr
    {
        /// <summary>
        /// These four caches are keyed by weapon ID and refilled on each Enter; each Init method
        /// clears its own cache before any early return, so a missing scene leaves it empty rather
        /// than stale.
        /// </summary>
        private readonly Dictionary<int, Animator> mDictWeaponAnimators = new();
        private readonly Dictionary<int, MMF_Player> mDictWeaponMMFPlayers = new();
        private readonly Dictionary<int, GameObject> mDictWeaponHero = new();
        private readonly Dictionary<int, GameObject> mDictWeaponAttackPos = new();

        private GameObject mGoBoatRoot;
        /// <summary>
        /// Name maps are built once from FishingConst.AutoWeaponIDs and then reused on every later
        /// Enter.
        /// </summary>
        private Dictionary<int, string> mWeaponNames;
        private Dictionary<int, string> mWeaponHeroNames;
        /// <summary>
        /// Created lazily by ShowWeaponHero and passed to the pool loads; Exit cancels it and drops
        /// it, so the next ShowWeaponHero makes a new one.
        /// </summary>
        private CancellationTokenSource mCts;

        /// <summary>
        /// Holds the current day or night environment effect; each switch releases the old one
        /// before creating the new one, so only one is live.
        /// </summary>
        private EffectManager.EffectHandler mWeatherSystemHandler;

        /// <summary>
        /// Set only in the creator's object initializer; Back forwards the activity ID to it, and
        /// does nothing when it was never set.
        /// </summary>
        public Action<long> BackAction { private get; init; }

        public void Enter(UIIdleMainActivityData mainActivityData)
        {
            InitBoatRoot();
            InitWeapon();
            InitWeaponHero();
            InitWeaponAttackPos();
            // Matches only non-null data whose ActivityID is above zero; otherwise no environment
            // effect is created here.
            if (mainActivityData is { ActivityID: > 0 })
            {
                SetToNightEnvironment();
            }

            // The UI gets this instance so its controls can call Back, ShowWeaponHero and the
            // other public methods.
            WndMgr.Show<UIIdleMain>(new UIIdleMainData { FishingMgr = this, MainActivityData = mainActivityData });
            Singleton<HUDEventMonitor>.Instance.Init();
        }

        public void Exit()
        {
            if (mCts != null)
            {
                // Cancelled before being disposed, so loads still running observe the
                // cancellation.
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }

            Singleton<HUDEventMonitor>.Instance.DeInit();
            mWeatherSystemHandler.Release();
        }

        public void Back(long activityID)
        {
            BackAction?.Invoke(activityID);
        }

        public void SetToDayEnvironment()
        {
            mWeatherSystemHandler.Release();
            mWeatherSystemHandler = Singleton<EffectManager>.Instance.CreateEffect("DK_Fish_Day_Environment",
                Vector3.zero, Quaternion.identity, Vector3.one);
            // Puts the effect at the hierarchy root rather than under any parent.
            mWeatherSystemHandler.SetParent(null);
        }

        public void SetToNightEnvironment()
        {
            mWeatherSystemHandler.Release();
            mWeatherSystemHandler = Singleton<EffectManager>.Instance.CreateEffect("DK_Fish_Night_Environment",
                Vector3.zero, Quaternion.identity, Vector3.one);
            mWeatherSystemHandler.SetParent(null);
        }

        #region Weapon & WeaponHero

        private void InitBoatRoot()
        {
            Scene scene = SceneManager.GetSceneByName("Fish");
            if (!scene.IsValid())
            {
                return;
            }

            // The pooled list goes back to the pool when `_` is disposed at the end of the method.
            using var _ = ListPool<GameObject>.Get(out List<GameObject> rootGameObjectsCache);
            scene.GetRootGameObjects(rootGameObjectsCache);
            // Only root objects of the scene are searched, and the first one named "Boat" wins.
            var goBoat = rootGameObjectsCache.Find((GameObject g) => g.name == "Boat");
            if (goBoat != null)
            {
                Transform transBoatRoot = goBoat.transform.Find("BoatRoot");
                if (transBoatRoot != null)
                {
                    mGoBoatRoot = transBoatRoot.gameObject;
                }
            }
        }

        private void InitWeapon()
        {
            mDictWeaponAnimators.Clear();
            mDictWeaponMMFPlayers.Clear();
            Scene scene = SceneManager.GetSceneByName("Fish");
            if (!scene.IsValid())
            {
                return;
            }

            if (mGoBoatRoot == null)
            {
                return;
            }

            if (mWeaponNames == null)
            {
                // Example: AutoWeaponIDs {1, 2} gives {1: "Weapon1", 2: "Weapon2"}, the child
                // names looked up under WeaponAnim.
                mWeaponNames = new Dictionary<int, string>(GameCommon.Const.FishingConst.AutoWeaponIDs.Count);
                foreach (int weaponID in GameCommon.Const.FishingConst.AutoWeaponIDs)
                {
                    mWeaponNames[weaponID] = $"Weapon{weaponID}";
                }
            }

            Transform transWeaponAnim = mGoBoatRoot.transform.Find("WeaponAnim");
            if (transWeaponAnim == null)
            {
                return;
            }

            // A weapon whose child or components are missing is skipped, so later lookups miss and
            // ShowWeaponAnim does nothing for it.
            foreach ((int weaponID, string weaponName) in mWeaponNames)
            {
                Transform transWeapon = transWeaponAnim.Find(weaponName);
                if (transWeapon != null)
                {
                    // GetComponentInChildren also checks the weapon object itself, and returns
                    // only components on active objects.
                    Animator animator = transWeapon.GetComponentInChildren<Animator>();
                    if (animator != null)
                    {
                        mDictWeaponAnimators[weaponID] = animator;
                    }

                    MMF_Player mmfPlayer = transWeapon.GetComponentInChildren<MMF_Player>();
                    if (mmfPlayer != null)
                    {
                        mDictWeaponMMFPlayers[weaponID] = mmfPlayer;
                    }
                }
            }
        }

        private void InitWeaponHero()
        {
            mDictWeaponHero.Clear();
            Scene scene = SceneManager.GetSceneByName("Fish");
            if (!scene.IsValid())
            {
                return;
            }

            if (mGoBoatRoot == null)
            {
                return;
            }

            if (mWeaponHeroNames == null)
            {
                mWeaponHeroNames = new Dictionary<int, string>(GameCommon.Const.FishingConst.AutoWeaponIDs.Count);
                foreach (int weaponID in GameCommon.Const.FishingConst.AutoWeaponIDs)
                {
                    mWeaponHeroNames[weaponID] = $"WeaponHero{weaponID}";
                }
            }

            // Transform.Find with a plain name searches only direct children, so hero mounts must
            // sit directly under BoatRoot.
            foreach ((int weaponID, string weaponHeroName) in mWeaponHeroNames)
            {
                Transform transWeaponHero = mGoBoatRoot.transform.Find(weaponHeroName);
                if (transWeaponHero != null)
                {
                    mDictWeaponHero[weaponID] = transWeaponHero.gameObject;
                }
            }
        }

        private void InitWeaponAttackPos()
        {
            mDictWeaponAttackPos.Clear();
            Scene scene = SceneManager.GetSceneByName("Fish");
            if (!scene.IsValid())
            {
                return;
            }

            if (mGoBoatRoot == null)
            {
                return;
            }

            Transform transPoints = mGoBoatRoot.transform.Find("WeaponAttackPos");
            if (transPoints == null)
            {
                return;
            }

            // This loop uses FishingConst.WeaponIDs, not AutoWeaponIDs, so attack positions are
            // looked up for that separate ID list, under names like "AttackPosWeapon3".
            foreach (int weaponID in GameCommon.Const.FishingConst.WeaponIDs)
            {
                Transform transPoint = transPoints.Find($"AttackPosWeapon{weaponID}");
                if (transPoint != null)
                {
                    mDictWeaponAttackPos[weaponID] = transPoint.gameObject;
                }
            }
        }

        public void ShowWeaponHero(int weaponID, int heroID)
        {
            // Made here on first use, and again after Exit has disposed the last one.
            if (mCts == null)
            {
                mCts = new CancellationTokenSource();
            }

            if (mDictWeaponHero.TryGetValue(weaponID, out GameObject goWeaponHero)
                && goWeaponHero != null)
            {
                //重置 清除英雄
                for (int i = 0; i < goWeaponHero.transform.childCount; i++)
                {
                    Transform child = goWeaponHero.transform.GetChild(i);
                    if (child != null)
                    {
                        // Destroy takes effect at the end of the frame, so childCount does not
                        // change during the loop and every index is visited.
                        Object.Destroy(child.gameObject);
                    }
                }

                // An unknown heroID leaves the mount empty after the clear above.
                GameCommon.Cfg.CHeroSkinCfg heroSkinCfg = GameCommon.Cfg.CHeroSkin.I(heroID);
                if (heroSkinCfg != null)
                {
                    // The model loads asynchronously, and the continuation runs later with the
                    // loaded object, or with null when nothing was loaded.
                    Singleton<GameObjectPool>.Instance.GetWithDisplayKeyAsync(heroSkinCfg
                        .DKModel, cancellationToken: mCts.Token).ContinueWith(heroGo =>
                    {
                        if (heroGo == null)
                        {
                            return;
                        }

                        // Resetting the local transform places the hero exactly on the mount,
                        // whatever transform the pooled object came with.
                        heroGo.transform.SetParent(goWeaponHero.transform);
                        heroGo.transform.localPosition = Vector3.zero;
                        heroGo.transform.localRotation = Quaternion.identity;
                        heroGo.transform.localScale = Vector3.one;
                        heroGo.gameObject.SetActive(true);
                        // The agent is disabled so it does not move the model away from the mount.
                        var agent = heroGo.GetComponent<UnityEngine.AI.NavMeshAgent>();
                        if (agent != null)
                        {
                            agent.enabled = false;
                        }

                        Render.Anim.IPlayableCtrl playableCtrl = heroGo.GetComponent<Render.Anim.IPlayableCtrl>();
                        if (playableCtrl != null)
                        {
                            // The animation comes from the weapon's config, not the hero's, so any
                            // hero placed on a weapon plays that weapon's pose.
                            GameCommon.Cfg.CIdleWeaponCfg weaponCfg = GameCommon.Cfg.CIdleWeapon.I(weaponID);
                            if (weaponCfg != null)
                            {
                                playableCtrl.Play(weaponCfg.HeroAnim);
                            }
                        }
                    });
                }
            }
        }

        public void ShowWeaponAnim(int weaponID, bool show)
        {
            if (mDictWeaponAnimators.TryGetValue(weaponID, out Animator animator))
            {
                // Rebind plus Update(0) returns the animator to its default pose first, so hiding
                // leaves the rest pose and showing plays from the start.
                animator.Rebind();
                animator.Update(0);
                animator.enabled = show;
            }

            if (mDictWeaponMMFPlayers.TryGetValue(weaponID, out MMF_Player mmfPlayer))
            {
                if (show)
                {
                    mmfPlayer.PlayFeedbacks();
                }
                else
                {
                    // Stopping and then resetting returns the feedback targets to their initial
                    // state.
                    mmfPlayer.StopFeedbacks();
                    mmfPlayer.ResetFeedbacks();
                }
            }
        }

        #endregion


        #region 攻击位置

        public GameObject GetWeaponAttackPos(int weaponID)
        {
            // Returns null for a weapon ID with no attack position found at Enter.
            return mDictWeaponAttackPos.GetValueOrDefault(weaponID);
        }

        #endregion
    }
}
