/*
 * A snap point owned by a wall, exposing its parsed ID and its world-space centre and directions.
 * It counts as valid only while its wall, found by the wall ID in its parser, exists and is
 * active.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace EasyBuildSystem.Features
{
    public class SocketBehaviour : BuildBehaviour
    {
        public SocketIDParser IDParser = new SocketIDParser();
        public override IDStaticParser StaticID { get { return IDParser; } }
        public long ID { get { return IDParser.ID; } }

        public Vector3 Center { get { return transform.position; } }
        public Vector3 Forward { get { return transform.forward; } }
        /// <summary>
        /// Rotates the world back vector, giving the opposite of Forward.
        /// </summary>
        public Vector3 Back { get { return transform.rotation*Vector3.back; } }

        public bool IsValidate
        {
            get
            {
                // A missing wall yields false rather than an error.
                return this.GetManager<WallManager>().GetWall(IDParser.wallID)?.IsValidate ?? false;
            }
        }

        protected override void DrawGizmos ()
		{
			Gizmos.color = Color.white;
			Gizmos.DrawSphere (transform.position, 0.2f);
		}

		public override int GetStaticTypeID()
		{
			return 99;
		}

		public bool IsAllowCategory (string category)
		{
		    return true;
        }

		public int mSortID = 0;
	}
}
