/*
 * Keeps a group's pieces under an "OriginalParent" child, created if missing, and in play mode
 * destroys the group object once it has no children; Update returns early outside play mode.
 */
using UnityEngine;

namespace EasyBuildSystem.Features
{
    [ExecuteInEditMode]
    public class GroupBehaviour : BuildBehaviour
    {
        private Transform mOriginalParent;

        public void CreateRoot()
        {
            mOriginalParent = transform.Find("OriginalParent");
            if (mOriginalParent == null)
            {
                mOriginalParent = new GameObject("OriginalParent").transform;
                mOriginalParent.SetParent(transform);
            }
        }

        private void Awake()
        {
            CreateRoot();
        }

        private void Update()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            if (transform.childCount == 0)
            {
                Destroy( this.gameObject );
            }
        }

        public void AddPiece(PieceBehaviour piece)
        {
            if (piece == null)
                return;
            piece.transform.SetParent(mOriginalParent, true);
            // Reparenting keeps the world pose. The suffix is the child count after adding, so
            // cfgId 205 added as the third piece is named "205_3".
            piece.gameObject.name = $"{piece.pieceBindData.cfgId}_{mOriginalParent.childCount}";
        }
    }
}
