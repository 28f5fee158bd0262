/*
 * Holds one CActvDailyRankCfg row read from an embedded protobuf message: ID, ContentID,
 * StageReward and RewardGroupID are varint fields 1, 2, 4 and 5, and TaskID is packed field 3.
 * Name is not read from the message. It is computed on first access from a key built from ID.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CActvDailyRankCfg : ICfgProtoBase
	{
		public int ID { get; }

		public int ContentID { get; }

		public IReadOnlyList<int> TaskID { get; }

		/// <summary>
		/// Caches the result of Name after the first computation.
		/// </summary>
		private string mName;
        /// <summary>
        /// For ID 7 the key is "TXT_ActvDailyRank_Name_7", and its converted result is cached in
        /// mName. If the helper returns null, the next access computes it again.
        /// </summary>
        public string Name =>
            mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(
                                  string.Intern($"TXT_ActvDailyRank_Name_{ID}")));

        public int StageReward { get; }

		public int RewardGroupID { get; }

        public CActvDailyRankCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
			ID = default;
			ContentID = default;
			// The list is borrowed from ListPool, and its handle is disposed when the constructor
			// exits, so its contents are copied to an array at the end.
			using var _taskIDPooled = GameCommon.Pool.ListPool<int>.Get(out var _taskID);
			StageReward = default;
			RewardGroupID = default;
			uint _tag;
			while ((_tag = reader.ReadTag()) != 0)
            {
				switch (_tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						ContentID = reader.ReadInt32();
						break;
					case 26:
						if (reader.ReadMessageStart())
						{
							// Packed int32 values are read until the bounds set by
							// ReadMessageStart are reached, so an empty run adds nothing. Values
							// sent unpacked under tag 24 hit the default case and are skipped.
							while (!reader.ReachedLimit)
							{
                                int _key = reader.ReadInt32();
                                _taskID.Add(_key);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					case 32:
						StageReward = reader.ReadInt32();
						break;
					case 40:
						RewardGroupID = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
			// Copies the values into an array before the pooled list is returned; TaskID is empty,
			// not null, when field 3 is absent.
			TaskID = _taskID.ToArray();
        }
	}
}
