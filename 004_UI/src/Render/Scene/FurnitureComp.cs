/*
 * Builds and runs the scene model of one piece of furniture from the player's furniture data.
 * InitFromData starts an async load that places the prefab, attaches the display hero and finishes
 * setup, and only then enters the scene. Entering the scene shows the HUD and subscribes to
 * resource and display-hero events, and OnDestroy tears the piece down. The placed piece in mTemp
 * is shared by almost every method, so most of them return early once it is destroyed. Resource
 * roots are collected once after loading and then shown or hidden from the current resource fill
 * ratio.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameCommon.Pool;
using GameEvent;
using GARBEZO;
using UI;
using UnityEngine;
using Logic;
using EasyBuildSystem.Features;


namespace Render.Scene
{
    public class FurnitureComp : UnitComp, IEnterSceneNotifier, IHandleActive
    {
        public long FurnitureID { get; init; }

        public alteria.Furniture Furniture => this.GetSystem<FurnitureSystem>().GetFurniture(FurnitureID);

        public int DisplayHeroID => this.GetSystem<FurnitureSystem>().GetDisplayHeroCfgID(FurnitureID);

        public bool IsShowHUD { get; init; }

        /// <summary>
        /// The placed build piece. It is null until PlacePrefab finishes and is swapped when
        /// ReplaceSkin runs.
        /// </summary>
        private PieceBehaviour mTemp;

        public PieceBehaviour Temp => mTemp;

        /// <summary>
        /// Child objects found under the piece root, in ResourceNames order. Index i pairs with
        /// threshold i in FurnitureResourceShowChanges.
        /// </summary>
        private readonly List<GameObject> ResourceRoots = new();
        /// <summary>
        /// Names looked up under mTemp.Root. A name with no child is skipped, so every root after
        /// it moves down one index and is matched against the earlier threshold.
        /// </summary>
        private readonly List<string> ResourceNames = new() { "Resource1", "Resource2", "Resource3" };
        /// <summary>
        /// Resource item whose fill level drives the roots. It stays 0 for furniture without one,
        /// and UpdateResourceRoot then does nothing.
        /// </summary>
        private int mResourceItemID;

        /// <summary>
        /// Returns null when the piece is gone or its model has not loaded. Otherwise it tries
        /// "Root/Head" and then "Root/Model/Head".
        /// </summary>
        public Transform GetHeadRoot()
        {
            if (mTemp.IsDestroyed() || mTemp.ModelLoadTools.GameObject == null)
                return null;
            var head = mTemp.ModelLoadTools.GameObject.FindByFullPath("Root/Head");
            if (head == null)
            {
                head = mTemp.ModelLoadTools.GameObject.FindByFullPath("Root/Model/Head");
            }

            return head != null ? head.transform : null;
        }

        public override void InitFromData(UnitData data)
        {
            InitGameObjectAsync(Master.GetCancellationToken()).Forget();
        }

        /// <summary>
        /// The order matters: the prefab must exist before the hero model is added to it, and
        /// Master.EnterScene runs last so that OnEnterScene finds a fully loaded piece. If the
        /// furniture data is missing or placement returns null, the unit never enters the scene.
        /// </summary>
        async UniTaskVoid InitGameObjectAsync(CancellationToken token)
        {
            var f = Furniture;
            if (f == null) return;
            var temp = await BuildManager.PlacePrefab(f.cfgID, f.skinID, f.ID, f.position.V3, f.rotation.Euler, token);
            mTemp = temp;
            if (mTemp == null) return;
            await LoadDisplayHero(token);
            OnLoadComplete();
            Master.EnterScene();
        }

        /// <summary>
        /// Only toggles renderers, so the objects and their scripts stay active. The pooled list
        /// goes back to the pool when the using scope ends.
        /// </summary>
        void IHandleActive.HandleActive(bool active)
        {
            if (mTemp.IsDestroyed()) return;
            using var _ = ListPool<Renderer>.Get(out var renderers);
            mTemp.gameObject.GetComponentsInChildren(renderers);
            foreach (var render in renderers)
            {
                render.enabled = active;
            }
        }

        /// <summary>
        /// Re-reads the stored position and rotation from the furniture data and applies them to
        /// the piece.
        /// </summary>
        public void FurnitureInfoChange()
        {
            if (mTemp.IsDestroyed()) return;
            var temp = Furniture;
            if (temp == null) return;
            SetPositionRotation(temp.position.V3, temp.rotation.Quaternion);
        }

        public void SetPositionRotation(Vector3 pos, Quaternion rotation)
        {
            if (mTemp.IsDestroyed()) return;

            mTemp.UnitTransform.Rotation = rotation;
            mTemp.UnitTransform.GPosition = pos;
        }

        /// <summary>
        /// Events are registered with this as the owner, so the single UnregisterEvent(this) in
        /// OnDestroy drops both of them.
        /// </summary>
        public override void OnEnterScene()
        {
            base.OnEnterScene();
            ShowHUD();
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.PlayerDisaplayHeroChanged, OnPlayerDisaplayHeroChanged, this);
        }

        public override void OnExitScene()
        {
            base.OnExitScene();
            HideHUD();
        }

        /// <summary>
        /// Cleanup only runs while the piece still exists. It hides the HUD, removes all events
        /// owned by this component, clears any build selection on the piece, and then destroys it.
        /// </summary>
        public override void OnDestroy()
        {
            if (mTemp.IsDestroyed()) return;
            UIHUDMapWidgets.HideUnit(Master.ID);
            EventMgr.I.UnregisterEvent(this);
            BuildManager.CancelSelect(mTemp);
            BuildManager.DestroyPrefab(mTemp);
        }

        /// <summary>
        /// The arguments are ignored. Any resource change recomputes the roots, and
        /// UpdateResourceRoot filters out furniture that has no resource item.
        /// </summary>
        private void OnResChanged(int type, long change, string reason)
        {
            UpdateResourceRoot();
        }

        /// <summary>
        /// Reloads only when the changed hero is in the same group as this furniture's display
        /// hero, matched by skin ID.
        /// </summary>
        private void OnPlayerDisaplayHeroChanged(int cfgID)
        {
            if (GameCommon.Hero.HeroUtils.IsSameHeroGroupBySkinID(DisplayHeroID, cfgID))
            {
                UpdateDisplayHero();
            }
        }

        public void LoadDisplayHero()
        {
            if (mTemp.IsDestroyed()) return;
            LoadDisplayHero(Master.GetCancellationToken()).Forget();
        }

        /// <summary>
        /// The model key defaults to the hero config's DKModel. It is overridden by the skin's
        /// DKModel when the player owns the hero and the dressed skin config exists. A missing skin
        /// is traced with identifying fields and falls back to the hero model. Without a display
        /// hero, or when the config has no HeroShow mount, the same "HeroShow" slot is requested
        /// with a null key and a null mount.
        /// </summary>
        private async UniTask<GameObject> LoadDisplayHero(CancellationToken token)
        {
            var temp = Furniture;
            if (temp == null) return null;

            GameObject heroObj;
            var displayHeroID = DisplayHeroID;
            var cfg = CFurnitureDecorate.I(temp.cfgID);
            if (displayHeroID > 0 && !string.IsNullOrEmpty(cfg.HeroShow))
            {
                var displayKey = CHero.I(displayHeroID).DKModel;

                var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(displayHeroID);
                if (heroData != null)
                {
                    var heroSkin = CHeroSkin.I(heroData.DressID);
                    if (heroSkin == null)
                    {
                        Dictionary<string, string> t = new()
                        {
                            { "FurnitureID", $"{temp.ID}" },
                            { "furniture.cfgID", $"{temp.cfgID}" },
                            { "displayHeroCfgId", $"{displayHeroID}" },
                            { "dressID", $"{heroData.dressCfgID}" },
                            { "heroDataCfgId", $"{heroData.cfgID}" },
                        };

                        TraceExceptionUtils.TraceWithCaptureStacktrace($"heroSkin is null", false, 10, t);
                    }

                    displayKey = heroSkin?.DKModel ?? displayKey;
                }

                heroObj = await mTemp.AddExtraModel("HeroShow", displayKey, cfg.HeroShow, token);
            }
            else
            {
                heroObj = await mTemp.AddExtraModel("HeroShow", null, null, token);
            }

            return heroObj;
        }

        /// <summary>
        /// Marks the piece active. For type-2 furniture linked to a building, except that one
        /// config ID, it caches the building's resource item, rebuilds ResourceRoots and refreshes
        /// their visibility.
        /// </summary>
        private void OnLoadComplete()
        {
            var temp = Furniture;
            if (temp == null) return;

            if (mTemp.IsDestroyed()) return;
            mTemp.Active = true;
            var cfg = CFurnitureDecorate.I(temp.cfgID);
            if (temp.cfgID != 11101001 && cfg.Type == 2 && cfg.Building > 0)
            {
                var buildCfg = CBuilding.I(cfg.Building);
                if (buildCfg is { ItemID: > 0 })
                {
                    mResourceItemID = buildCfg.ItemID;
                    ResourceRoots.Clear();
                    foreach (var name in ResourceNames)
                    {
                        var root = mTemp.Root.Find(name)?.gameObject;
                        if (root == null) continue;
                        ResourceRoots.Add(root);
                    }
                }

                UpdateResourceRoot();
            }
        }

        /// <summary>
        /// The condition reduces to rate &gt; pre, so a root is shown once the fill passes the
        /// threshold before it, and root 0 (pre = -1) is always shown. For example, with thresholds
        /// 0.3 and 0.6 and a fill of 5/10 = 0.5, root 0 is shown, root 1 is shown (0.5 &gt; 0.3),
        /// and root 2 is hidden (0.5 ≤ 0.6).
        /// </summary>
        private void UpdateResourceRoot()
        {
            if (G.Player == null || mResourceItemID <= 0) return;
            var resMeta = G.Player.GetMeta<ResMeta>();
            var curCount = resMeta.GetRes(mResourceItemID);
            var maxCount = resMeta.GetResMaxCount(mResourceItemID);
            var rate = (float)curCount / (float)maxCount;
            for (int i = 0; i < ResourceRoots.Count; i++)
            {
                var cur = CConstCfg.Instance.FurnitureResourceShowChanges[i];
                var pre = i == 0 ? -1 : CConstCfg.Instance.FurnitureResourceShowChanges[i - 1];
                ResourceRoots[i].SetActive(rate > cur || (rate <= cur && rate > pre));
            }
        }

        private void UpdateDisplayHero()
        {
            if (mTemp.IsDestroyed()) return;
            LoadDisplayHero(Master.GetCancellationToken()).Forget();
        }

        /// <summary>
        /// Picks at most one HUD type, checked in the order written. Nothing is shown when
        /// IsShowHUD is false or no case matches.
        /// </summary>
        private void ShowHUD()
        {
            if (!IsShowHUD) return;
            var temp = Furniture;
            if (temp == null) return;
            if (temp.cfgID == 11101001)
            {
                UIHUDMapWidgets.ShowUnit(Master.ID, HudTypes.Counter, this);
            }
            else if (temp.IsProduceFurniture)
            {
                UIHUDMapWidgets.ShowUnit(Master.ID, HudTypes.FurnitureReward, this);
            }
            else if (CFurnitureDecorate.I(temp.cfgID).Type == 11)
            {
                UIHUDMapWidgets.ShowUnit(Master.ID, HudTypes.PlayerFunctionFurniture, this);
            }
        }

        private void HideHUD()
        {
            UIHUDMapWidgets.HideUnit(Master.ID);
        }

        public void ReplaceSkin()
        {
            ReplaceSkin(Master.GetCancellationToken()).Forget();
        }

        /// <summary>
        /// The HUD is hidden before the swap and shown again afterwards, and OnLoadComplete
        /// rebuilds the resource roots from the new piece. If the replacement ends up destroyed,
        /// the method returns null and leaves the HUD hidden.
        /// </summary>
        private async UniTask<PieceBehaviour> ReplaceSkin(CancellationToken token)
        {
            UIHUDMapWidgets.HideUnit(Master.ID);
            var data = Furniture;
            var temp = await BuildManager.ReplacePrefab(Temp, data.cfgID, data.skinID, data.ID, token);
            mTemp = temp;
            if (mTemp.IsDestroyed()) return null;
            OnLoadComplete();
            ShowHUD();
            return mTemp;
        }
    }
}
