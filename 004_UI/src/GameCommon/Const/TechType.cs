namespace GameCommon.Const
{
    public enum TechType
    {
        /// <summary>
        /// Personal is zero, so an unset tech type reads as personal.
        /// </summary>
        Personal = 0,
        Alliance = 1, //联盟科技 
        AllianceTrap = 2, //联盟要塞科技
        Skin = 3, //皮肤科技
        PersonalPort = 4, //出海口科技
        KVK = 5, //跨服KVK
    }
}
