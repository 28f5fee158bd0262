/*
 * Keeps a set of integer ids that count as new and turns them into a red-point count. Record adds
 * or removes ids, one at a time or as a list. Read removes a single id, or clears them all when
 * given null. CheckRedCount reports either the size of the set or whether one id is present, and
 * every change sets BDirty. Serialize and Deserialize store the set in PlayerPrefs as a
 * comma-separated string under a per-type, per-player key; the Save subclass differs only by
 * returning true from NeedSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameEvent;
using Logic;
using UnityEngine;

namespace Red
{
    public class ReadDataNewID : ReadDataBase , IRedSerializable
    {
        /// <summary>
        /// Set semantics make a duplicate add count once and the removal of an absent id a no-op.
        /// </summary>
        private HashSet<int> mIds = new HashSet<int>();
        
        public override void Record(RedPointParamBase paramBase)
        {
            // param2 true adds param1 and false removes it; parameters of any other type are
            // ignored and leave BDirty unchanged.
            if (paramBase is RedPointParam<int, bool> param)
            {
                if (param.param2)
                {
                    AddNewID(param.param1);
                }
                else
                {
                    DeleteNewID(param.param1);
                }
                BDirty = true;
            }
            else if (paramBase is RedPointParam<List<int>, bool> paramList)
            {
                if (paramList.param2)
                {
                    foreach (var id in paramList.param1)
                    {
                        mIds.Add(id);
                    }
                }
                else
                {
                    foreach (var id in paramList.param1)
                    {
                        mIds.Remove(id);
                    }
                }
                
                BDirty = true;
            }
        }
        
        /// <summary>
        /// A RedPointParam&lt;int&gt; removes just that id; non-null parameters of other types do
        /// nothing.
        /// </summary>
        public override void Read(RedPointParamBase paramBase)
        {
            // 用具体值进行读取某个id
            if (paramBase is RedPointParam<int> param)
            {
                if (mIds.Contains(param.param1))
                {
                    mIds.Remove(param.param1);
                }
                
                BDirty = true;
            }
            else if (paramBase == null)
            {
                // 没有传递特定id，视为清理全部
                Clear(paramBase);
            }
        }
        
        public override void Clear(RedPointParamBase param)
        {
            mIds.Clear();
            BDirty = true;
            base.Clear(param);
        }
        
        private void DeleteNewID(int id)
        {
            mIds.Remove(id);
        }
        
        private void AddNewID(int id)
        {
            mIds.Add(id);
        }
        
        private int NewItemCount()
        {
            return mIds.Count;
        }
        
        private int NewItemCountById(int id)
        {
            return mIds.Contains(id) ? 1 : 0;
        }
        
        public virtual bool NeedSave => false;
        
        private const string SAVE_KEY_FIX = "ReadDataNewID";
        private string mSaveKey;

        private string SaveKey
        {
            get
            {
                if (string.IsNullOrEmpty(mSaveKey))
                {
                    // Built once from the prefix, RedType and G.PlayerID concatenated, then reused
                    // for the object's lifetime.
                    mSaveKey = SAVE_KEY_FIX + RedType + G.PlayerID;
                }

                return mSaveKey;
            }
        }

        public void Serialize()
        {
            // For ids {3, 7} this writes "3,7", in set enumeration order; an empty set writes an
            // empty string, which Deserialize skips.
            var strIds = string.Join(",", mIds.Select(i => i.ToString()).ToArray());
            PlayerPrefs.SetString(SaveKey, strIds);
        }

        public void Deserialize()
        {
            var strIds = PlayerPrefs.GetString(SaveKey);
            if (string.IsNullOrEmpty(strIds))
            {
                return;
            }
        
            // Pieces that fail int.TryParse are skipped, and parsed ids are added to whatever the
            // set already holds rather than replacing it.
            var ids = strIds.Split(',');
            foreach (var idStr in ids)
            {
                if (int.TryParse(idStr, out int id))
                {
                    mIds.Add(id);
                }
            }
        }

        public override ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase, ref int redCount)
        {
            // Null or a plain RedPointParam asks for the total. A RedPointParam<int> adds 1 only
            // if that id is present, and any other type returns None with the count untouched.
            if(paramBase == null || paramBase is RedPointParam)
            {
                redCount += NewItemCount();
                return ConditionResult.Pass;
            }
            else if(paramBase is RedPointParam<int> param)
            {
                redCount += NewItemCountById(param.param1);
                return ConditionResult.Pass;
            }
            return ConditionResult.None;
        }
    }

    public class ReadDataNewIDSave : ReadDataNewID
    {
        public override bool NeedSave => true;
    }
}
