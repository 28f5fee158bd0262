namespace GameCommon
{
    namespace Const
    {
        /// <summary>
        /// 加成体系类型
        /// </summary>
        public enum AdditionType
        {
            //叠加体系（需要求和）
            //例如：提高10%资源加成，提高5%资源加成，共计提高15%资源加成
            Series,

            //最小值（需要找出最小的那一个）
            //例如：减少20%建造时间，减少50%建造时间，最终只取减少50%的那一项
            MinStar,
        }

    }
}
