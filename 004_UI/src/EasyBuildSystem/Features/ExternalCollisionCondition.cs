/*
 * Refuses placement when the piece's mesh bounds overlap a neighbour whose category it may not
 * share space with. Neighbours come from BuildRayManager's box query into a pooled list that the
 * using declaration releases at scope end. The piece itself is removed from that list, and
 * CanPlace decides which category pairs are exempt.
 */
using GameCommon.Pool;
using System.Linq;

namespace EasyBuildSystem.Features
{
    [Condition("Collision Condition", "Allow the placement if the piece does not collide with another colliders", ConditionTarget.PieceBehaviour, 0)]
    public class ExternalCollisionCondition : ConditionBehaviour
    {
        public override bool CheckForPlacement()
        {
            //使用当前建筑物的包围盒获取所有相邻的建筑, 包括自己
            using var t = ListPool<PieceBehaviour>.Get(out var neighbors);
            this.Piece.GetManager<BuildRayManager>().GetNeighborsTypeByBox(Piece, neighbors);


            // The box query returns the piece itself, which would otherwise always collide with
            // its own bounds.
            neighbors.RemoveAll(p => p == this.Piece);

            // 检查当前建造物, 是否与之相连接的物件有碰撞
            var ret = true;
            if (neighbors.Count == 0)
            {
                ret = this.Piece.Category != FurnitureCategory.furniture ||
                      this.Piece.Category != FurnitureCategory.wallfurniture;
            }
            else
            {
                // Only pairs that CanPlace rejects are tested. The test compares axis-aligned
                // bounds, so it can report overlap where the meshes themselves do not touch.
                var overlaping = neighbors.Where(t => !CanPlace((CategoryName)this.Piece.category, (CategoryName)t.category));
                foreach (var p in overlaping)
                {
                    if (Piece.MeshCollider.bounds.Intersects(p.MeshCollider.bounds))
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Wall furniture may overlap walls, beams, cornerstones, doors and wallpaper. Furniture
        /// may overlap anything except furniture and wall furniture. Any other category may overlap
        /// only a different category; for example, floor against floor returns false, so their
        /// bounds are tested.
        /// </summary>
        bool CanPlace(CategoryName pieCategory, CategoryName pieName)
        {
              if (pieCategory == FurnitureCategory.wallfurniture)
              {
                  return  pieName == FurnitureCategory.wall ||
                         pieName == FurnitureCategory.beam || pieName == FurnitureCategory.cornerstone   ||
                         pieName==FurnitureCategory.door || pieName == FurnitureCategory.wallpaper;
              }
            
            
              if (pieCategory == FurnitureCategory.furniture)
              {
                  return pieName != FurnitureCategory.furniture &&
                         FurnitureCategory.wallfurniture != pieName;
              }

            return pieCategory != pieName;
        }
    }
}
