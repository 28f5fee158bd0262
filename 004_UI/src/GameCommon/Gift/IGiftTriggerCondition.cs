namespace GameCommon.Gift
{
    public interface IGiftTriggerCondition: IScannable
    {
        /// <param name="cfgIDs">如果是单配置 就认为是 cfgID，如果是多配置 则是 groupID</param>
        void Init(Logic.ClientPlayer player, int type, System.Collections.Generic.IReadOnlyList<int> cfgIDs);
        void Start();
        void Destroy();
    }
}
