/*
 * Scene-level front end for march lines. It owns a MarchLineManager, draws a unit's movement path
 * with the default speeds and width, and forwards progress, visibility and removal calls.
 * OnPostInit must run before any line is created, since that is where the manager loads its
 * materials. Every call routes its id through GetMarchLineID before reaching the manager, and
 * lines go under G.NormalRoot on the scene mode's default layer. Destroy tears down all lines and
 * drops the manager.
 */
using GameCommon.Cfg;
using GameCommon;
using Map;
using MapCommon;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Logic;
using GameCommon.Const;
using UnityEngine.EventSystems;
using System;

namespace Map
{
public class MarchLineSystem : SceneSystem
{
    private Dictionary<long, long> unitIdToLineId = new();
    private MarchLineManager marchLineManager;
    private const float DEFAULT_SPEED_U = 0.0f;
    private const float DEFAULT_SPEED_V = 1f;
    private const float DEFAULT_LINE_WIDTH = 1.5f;
    public override void Initialize()
    {
        base.Initialize();
        marchLineManager = new MarchLineManager();
    }

    public override void OnPostInit()
    {
        marchLineManager.Init();
    }

    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();
    }


    /// <summary>
    /// Only a unit from a matching sea area, with a path of at least two points and a MoveDuration
    /// of at least 1000, gets a line. For a moving unit the line is rebuilt from its path, with
    /// TargetPos added as an extra end point when it lies more than 0.1 from Destination. Any other
    /// move state only removes the line. The new line starts with the unit's current display
    /// visibility.
    /// </summary>
    public void CreateLineByMove(Unit unit, MarchLineType lineType, Color  color, System.Action<long, GameObject, PointerEventData> clickCallback = null)
    {
        if (!SeaAreaConst.IsMatched(unit.OriginSeaArea, G.CurSeaArea))
        {
            return;
        }

        var movement = unit.GetComponent<MovementComp>();
        var path = movement.Path;
        if (path == null || path.Count <= 1 || movement.MoveDuration < 1000)
        {
            return;
        }

        if (movement.MoveState == MoveState.Moving)
        {
            Vector3[] points;
            if (movement.TargetPos.HasValue && Vector3.Distance(movement.TargetPos.Value, movement.Destination) > 0.1f)
            {
                points = new Vector3[path.Count + 1];
                path.CopyTo(points, 0);
                points[path.Count] = movement.TargetPos.Value;
            }
            else
            {
                points = path.ToArray();
            }

            RemoveLine(unit.ID);
            CreateLine(unit.ID, points, lineType, color, clickCallback);
            SetMarchLineActive(unit.ID, unit.GetComponent<DisplayComp>().VisibleState);
        }
        else
        {
            RemoveLine(unit.ID);
        }

    }

    private long GetMarchLineID(long unitId)
    {
        unitIdToLineId.TryGetValue(unitId, out var marchLineID);
        if (marchLineID == 0)
        {
            marchLineID = IdGenerater.Instance.GenerateId();
            unitIdToLineId[unitId] = marchLineID;
        }
        return unitId;
    }

    public void CreateLine(long id, Vector3[] points, MarchLineType lineType, Color color, System.Action<long, GameObject, PointerEventData> clickCallback = null)
    {

        marchLineManager?.CreateLine(GetMarchLineID(id), points, DEFAULT_SPEED_U, DEFAULT_SPEED_V, DEFAULT_LINE_WIDTH, lineType, color, SceneLayerUtils.GetDefaultLayer(Scene.SceneMode), false, clickCallback, G.NormalRoot);
    }

    public void CreateLine(long id, Vector3[] points, float speedU, float speedV, float lineWidth, MarchLineType lineType, Color color, Action<long, GameObject, PointerEventData> clickCallback = null)
    {
        marchLineManager?.CreateLine(GetMarchLineID(id), points, speedU, speedV, lineWidth, lineType, color, SceneLayerUtils.GetDefaultLayer(Scene.SceneMode), false, clickCallback, G.NormalRoot);
    }

    public void UpdateMarchLinePercent(long id, float percent)
    {
        var line = marchLineManager.GetLine(GetMarchLineID(id));
        if (line == null)
            return;
        line.MarchedPercent = percent;
    }

    public void SetMarchLineActive(long id, DisplayVisibleState state)
    {
        // A unit hidden by the mist check still shows its line; every state other than these two
        // hides it.
        var isActive = state == DisplayVisibleState.SHOW || state == DisplayVisibleState.CHECK_IN_MIST_HIDE;
        SetMarchLineActive(id, isActive);
    }

    public void SetMarchLineActive(long id, bool active)
    {
        marchLineManager?.SetMarchViewActive(GetMarchLineID(id), active);
    }

    public void RemoveLine(long ID)
    {
        marchLineManager?.RemoveLine(GetMarchLineID(ID));
    }

    /// <summary>
    /// DeInit destroys every line, the drag line included, before the manager is released.
    /// </summary>
    public override Task Destroy(bool removeFromDB)
    {
        marchLineManager.DeInit();
        marchLineManager = null;
        return base.Destroy(removeFromDB);
    }
}
}
