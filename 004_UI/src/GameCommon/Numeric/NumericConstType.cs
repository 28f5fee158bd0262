/*
 * Int codes for how a numeric modifier applies: initial, flat, percent, set, final factor, final
 * flat and cap adjustment. No code takes the values 6 to 8.
 */
namespace GameCommon.Numeric
{
    public static class NumericConstType
    {
        public const int InitType = 0; //初始
        public const int AbsType = 1; //绝对值增加值
        public const int PctType = 2; //百分比增加值
        public const int SetType = 3; //直接赋值（未实现）
        public const int FinalPctType = 4;//最终系数
        public const int FinalAbsType = 5;//最终绝对值加成
        public const int MaxLimitAddType = 9;//上限保护调整加成

    }
}
