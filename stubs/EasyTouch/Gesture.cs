// Stand-in for the EasyTouch plug-in's HedgehogTeam.EasyTouch.Gesture: what a touch gesture reports.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public int touchCount;
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public float deltaPinch;
        public float twistAngle;
    }
}
