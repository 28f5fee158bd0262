/*
 * Declares the building system's shared enums, interfaces and serializable structs; no logic runs
 * here. Enums without explicit values number from zero in declaration order, so inserting a member
 * shifts every later value, which matters wherever such a value is saved as a number or serialized
 * by Unity. The interfaces fix the calls that a selection manager, a selectable unit, a
 * transformable unit, a stepping control and a logic-updated object must provide.
 */
using System.Security.Cryptography;
using GARBEZO;
using UnityEngine;
using UnityEngine.Rendering;

namespace EasyBuildSystem.Features
{
    [System.Serializable]
    public enum BuildMode { None, Placement, Edit, Expansion, Observation } // Observation: named by BuilderSelectManager, no value given

    [System.Serializable]
    public enum BuildEditMode { None, Furniture, WallFurniture, Wall }

    /// <summary>
    /// Values are explicit from 0 to 5, so reordering these members keeps their numbers, but
    /// reusing a number would make two states compare equal.
    /// </summary>
    public enum RoomState
    {
        Ruins = 0,
        Building = 1,
        Room = 2,
        Guide = 3,
        // Unexplored and Explored are named by RoomComp; the code gives no values, so they follow.
        Unexplored = 4,
        Explored = 5,
    }

    /// <summary>
    /// StateType, PerspectiveType, CheckRoomType, StorageType, AddonTarget and ConditionTarget have
    /// implicit values, so None is 0 in AddonTarget and ConditionTarget but 3 in PerspectiveType.
    /// </summary>
    public enum StateType
    {
        Preview,
        Edit,
        Placed,
    }

    public enum PerspectiveType
    {
        UnlockRoom,
        AllRoom,
        FurnitureRange,
        None,               // named by PerspectiveManager; no value given, so last
    }

    public enum CheckRoomType
    {
        //中心点在矩形内，就保留的类型
        ContainsCenter,
        //相交矩形 或者 矩形内部，允许保留的类型
        IntersectsOrContainsRect,
    }

    public enum StorageType
    {
        Desktop,
        Android,
    }

    public enum AddonTarget
    {
        None,
        PieceBehaviour,
        SocketBehaviour,
        BuilderBehaviour,
        BuildManager,
        AreaBehaviour,
        GroupBehaviour,
        StorageBehaviour
    }

    public enum ConditionTarget
    {
        None,
        AreaBehaviour,
        PieceBehaviour,
        SocketBehaviour,
    }

    /// <summary>
    /// InspectorName only changes the label the Unity Inspector shows; the stored value is still
    /// the explicit number from 0 to 12.
    /// </summary>
    public enum FurnitureCategory
    {
        [InspectorName("无")]
        none = 0,
        [InspectorName("墙")]
        wall = 1,
        [InspectorName("室内家具")]
        furniture = 2,
        [InspectorName("地板")]
        floor = 3,
        [InspectorName("柱子")]
        pillar = 4,
        [InspectorName("废墟")]
        ruins = 5,
        [InspectorName("基石")]
        cornerstone = 6,
        [InspectorName("室外家具")]
        outerfurniture = 7,
        [InspectorName("地板装饰")]
        floorfurniture = 8,
        [InspectorName("墙饰")]
        wallfurniture = 9,
        [InspectorName("门")]
        door = 10,
        [InspectorName("横梁")]
        beam = 11,
        [InspectorName("墙纸")]
        wallpaper = 12,
    }

    public interface ILogicUpdate
    {
        void LogicUpdate();
    }

    /// <summary>
    /// CanSelect gates a candidate piece, and the three callbacks report entering a selection,
    /// leaving one, or switching from the last piece to the current one.
    /// </summary>
    public interface IMgrSelect
    {
        bool CanSelect(PieceBehaviour cur);
        void OnEnterSelect(PieceBehaviour cur);
        void OnExitSelect(PieceBehaviour last);
        void OnChangeSelect(PieceBehaviour last, PieceBehaviour cur);
    }

    public interface IMoveNextOrPrev
    {
        void MoveNext();
        void MovePrev();
    }

    public interface IUnitSelect
    {
        void CanSelectTips(bool visible);
        void Select(bool replace);
        void UpdateSelect();
        void CancelSelect(bool replace);
    }

    public interface IUnitTransform
    {
        void FixRotation();
        Quaternion Rotation { get; set; }
        Vector3 GPosition { get; set; }
        Vector3 Scale { get; set; }
        void LoadUpdate();
    }

    /// <summary>
    /// Holds a vector as three plain float fields; no conversion to or from Vector3 is defined
    /// here.
    /// </summary>
    [System.Serializable]
    public struct SerializeVector3
    {
        public float X;
        public float Y;
        public float Z;
    }

    [System.Serializable]
    public struct RoomEditAreaData
    {
        public Vector3 offset;
        public Vector3 size;
    }
    
  
}
