using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// A config table, loaded by CfgHelper.CreateCfgType.
    /// </summary>
    public interface ICfgBase
    {
    }

    /// <summary>
    /// A row of a config table, read from its protobuf message.
    /// </summary>
    public interface ICfgProtoBase
    {
    }

    /// <summary>
    /// A config table keyed by KeyType.
    /// </summary>
    public interface IConfig<CfgType, KeyType> : ICfgBase, ICfgProtoBase
    {
        IReadOnlyDictionary<KeyType, CfgType> Configs { get; }
    }

    /// <summary>
    /// Reward given for the ranks from RankSlotBegin to RankSlotEnd.
    /// </summary>
    public interface IRankRewardBase
    {
        int ID { get; }
        int RankSlotBegin { get; }
        int RankSlotEnd { get; }
        int RewardID { get; }
    }

    public interface IUnitConfigBase
    {
        int ID { get; }
        string Name { get; }
        int UnitType { get; }
        string DKPrefab { get; }
        string DKHead { get; }
        string Desc { get; }
        int CollideRadius { get; }
        int OccupyRadius { get; }
    }
}
