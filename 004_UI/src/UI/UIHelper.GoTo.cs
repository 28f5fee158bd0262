/*
 * Static helpers that move the player's view to a world-map or expedition-map position, unit or
 * tile, switch game states, dispatch marquee and chat jump links, and load images from display
 * keys. Most navigation methods follow one shape: close or check the expedition map, then pan the
 * loaded scene's WorldCameraSystem or ask a player meta to enter the map, handing on the caller's
 * Action to run on arrival. Async variants await that Action through a UniTaskCompletionSource.
 * Select variants use it to select a unit and open UIMapUnitInfo, and GoToByMarquee and ViewTroop
 * build on both.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Extend;
using GameState;
using Logic;
using Map;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI;

public static partial class UIHelper
{
    /// <summary>
    /// Goes to the city unit on the world map, then asks SceneMeta for an automatic teleport once
    /// the union exists; does nothing without a player.
    /// </summary>
    public static void GoToWorldAndTeleportCityToWilderPos()
    {
        if (G.Player == null)
            return;
        GoToWorldByUnitID(G.CityID, () => {
            // The arrival callback runs later, so the player is checked again before SceneMeta is
            // read.
            if (G.Player == null)
                return;

            SceneMeta meta = G.Player.GetMeta<SceneMeta>();
            meta.RequestAutoTeleportOnUnionCreated();
        });
    }
    
    public static void GoToWorldByPosition(Vector3 pos, Action action=null, bool smooth = true)
    {
        // An open expedition map is closed first so the world camera move below acts on the world
        // scene.
        if(G.ExpdScene != null)
            G.Player.GetMeta<ExpdMeta>().RequestCloseExpdMap(true);

        if (G.CurScene != null)
        {
            // With a loaded scene the camera pans in place at its current height after the main UI
            // is restored; without one, the world map is entered with the position and a unit ID
            // of 0, so the position drives the target.
            BackToShowUIMain();
            WorldCameraSystem worldCameraSystem = G.CurScene?.GetSystem<WorldCameraSystem>();
            worldCameraSystem?.MoveToLookTargetCurHeight(pos, smooth, action);
        }
        else
        {
            G.Player.GetMeta<SceneMeta>().TryEnterWorldMap(pos, 0, action);
        }
    }

    /// <summary>
    /// Awaitable form of GoToWorldByPosition: the arrival callback completes the source, so the
    /// await ends when the camera or scene entry reports arrival.
    /// </summary>
    public static async UniTask GoToWorldByPositionAsync(Vector3 pos, CancellationToken cancellationToken,
            bool smooth = true)
    {
        var tcs = new UniTaskCompletionSource();
        UIHelper.GoToWorldByPosition(pos, () =>
        {
            tcs.TrySetResult();
        }, smooth);
        // AttachExternalCancellation ends the await with an OperationCanceledException when the
        // token fires, but the navigation already started keeps going.
        await tcs.Task.AttachExternalCancellation(cancellationToken);
    }
    
    /// <summary>
    /// After arriving, the unit is selected in the current scene and, if it is loaded, its summary
    /// opens UIMapUnitInfo with the MapUnit data source.
    /// </summary>
    public static void GoToWorldByUnitIDAndSelectUnit(long unitID)
    {
        GoToWorldByUnitID(unitID, () =>
        {
            G.CurScene.GetSystem<SelectSystem>().Select(unitID);

            Unit curUnit = G.CurScene.GetSystem<UnitSystem>().GetUnit(unitID);
            if (curUnit != null)
            {
                alteria.UnitSummary unitSummary = curUnit.UnitToUnitSummary();
                WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData() { dataSource = UIMapUnitInfoData.DataSource.MapUnit, unitData = unitSummary });
            }
        });
    }

    /// <summary>
    /// Three routes by what is loaded: a unit found in the current scene is panned to directly; a
    /// scene without that unit hands the request to the city's CityComp; no scene enters the world
    /// map by unit ID with a null position.
    /// </summary>
    public static void GoToWorldByUnitID(long unitId, Action action = null, bool smooth = true)
    {
        if(G.ExpdScene != null)
            G.Player.GetMeta<ExpdMeta>().RequestCloseExpdMap(true);
        
        if (G.CurScene != null)
        {
            BackToShowUIMain();
            WorldCameraSystem worldCameraSystem = G.CurScene?.GetSystem<WorldCameraSystem>();
            Unit unit = G.CurScene?.GetSystem<UnitSystem>().GetUnit(unitId);
            if (unit != null)
            {
                worldCameraSystem?.MoveToLookTargetCurHeight(unit.Position, smooth, action);
            }
            else
            {
                // If G.City is null this branch does nothing, so the caller's action never runs.
                G.City?.GetComponent<CityComp>().ReqGoToWorldByUnitId(unitId, action, smooth);
            }
        }
        else
        {
            G.Player.GetMeta<SceneMeta>().TryEnterWorldMap(null, unitId, action);
        }
    }

    /// <summary>
    /// Resolves the tile through ExpdMeta and reuses the position route on its center; lod defaults
    /// to 2 here. A missing tile shows a tip and returns the error without moving.
    /// </summary>
    public static GameCommon.ErrorCode GoToExpdMapByTile(long sceneID, int tileID, 
            Action action = null, bool smooth = true, int? lod = 2)
    {
        StaticExpdTile tile = G.Player.GetMeta<ExpdMeta>().GetExpdTile(tileID);
        if (tile == null)
        {
            PopErrCodeTips(GameCommon.ErrCode.ErrCodeExpdTileNotExist);
            return GameCommon.ErrCode.ErrCodeExpdTileNotExist;
        }
        return GoToExpdMapByPosition(sceneID, tile.Center, action, smooth, lod);
    }

    /// <summary>
    /// Same checks as GoToExpdMapByTile, but wraps the caller's action so the cell panel opens
    /// after arrival.
    /// </summary>
    public static GameCommon.ErrorCode GoToExpdMapByTileAndOpenUIExpdMapCell(long sceneID, int tileID, Action action = null, bool smooth = true, int? lod = 2)
    {
        StaticExpdTile tile = G.Player.GetMeta<ExpdMeta>().GetExpdTile(tileID);
        if (tile == null)
        {
            PopErrCodeTips(GameCommon.ErrCode.ErrCodeExpdTileNotExist);
            return GameCommon.ErrCode.ErrCodeExpdTileNotExist;
        }
        // The wrapper waits 0.1 s after arrival, runs the caller's action, then opens
        // UIExpedMapCell for the tile only if an expedition scene is still present at that moment.
        Action gotoAction = () =>
        {
            GARBEZO.CoroutineMgr.DelayCall(0.1f, () =>
            {
                action?.Invoke();
                if (G.ExpdScene != null)
                {
                    WndMgr.Show<UIExpedMapCell>(new UIExpedMapCellData()
                    {
                        sceneHandle = G.ExpdScene, 
                        tileID = tileID, 
                        pos = tile.Center,
                        resaon = "GoToExpdMapByTileAndOpenUIExpdMapCell",
                    });
                }
            });
        };
        return GoToExpdMapByTile(sceneID, tileID, gotoAction, smooth, lod);
    }
    
    /// <summary>
    /// Returns early with the failing code if the move is refused; then the completion source is
    /// never awaited.
    /// </summary>
    public static async UniTask<GameCommon.ErrorCode> GoToExpdMapByPositionAndSelectTileAsync(long sceneID, Vector3 pos,  Action action = null, bool smooth = true, int? lod=null, CancellationToken cancellationToken = default)
    {
        var tcs = new UniTaskCompletionSource();

        GameCommon.ErrorCode gotoRet = GoToExpdMapByPosition(sceneID, pos, () =>
        {
            tcs.TrySetResult();
        }, smooth, lod);

        if (gotoRet != GameCommon.ErrCodeCommon.ErrCodeSuccess)
        {
            return gotoRet;
        }

        // On success the wait ends only when the arrival callback fires or the token is cancelled.
        await tcs.Task.AttachExternalCancellation(cancellationToken);
        // A further 0.1 s on scaled time, on the Update loop, passes before the caller's action
        // runs and the tile under pos is selected.
        await UniTask.Delay(TimeSpan.FromSeconds(0.1), false, PlayerLoopTiming.Update, cancellationToken);
        action?.Invoke();

        // The scene is looked up again after arrival; if it or its ExpdSystem is missing,
        // selection is skipped and success is still returned.
        Scene scene = G.GetScene(sceneID, false);
        ExpdSystem expdSystem = scene?.GetSystem<ExpdSystem>();
        expdSystem?.SelectTileAtPosition(pos);
        
        return GameCommon.ErrCodeCommon.ErrCodeSuccess;
    }

    /// <summary>
    /// Checks run in order: ExpdMeta's open check, then that sceneID equals the current expedition
    /// activity ID; either failure shows a tip and returns its code without moving.
    /// </summary>
    public static GameCommon.ErrorCode GoToExpdMapByPosition(long sceneID, Vector3 pos, Action action=null, bool smooth = true, int? lod=null)
    {
        ExpdMeta expdMeta = G.Player.GetMeta<ExpdMeta>();
        GameCommon.ErrorCode err = expdMeta.CheckCanOpenExpdMap();
        if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
        {
            PopErrCodeTips(err);
            return err;
        }

        if (expdMeta.ExpdActivityID != sceneID)
        {
            PopErrCodeTips(GameCommon.ErrCode.ErrCodeExpdSeasonFinish);
            return GameCommon.ErrCode.ErrCodeExpdSeasonFinish;
        }
        
        // A loaded scene pans with the requested lod; otherwise ExpdMeta enters the expedition map
        // at pos with a unit ID of 0.
        Scene scene = G.GetScene(sceneID);
        if (scene != null)
        {
            BackToShowUIMain();
            scene.GetSystem<WorldCameraSystem>()?.MoveToLookTargetWithLod(pos, lod, smooth, action);
        }
        else
        {
            G.Player.GetMeta<ExpdMeta>().TryEnterExpdMap(pos, 0, action, lod);
        }

        return GameCommon.ErrCodeCommon.ErrCodeSuccess;
    }
    
    /// <summary>
    /// Mirrors GoToExpdMapByPosition but targets a unit, with lod defaulting to 1.
    /// </summary>
    public static GameCommon.ErrorCode GoToExpdMapByUnitID(long sceneID, long unitId, Action action = null, bool smooth = true, int? lod=1)
    {
        ExpdMeta expdMeta = G.Player.GetMeta<ExpdMeta>();
        GameCommon.ErrorCode err = expdMeta.CheckCanOpenExpdMap();
        if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
        {
            PopErrCodeTips(err);
            return err;
        }
        
        if (expdMeta.ExpdActivityID != sceneID)
        {
            PopErrCodeTips(GameCommon.ErrCode.ErrCodeExpdSeasonFinish);
            return GameCommon.ErrCode.ErrCodeExpdSeasonFinish;
        }
        
        Scene scene = G.GetScene(sceneID);
        if (scene != null)
        {
            BackToShowUIMain();
            WorldCameraSystem worldCameraSystem = scene.GetSystem<WorldCameraSystem>();
            Unit unit = scene.GetSystem<UnitSystem>().GetUnit(unitId);
            // A unit present in the scene is panned to directly; otherwise ExpdMeta is asked to go
            // to it by ID.
            if (unit != null)
            {
                worldCameraSystem?.MoveToLookTargetWithLod(unit.Position, lod, smooth, action);
            }
            else
            {
                expdMeta.ReqGoToExpdByUnitId(unitId, action, smooth, lod);
            }
        }
        else
        {
            G.Player.GetMeta<ExpdMeta>().TryEnterExpdMap(null, unitId, action, lod);
        }
        
        return GameCommon.ErrCodeCommon.ErrCodeSuccess;
    }

    /// <summary>
    /// The returned error code is dropped; when a check fails the callback is never handed on, so
    /// the await ends only through the token.
    /// </summary>
    public static async UniTask GoToExpdMapByPositionAsync(long sceneID, Vector3 pos, CancellationToken cancellationToken,
            bool smooth = true, int? lod = null)
    {
        var tcs = new UniTaskCompletionSource();
        UIHelper.GoToExpdMapByPosition(sceneID, pos, () =>
        {
            tcs.TrySetResult();
        }, smooth, lod);
        await tcs.Task.AttachExternalCancellation(cancellationToken);
    }

    /// <summary>
    /// The int lod is passed into the nullable lod parameter, so a value is always given here.
    /// </summary>
    public static void GoToExpdMapByUnitIDAndSelectUnit(long sceneID, long unitID, int lod = 1)
    {
        GoToExpdMapByUnitID(sceneID, unitID, () =>
        {
            // The scene is fetched again inside the callback; without a SelectSystem nothing is
            // selected and no panel opens.
            Scene scene = G.GetScene(sceneID, false);
            var sel = scene?.GetSystem<SelectSystem>();
            if(sel == null)
                return;

            sel.Select(unitID);

            Unit curUnit = scene.GetSystem<UnitSystem>().GetUnit(unitID);
            if (curUnit != null)
            {
                alteria.UnitSummary unitSummary = curUnit.UnitToUnitSummary();
                // Uses the ExpdUnit data source, unlike the world version, which uses MapUnit.
                WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData() { dataSource = UIMapUnitInfoData.DataSource.ExpdUnit, unitData = unitSummary });
            }
        }, lod: lod);
    }
    
    /// <summary>
    /// These jump helpers forward fixed arguments to FunctionJump.JumpWithParameters; the literal
    /// numbers are passed through unchanged.
    /// </summary>
    public static void GoToVip(int vipLevel)
    {
        GameApp.I.GetModule<FunctionJump>().JumpWithParameters<int>(FunctionJumpType.JumpVip, 20, vipLevel);
    }

    public static void GoToTechResearch(int researchID)
    {
        GameApp.I.GetModule<FunctionJump>().JumpWithParameters<int>(FunctionJumpType.TechResearch, 21, researchID);
    }

    public static void GoToGather(int unitType, int gatheringCfgID)
    {
        GameApp.I.GetModule<FunctionJump>().JumpWithParameters<int>(FunctionJumpType.ViewGatheringUnit, unitType, gatheringCfgID);
    }

    public static void GoToRallyMonster(int typeID)
    {
        GameApp.I.GetModule<FunctionJump>()
                .JumpWithParameters<int>(FunctionJumpType.ViewRallyMonster, 11, typeID);
    }

    public static void GoToBuyShop(int shopItemCfgID)
    {
        GameApp.I.GetModule<FunctionJump>().JumpWithParameters<int>(FunctionJumpType.JumpShop, shopItemCfgID);
    }

    public static void GoToBuyGift(int giftCfgID, int param)
    {
        // A gift config ID of zero or below is ignored.
        if (giftCfgID > 0)
        {
            GameApp.I.GetModule<FunctionJump>().JumpWithParameters<int>(FunctionJumpType.JumpGiftPack, giftCfgID, param);
        }
    }

    public static void GoToUpgradeBuilding(int buildingCfgID)
    {
        GameApp.I.GetModule<FunctionJump>().JumpWithParameters<int>(FunctionJumpType.UpgradeBuilding, buildingCfgID);
    }

    // return : true是跳转成功 false 跳转失败
    public static bool GoToByMarquee(int cfgID, alteria.MarqueeDetailInfo info)
    {
        // A missing config or a WhetherJump of 0 means the entry has no jump and false is
        // returned.
        GameCommon.Cfg.CMarqueeRuntipsCfg marqueeCfg = GameCommon.Cfg.CMarqueeRuntips.I(cfgID);
        if (marqueeCfg == null || marqueeCfg.WhetherJump == 0)
            return false;

        // While crossing, every jump type except 4 is refused with a tip.
        if (marqueeCfg.WhetherJump != 4
                && G.Player.GetMeta<SceneMeta>().IsCrossing)
        {
            PopErrCodeTips(GameCommon.ErrCode.ErrCodeForbiddenWhenCrossing);
            return false;
        }

        UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
        
        switch (marqueeCfg.WhetherJump)
        {
            // Case 1 needs a position in the extra info; without it nothing happens and false is
            // returned.
            case 1:
                // 跳转到具体坐标点
                if (info?.extraInfo?.pos == null)
                    return false;
                
                GoToWorldByPosition(info.extraInfo.pos.V3);
                break;
            // Case 2 needs a union and a trap unit ID above zero; otherwise a tip is shown for a
            // missing trap.
            case 2:
                //跳转到行军陷阱
                if (!unionMeta.HaveUnion)
                    return false;

                long id = unionMeta.TrapUnitID;
                if (id <= 0)
                {
                    PopTips(nameof(UIText.Text_Trap_Not_Exist));
                    return false;
                }
                
                GoToWorldByUnitIDAndSelectUnit(id);
                break;
            case 3:
                // Case 3 checks that a position is present but navigates by the unit ID in the
                // extra info.
                if (!unionMeta.HaveUnion)
                    return false;
                
                //跳转到联盟建筑
                if (info?.extraInfo?.pos == null)
                    return false;

                GoToWorldByUnitIDAndSelectUnit(info.extraInfo.unitID);
                break;
            case 4:
            {
                if (info?.extraInfo?.monumentExtraInfo == null)
                    return false;
                
                // 跳转到奇观，直接开始挑战
                var extra = info.extraInfo.monumentExtraInfo;
                // The wonder battle request is sent at once; a failing code shows a tip, yet the
                // method still returns true.
                GameCommon.ErrorCode ret = G.Player.GetMeta<ExpdMeta>().ReqStartExpdWonderBattle(info.extraInfo.unitID, extra.wonderCfgId, extra.mailbox, extra.battleEndTime);
                if (!ret)
                {
                    PopErrCodeTips(ret);
                }
                break;
            }
            case 5:
            {
                // 补给站
                if (info?.extraInfo == null)
                    return false;

                // Case 5 goes to the tile in the scene named by ExpdSceneID at lod 2;
                // GoToExpdMapByPosition then requires that ID to equal ExpdActivityID.
                UIHelper.GoToExpdMapByTile(G.Player.GetMeta<ExpdMeta>().ExpdSceneID, info.extraInfo.tileID, null, lod: 2);
                break;
            }
            case 6:
            {
                // 跳转到联盟建筑
                UIHelper.ShowMsgBoxOptions("", nameof(UIText.Text_Expd_Goto_tip), () =>
                {
                    if (G.Player == null)
                    {
                        return;
                    }

                    // The captured unionMeta's UnionID is passed as the unit to look up, at lod 2.
                    UIHelper.GoToExpdMapByUnitID(G.Player.GetMeta<ExpdMeta>().ExpdActivityID, unionMeta.UnionID, null, true, 2);
                }); 
                break;
            }
            default:
                D.I?.ErrorFormat("UIHelper.GoToByMarquee unknown jump type {0}", marqueeCfg.WhetherJump);
                return false;
        }

        // True means a jump was dispatched or a confirm box opened, not that the view has arrived.
        return true;
    }

    public static bool GoToByChat(alteria.ChatUserDefineInfo info)
    {
        if (info == null)
            return false;
        
        bool isGo = false;
        // Only marquee chat entries can jump; any other chat type returns false.
        if (info.chatType == alteria.ChatUserDefineType.Marquee)
        {
            isGo = GoToByMarquee(info.marqueeInfo.cfgID, info.marqueeInfo.detailInfo);
        }

        if (isGo)
        {
            // The chat panel is hidden only when a jump went ahead, so the new view is not
            // covered.
            WndMgr.Hide<UIChatPanel>();
            return true;
        }
        
        return false;
    }

    public static async UniTask<bool> GoToHomeAsync(CancellationToken cancellationToken)
    {
        // If state 102 is neither current nor pending, entering it is requested and its result
        // returned; otherwise the loop waits frame by frame for it to finish.
        if (!GameApp.I.GetModule<GameStateModule>().IsAlreadyOrWillEnterState(102))
        {
            return await GameApp.I.GetModule<GameStateModule>().EnterHome();
        }  
            
        // Cancellation seen at the loop check returns false; cancellation during NextFrame ends
        // the wait with an OperationCanceledException instead.
        while (!cancellationToken.IsCancellationRequested)
        {
            if (GameApp.I.GetModule<GameStateModule>().IsEnteredState(102))
            {
                return true;
            } 
            await UniTask.NextFrame(cancellationToken);
        } 
            
        return false;
    }
    
    public static async UniTask<bool> GoToWorldMapAsync(CancellationToken cancellationToken)
    {
        SceneMeta sceneMeta = G.Player?.GetMeta<SceneMeta>();
        if (sceneMeta == null)
            return false;

        // A non-default CrossType or a KvK wonder scene blocks the switch with a tip.
        if (sceneMeta.CrossType != default || sceneMeta.IsInKvkWonder)
        {
            PopTips(nameof(UIText.Text_In_Battle_Scene_Tip));
            return false;
        }
        
        // When state 1001 is not current or pending, the world map function must be unlocked
        // before entering it with the player's scene ID.
        if(!GameApp.I
                .GetModule<GameStateModule>()
                .IsAlreadyOrWillEnterState(1001))
        {
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.WorldMap))
                return false;
            
            return await GameApp.I
                    .GetModule<GameStateModule>()
                    .EnterWorldMap(sceneMeta.GetSceneID(), null, 0);
        }

        // If the state is already pending, it is polled each frame for up to 15 seconds of real
        // time, which Time.timeScale does not affect; false is returned when time runs out.
        float maxDuration = 15; //15s
        var endTime = Time.realtimeSinceStartup + maxDuration;
        while (endTime > Time.realtimeSinceStartup)
        {
            if (GameApp.I.GetModule<GameStateModule>()
                    .IsEnteredState(1001))
            {
                return true;
            }
            await UniTask.NextFrame(cancellationToken);
        }

        return false;
    }

    /// <summary>
    /// After reaching the world map, polls first for the task's position and then for the
    /// IntelligenceSystem to allow watching, each at most 10 times, 0.1 s apart.
    /// </summary>
    public static async UniTask<bool> GoToWorldMapAndWatchTaskAsync(CancellationToken cancellationToken, long taskID)
    {
        if (!await UIHelper.GoToWorldMapAsync(cancellationToken))
            return false;

        int maxCount = 10;
        int count = 0;
        alteria.IntelligenceTaskData task = G.Player.GetMeta<IntelligenceMeta>().GetTask(taskID);
        // The task may not have a position right after the map loads, so it is fetched again after
        // each delay; the 10th retry stops the loop, about one second in all.
        while (task?.pos == null)
        {
            await UniTask.Delay(TimeSpan.FromSeconds(0.1), false, PlayerLoopTiming.Update, cancellationToken);
            task = G.Player.GetMeta<IntelligenceMeta>().GetTask(taskID);

            if (++count >= maxCount)
            {
                break;
            }
        }
        
        if(task?.pos == null)
            return false;
        
        int maxWatchCount = 10;
        int watchCount = 0;
        // A missing scene counts as not watchable, so the loop keeps retrying until its own limit.
        bool canWatch = G.CurScene?.GetSystem<IntelligenceSystem>().CheckTaskCanWatch(taskID) ?? false;
        while (!canWatch)
        {
            await UniTask.Delay(TimeSpan.FromSeconds(0.1), false, PlayerLoopTiming.Update, cancellationToken);
            canWatch = G.CurScene?.GetSystem<IntelligenceSystem>().CheckTaskCanWatch(taskID) ?? false;
            if (++watchCount >= maxWatchCount)
            {
                break;
            }
        }

        if (!canWatch)
            return false;
        
        // WatchTask is called only after CheckTaskCanWatch has passed.
        G.CurScene?.GetSystem<IntelligenceSystem>().WatchTask(taskID);
        return true;
    }

    /// <summary>
    /// Same pattern as GoToHomeAsync for state 105, but entering also needs the Town function to be
    /// unlocked.
    /// </summary>
    public static async UniTask<bool> GoToTownAsync(CancellationToken cancellationToken)
    {
        if (!GameApp.I.GetModule<GameStateModule>().IsAlreadyOrWillEnterState(105))
        {
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Town))
                return false;
            
            return await GameApp.I.GetModule<GameStateModule>().EnterTown();
        }
            
        while (!cancellationToken.IsCancellationRequested)
        {
            if (GameApp.I.GetModule<GameStateModule>().IsEnteredState(105))
            {
                return true;
            } 
            await UniTask.NextFrame(cancellationToken);
        } 
            
        return false;
    }

    /// <summary>
    /// 跳转到某玩家的家去访问
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="unitID">: -1 跳转玩家主城， 大于0 跳转到玩家单位</param>
    /// <param name="check"></param>
    /// <returns></returns>
    public static async UniTask<bool> GoToVisitPlayerAsync(long playerID, long unitID = -1, Func<long, bool> check = null)
    {
        // The visit cache is fetched first; the optional check is then run on the player ID, and a
        // null cache or a false check stops the visit.
        alteria.PlayerCacheInfoNew info = await G.Player.GetMeta<PlayerCacheMeta>()
                .GetPlayerVisitCacheAsync(playerID, false);
        if (info == null || (check != null && !check.Invoke(playerID)))
            return false;

        // The state data carries the cached info and the unit ID, so -1 reaches the state
        // unchanged.
        GSVisitOtherHomeData stateData = new GSVisitOtherHomeData(info, unitID);
        return await GameApp.I.GetModule<GameStateModule>().EnterOtherHome(stateData);
    }

    /// <summary>
    /// 查看军队
    /// </summary>
    public static bool ViewTroop(long sceneID, long unitID)
    {
        // A scene ID matching the player's expedition scene is routed to the expedition map at lod
        // 1, and the result depends on ErrorCode's bool conversion.
        long expdSceneID = G.Player.GetMeta<ExpdMeta>().ExpdSceneID;
        if (sceneID == expdSceneID)
        {
            // 跳转远征地图
            return (bool)GoToExpdMapByUnitID(sceneID, unitID, () =>
            {
                OnGoToTroopCallback(sceneID, unitID);
            }, lod: 1);
        }

        // Any other scene ID goes through the world map by unit, and true is returned without
        // waiting for arrival.
        GoToWorldByUnitID(unitID, ()=>
        {
            OnGoToTroopCallback(sceneID, unitID);
        });
        return true;
    }
    /// <summary>
    /// Runs after arrival and picks what to look at and select from the troop's state; callers
    /// ignore its result. Units whose UnitType is not 7 are ignored.
    /// </summary>
    private static bool OnGoToTroopCallback(long sceneID, long unitID)
    {
        Scene curScene = G.GetScene(sceneID);
        UnitSystem unitSystem = curScene?.GetSystem<UnitSystem>();
        Unit unit = unitSystem?.GetUnit(unitID);
        if (unit == null || unit.UnitType != 7)
            return false;
        
        WorldCameraSystem worldCameraSystem = curScene.GetSystem<WorldCameraSystem>();
        if (worldCameraSystem == null)
            return false;
        
        var troopComp = unit.GetComponent<TroopComp>();
        if (troopComp == null)
            return false;
        
        // A troop that is not visible is handled by state: a ready rally troop selects its owner;
        // assisting or stationed troops look at their target; rally marching or ready troops look
        // at the unit they point to; others pan to themselves.
        if (!troopComp.IsVisible())
        {
            if (troopComp.IsRallyTroop &&
                troopComp.RallyStatus == alteria.RallyState.RallyStateReady)
            {
                worldCameraSystem.MoveToLookTargetCurHeight(unit.Position, true, () =>
                {
                    curScene?.GetSystem<SelectSystem>()?.Select(unit.OwnerID);
                });
            }
            else if (troopComp.TroopState is alteria.TroopState.Assisance or alteria.TroopState.Station)
            {
                
                alteria.TargetInfoData targetInfo = troopComp.TargetInfo;
                if (targetInfo == null)
                    return true;

                Unit targetUnit = unitSystem.GetUnit(targetInfo.unitID);
                // Look position falls back in order: the loaded target unit's position, then the
                // target info's position, then the troop's own position, for example to the stored
                // targetPos when the target unit is not loaded.
                Vector3 lookPosition = targetUnit != null
                    ? targetUnit.Position
                    : (targetInfo.targetPos?.V3 ?? unit.Position);

                worldCameraSystem.MoveToLookTargetCurHeight(lookPosition, true, () =>
                {
                    // Selection uses TargetID, and the extra callback opens UIMapUnitInfo for the
                    // unit that was selected.
                    curScene?.GetSystem<SelectSystem>()?.Select(troopComp.TargetID, false, null, -1,
                            (target) =>
                    {
                        WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData()
                        {
                            unitData = target.UnitToUnitSummary()
                        });
                    });
                });
            }
            else if (troopComp.TroopState == alteria.TroopState.RallyMarching || troopComp.TroopState == alteria.TroopState.RallyReady)
            {
                Unit targetUnit = unitSystem.GetUnit(troopComp.TargetID);
                
                TroopComp targetTroop = targetUnit?.GetComponent<TroopComp>();
                // If the pointed-to unit is not loaded, this branch moves nothing yet still
                // returns true.
                if (targetUnit != null)
                {
                    // When the pointed-to troop is a ready rally troop, its owner is selected;
                    // otherwise it is selected directly, following it only while this troop is
                    // RallyMarching.
                    if (targetTroop != null && targetTroop.IsRallyTroop && targetTroop.RallyStatus == alteria.RallyState.RallyStateReady)
                    {
                        worldCameraSystem.MoveToLookTargetCurHeight(targetUnit.Position, true, () =>
                        {
                            curScene?.GetSystem<SelectSystem>()?.Select(targetUnit.OwnerID, false, null, -1,
                                    (target) =>
                                    {
                                        WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData()
                                        {
                                            unitData = target.UnitToUnitSummary()
                                        });
                                    });
                        });
                    }
                    else
                    {
                        Vector3? targetPos = targetTroop?.TroopInfo?.TargetPos;
                        worldCameraSystem.MoveToLookTargetCurHeight(targetUnit.Position, true, () =>
                        {
                            curScene?.GetSystem<SelectSystem>()
                                    ?.Select(targetUnit.ID, troopComp.TroopState == alteria.TroopState.RallyMarching, targetPos);
                        });
                    }
                }
            }
            else
            {
                worldCameraSystem.MoveToLookTargetCurHeight(unit.Position, true, () =>
                {
                    curScene?.GetSystem<SelectSystem>()
                            ?.Select(unit.ID);
                });
            }
        }
        else
        {
            // A visible troop without a MovementComp is simply panned to and selected.
            MovementComp movementComp = unit.GetComponent<MovementComp>();
            if (movementComp == null)
            {
                // 没有移动组件，直接跳转
                worldCameraSystem.MoveToLookTargetCurHeight(unit.Position, true, () =>
                {
                    curScene?.GetSystem<SelectSystem>()
                            ?.Select(unit.ID);
                });
                return true;
            }

            // A troop following a loaded unit looks at that unit and selects it in follow mode; if
            // the followed unit is not loaded, the code falls through to the troop's own position.
            if (movementComp.FollowedUnitID > 0)
            {
                Vector3 followPosition;
                Unit followUnit = unitSystem.GetUnit(movementComp.FollowedUnitID);
                if (followUnit != null)
                {
                    followPosition = followUnit.Position;
                    worldCameraSystem.MoveToLookTargetCurHeight(followPosition, true, () =>
                    {
                        curScene?.GetSystem<SelectSystem>()
                                ?.Select(followUnit.ID, true, followPosition);
                    });
                    return true;
                }
            }

            // Follow mode is on only for Marching or Returning troops, and the troop's target
            // position goes along to the selection.
            bool follow = troopComp.TroopState is alteria.TroopState.Marching or alteria.TroopState.Returning;
            Vector3? troopTargetPos = troopComp.TroopInfo?.TargetPos;
            worldCameraSystem.MoveToLookTargetCurHeight(unit.Position, true, () =>
            {
                curScene?.GetSystem<SelectSystem>()
                        ?.Select(unit.ID, follow, troopTargetPos);
            });
        }

        return true;
    }

    /// <summary>
    /// Extension method: a null image, an empty key or a key with no asset path leaves the image
    /// unchanged; otherwise ResourceMgr loads the sprite.
    /// </summary>
    public static void SetImageWithDisplayKey(this Image image, string displayKey, bool useNativeSize = false)
    {
        if (image == null || string.IsNullOrEmpty(displayKey))
        {
            return;
        }

        string assetPath = displayKey.ToDisplayKeyAssetPath();
        if (string.IsNullOrEmpty(assetPath))
        {
            return;
        }
        
        ResourceMgr.LoadImage(image, image, assetPath, useNativeSize);
    }
    
    public static void SetRawImageWithDisplayKey(RawImage rawImage, string displayKey, bool useNativeSize = false)
    {
        if (rawImage == null || string.IsNullOrEmpty(displayKey))
        {
            return;
        }
        string assetPath = displayKey.ToDisplayKeyAssetPath();
        if (string.IsNullOrEmpty(assetPath))
        {
            return;
        }
        
        // Paths with a Resources folder load straight through Resources.Load; other paths go
        // through ResourceMgr.
        int cut = assetPath.LastIndexOf("/Resources/", StringComparison.Ordinal);
        if (cut >= 0)
        {
            // Resources.Load wants a path relative to the last Resources folder with no extension,
            // e.g. Assets/Art/Resources/UI/icon_a.png becomes UI/icon_a.
            var shorterPath = assetPath[(cut + "/Resources/".Length)..];
            int dotCut = shorterPath.LastIndexOf(".", StringComparison.Ordinal);
            if (dotCut >= 0)
            {
                shorterPath = shorterPath[..dotCut];
            }
            var texture = Resources.Load<Texture>(shorterPath);
            // 不走common assetbundle 加载，直接resources加载
            if (texture != null)
            {
                rawImage.texture = texture;
                // Native size is applied only after a texture has loaded; a failed load logs an
                // error and leaves the old texture in place.
                if (useNativeSize)
                {
                    rawImage.SetNativeSize();
                }
            }
            else
            {
                D.I?.ErrorFormat("Can't load {0} resource {1}", typeof(Texture).FullName, shorterPath);
            }
        }
        else
        {
            ResourceMgr.LoadRawImage(rawImage, rawImage, assetPath, useNativeSize);
        }

    }
}
