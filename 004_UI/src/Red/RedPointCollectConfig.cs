/*
 * Filter for Menu's children during red point collection: it returns false, excluding the child,
 * only when four things hold: the child maps to a function, G.CurScene is null, that function is
 * in FunctionFurnitureMap, and its furniture count is zero.
 */
using GameCommon;
using Logic;
using Const = GameCommon.Const;

namespace Red
{
    public class RedPointCollectConfig
    {
        [RedPointCollect(RedPointType.Menu)]
        private static bool CheckRedPointCollect(RedPointType childRedPoint)
        {
            // Reads the RedPointFunction attribute on the enum field. None means there is no
            // function to gate on.
            var fun = RedPointConfig.RedTypeToFunction(childRedPoint);
            if (fun == Const.FunctionType.None)
            {
                return true; //没有对应功能的红点 默认是有功能的
            }

            if (G.CurScene != null)
            {
                return true;
            }
            
            var cFurnitureDecorate = GameCommon.Cfg.CFurnitureDecorate.Instance.FunctionFurnitureMap;
            if (!cFurnitureDecorate.ContainsKey((int)fun))
            {
                return true;
            }

            var furnitureId = cFurnitureDecorate[(int)fun];
            var furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            var furnitureCount = furnitureMeta.GetFurnitureCount(furnitureId, true);
            // The child counts only when the mapped furniture is owned; owning no
            // piece hides it from Menu.
            return furnitureCount > 0;
        }
    }
}
