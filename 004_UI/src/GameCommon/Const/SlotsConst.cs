/*
 * Nests the SlotType enum, which names three slot kinds numbered 1 to 3.
 */
namespace GameCommon.Const
{
    public static class SlotsConst
    {
        public enum SlotType
        {
            Manufacture = 1, //小屋制造槽
            TroopQueue = 2, //学院行动队列
            SecretShop = 3 //秘密商店货物栏位
        }
    }
}
