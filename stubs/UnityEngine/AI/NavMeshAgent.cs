// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (the engine is the host and is not rebuilt here; no navigation mesh is baked here: the whole plane is walkable and the agent walks a straight line to its destination each frame).
using System;
using UnityEngine.StandIn;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;
        private static bool s_Hooked;
        private static readonly System.Collections.Generic.List<NavMeshAgent> s_Agents = new System.Collections.Generic.List<NavMeshAgent>();
        public NavMeshAgent()
        {
            s_Agents.Add(this);
            if (!s_Hooked) { s_Hooked = true; Engine.AddPhaseCallback(FramePhase.PreLateUpdate, MoveAll); }
        }
        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>
        /// Always false here; in Unity it is true while a path asked for by SetDestination is still
        /// being computed.
        /// </summary>
        public bool pathPending => false;
        public NavMeshPath path { get { var p = new NavMeshPath(); if (m_HasPath) NavMesh.CalculatePath(transform.position, m_Destination, areaMask, p); return p; } }
        public NavMeshPathStatus pathStatus => m_HasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
        public Vector3 velocity { get; set; }
        public Vector3 destination { get => m_HasPath ? m_Destination : transform.position; set => SetDestination(value); }
        public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;
        public bool SetDestination(Vector3 target) { m_Destination = target; m_HasPath = true; return true; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_HasPath = false; return true; }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);

        private static void MoveAll()
        {
            s_Agents.RemoveAll(a => a.m_Destroyed);
            foreach (var a in s_Agents.ToArray()) if (a.isActiveAndEnabled) a.Move(Time.deltaTime);
        }
        /// <summary>
        /// Moves straight at constant speed, ignoring acceleration, radius and obstacles, and faces
        /// the target at once; Unity's agent accelerates, follows the baked path and turns
        /// gradually.
        /// </summary>
        private void Move(float dt)
        {
            if (!m_HasPath || isStopped) { velocity = Vector3.zero; return; }
            var pos = transform.position;
            var to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { velocity = Vector3.zero; return; }
            var step = Vector3.MoveTowards(pos, m_Destination, speed * dt);
            velocity = (step - pos) / Mathf.Max(dt, 1e-6f);
            if (updatePosition) transform.position = step;
            if (updateRotation && to.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0f, to.z).sqrMagnitude > 1e-8f ? new Vector3(to.x, 0f, to.z) : to);
        }
    }
}
