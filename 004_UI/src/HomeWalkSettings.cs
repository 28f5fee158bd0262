/*
 * Holds serialized walk points: a shop entrance plus arrays of appear and disappear points, each a
 * position with a yaw angle.
 */
using System;
using UnityEngine;

public class HomeWalkSettings : MonoBehaviour
{
    [Serializable]
    public struct PointData
    {
        public Vector3 position;
        public float rotateY;

        /// <summary>
        /// Only yaw is stored; pitch and roll are always zero.
        /// </summary>
        public Vector3 RotationEuler => new Vector3(0, rotateY, 0);
        public Quaternion Rotation => Quaternion.Euler(0, rotateY, 0);
    }

    [Serializable]
    public class Settings
    {
        public PointData shopEntrance;
        public PointData[] appearPoints;
        public PointData[] disappearPoints;
    }

    public Settings settings = new Settings();
}
