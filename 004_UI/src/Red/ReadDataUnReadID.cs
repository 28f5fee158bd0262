using System.Collections.Generic;
using System.Linq;
using GameEvent;
using UnityEngine;

namespace Red
{
    /// <summary>
    /// Tracks a set of known data IDs and the subset the player has read; the badge count is the
    /// unread difference, and only the read set is saved per player.
    /// </summary>
    public class ReadDataUnReadID : ReadDataBase, IRedSerializable
    {
        private HashSet<long> mReadIDs = new HashSet<long>();
        private HashSet<long> mDataIDs = new HashSet<long>();
        private const string SAVE_KEY_FIX = "ReadDataUnReadID";
        private string mSaveKey;

        public override void Record(RedPointParamBase paramBase)
        {
            if (paramBase is RedPointParam<List<long>>)
            {
                var value1 = (RedPointParam<List<long>>)paramBase;
                // A full list replaces the known IDs outright, so IDs that have disappeared stop
                // counting; a single long only adds.
                mDataIDs.Clear();
                mDataIDs.UnionWith(value1.param1);
                // Read IDs no longer in the data set are dropped, so a later Count subtraction
                // cannot go negative from stale reads.
                CheckReadID();
                BDirty = true;
                return;
            }
            if (paramBase is RedPointParam<long>)
            {
                var value1 = (RedPointParam<long>)paramBase;
                // Adding one ID does not prune read IDs, so mReadIDs may still hold IDs that are
                // absent from mDataIDs.
                mDataIDs.Add(value1.param1);
                BDirty = true;
            }
        }

        public override void Read(RedPointParamBase paramBase)
        {
            if (paramBase is RedPointParam<List<long>>)
            {
                var value1 = (RedPointParam<List<long>>)paramBase;
                // Read IDs are not checked against mDataIDs here, so reading an unknown ID can
                // push the unread count below zero.
                mReadIDs.UnionWith(value1.param1);
                BDirty = true;
                return;
            }
            if (paramBase is RedPointParam<long>)
            {
                var value1 = (RedPointParam<long>)paramBase;
                mReadIDs.Add(value1.param1);
                BDirty = true;
            }
        }

        public override void Clear(RedPointParamBase param)
        {
            mReadIDs.Clear();
            BDirty = true;
            base.Clear(param);
        }

        private void CheckReadID()
        {
            // Keeps mReadIDs a subset of mDataIDs right after a full Record.
            mReadIDs.RemoveWhere(id => !mDataIDs.Contains(id));
        }

        private string SaveKey
        {
            get
            {
                // The key is built once and cached, so a PlayerID change after first use would
                // keep writing under the old player's key.
                if (string.IsNullOrEmpty(mSaveKey))
                {
                    mSaveKey = SAVE_KEY_FIX + RedType.ToString() + Logic.G.PlayerID.ToString();
                }
                return mSaveKey;
            }
        }

        public void Serialize()
        {
            // Saved as a comma-joined list, for example IDs 5 and 12 become "5,12".
            var ids = string.Join(",", mReadIDs.Select(i => i.ToString()).ToArray());
            PlayerPrefs.SetString(SaveKey, ids);
        }

        public void Deserialize()
        {
            var ids = PlayerPrefs.GetString(SaveKey);
            if (string.IsNullOrEmpty(ids))
            {
                return;
            }
            var idSplit = ids.Split(',');
            foreach (var id in idSplit)
            {
                // Unparseable pieces are skipped instead of failing the whole load.
                if (long.TryParse(id, out long idTemp))
                {
                    mReadIDs.Add(idTemp);
                }
            }
        }

        public override ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase, ref int redCount)
        {
            if (paramBase is null or RedPointParam)
            {
                // Example: 10 data IDs with 3 read adds 7 to redCount.
                redCount += mDataIDs.Count - mReadIDs.Count;
                return ConditionResult.Pass;
            }
            if (paramBase is RedPointParam<int> tempParam)
            {
                // An int parameter checks one ID and adds 1 when it is unread, even if that ID is
                // not in mDataIDs.
                redCount += mReadIDs.Contains(tempParam.param1) ? 0 : 1;
                return ConditionResult.Pass;
            }
            // None tells the caller that this parameter shape was not handled here.
            return ConditionResult.None;
        }
        public virtual bool NeedSave { get; } = true;
    }
}
