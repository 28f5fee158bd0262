using UnityEngine;

namespace Extend
{
    //按照间距偏移量进行偏移的参数
    [System.Serializable]
    public struct SpirallyPlaceCircleIncrementParameter
    {
        //均匀偏移 px
        public int ringIntervalIncrement;
        //旋涡间隔
        public int space;
        
    }

}
