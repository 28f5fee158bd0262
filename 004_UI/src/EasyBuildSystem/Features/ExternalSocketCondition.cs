/*
 * Refuses placement when another piece of the same category already resolves to the same nearest
 * socket as this piece, so each socket holds at most one piece per category.
 */
using System.Collections.Generic;

namespace EasyBuildSystem.Features
{
    [Condition("Socket Condition", "Allow placement if the piece is stable, otherwise physics is applied to make it fall", ConditionTarget.PieceBehaviour, -999)]
    public class ExternalSocketCondition : ConditionBehaviour
    {
        /// <summary>
        /// Reused buffer, cleared at the start of each call.
        /// </summary>
        List<PieceBehaviour> temp = new List<PieceBehaviour>();

        public override bool CheckForPlacement()
        {
            temp.Clear();
            this.Piece.GetManager<PieceManager>().GetPiecesByCategory(this.Piece.category, temp);
            var manager = Piece.GetManager<BuildSocketManager>();
            // Computed once; every other piece's nearest socket is compared against it.
            var nearest = manager.GetNearest(this.Piece.Position, this.Piece.category);

            foreach (var p in temp)
            {
                if (p == this.Piece)
                {
                    continue;
                }

                //获取离物体P 最近的插槽, 如果与之相等说明, 这个插槽已经被占的话则不能继续放置
                if (manager.GetNearest(p.Position, p.category) == nearest)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
