/*
 * Checks a piece against the nearest build area for its category. An area that is found decides
 * through CheckAllowedPlacement; without one, placement fails only when RequireAreaForPlacement is
 * set.
 */
using UnityEngine;

namespace EasyBuildSystem.Features
{
    [Condition("Area Condition", "Allow placement if the piece is stable, otherwise physics is applied to make it fall.", ConditionTarget.PieceBehaviour, -999)]
    public class ExternalAreaCondition : ConditionBehaviour
    {
        /// <summary>
        /// When false, pieces outside every area pass this check.
        /// </summary>
        public bool RequireAreaForPlacement;

        public override bool CheckForPlacement()
        {
            BuildAreaBehaviour nearestArea = Piece.GetManager<AreaManager>().GetNearestArea(Piece.transform.position, (CategoryName)Piece.category);

            if (nearestArea != null)
            {
                if (!nearestArea.CheckAllowedPlacement(Piece))
                    return false;
            }
            else
            {
                if (RequireAreaForPlacement)
                    return false;
            }

            return true;
        }
    }
}
