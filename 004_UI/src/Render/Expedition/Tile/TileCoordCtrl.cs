/*
 * Keeps the list of tile label meshes and resizes their font from the y position of G.MainCamera,
 * checking at most once per real-time second so that labels grow as the camera rises. The static
 * Instance points at the most recently awakened copy.
 */
using System.Collections.Generic;
using Logic;
using TMPro;
using UnityEngine;

namespace Render.Expedition.Tile
{
    class TileCoordCtrl : MonoBehaviour
    {
        public static TileCoordCtrl Instance { get; private set; }
        public List<TextMeshPro> TextMeshes { get; } = new();
        
        float mLastTime = 0;
        int mLastFontSize = 0;

        public void SetTextVisible(bool show)
        {
            foreach (var textMesh in TextMeshes)
            {
                textMesh.enabled = show;
            }
        }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void OnEnable()
        {
            // Zeroing both fields lets the next Update pass the throttle once one second of real
            // time has elapsed. The clamp never yields 0, so the font size is always reapplied.
            mLastTime = 0;
            mLastFontSize = 0;
        }

        void Update()
        {
            if (Time.realtimeSinceStartup - mLastTime < 1)
                return;
            mLastTime = Time.realtimeSinceStartup;
            
            // Example: a camera y of 350 gives 35, which is inside the clamp. A y of 100 gives 10,
            // which is raised to 20. A y of 800 gives 80, which is capped at 60.
            var lookAtLength = Mathf.RoundToInt(G.MainCamera.transform.position.y * 0.1f);
            lookAtLength = Mathf.Clamp(lookAtLength, 20, 60);
            // Unchanged sizes skip the loop, so the labels are only touched when the rounded,
            // clamped value moves.
            if (lookAtLength == mLastFontSize)
                return;
            mLastFontSize = lookAtLength;
            
            foreach (var textMesh in TextMeshes)
            {
                if (textMesh != null)
                {
                    textMesh.fontSize = lookAtLength;
                }
            }
        }
    }
}
