namespace GameCommon.Const
{
    public enum HeroRecommendSceneType
    {
        /// <summary>
        /// None is the default value 0, so an unset field reads as None.
        /// </summary>
        None,

        //Fight
        IntelligencePirate,//情报海匪
        Arena,//竞技场
        Gather,//采集
        UnionShip,//联盟战舰
        UnionTrap,//联盟要塞
        Wonder,//奇迹 占领圣地

        //Expedition
        Route,

        GvG,
        Expd,

        // The home scene (UICreateTroop asks no recommended skills there); the code gives it no value, so it follows the last.
        HeroRecommendSceneType_Home,
    }
}
