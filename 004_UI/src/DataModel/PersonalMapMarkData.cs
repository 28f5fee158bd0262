/*
 * Stores map marks by id in a persisted dictionary. A second list, not persisted, is built lazily
 * by RemoveOldMarkData and sorted oldest first by changeTs. Once the list exists, adds, updates
 * and removes keep it in step and put changed marks at the end, so the end of the list is treated
 * as the newest.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class PersonalMapMarkData
    {
        public Dictionary<long, MapMarkData> markDatas = new Dictionary<long, MapMarkData>();

        [BsonIgnore] 
        private List<MapMarkData> mMarkDataList;

        private void Init()
        {
            mMarkDataList = new List<MapMarkData>(markDatas.Count);
            foreach (var markData in markDatas)
            {
                mMarkDataList.Add(markData.Value);
            }
            mMarkDataList.Sort((x, y) => x.changeTs.CompareTo(y.changeTs));
        }
        
        /// <summary>
        /// Trims the marks down to maxCount by deleting from the front of the list. For example,
        /// with 12 marks and maxCount 10, deleteCount is 2, and the two marks with the smallest
        /// changeTs are removed from both the dictionary and the list.
        /// </summary>
        public void RemoveOldMarkData(int maxCount)
        {
            // Returns before building the list when the dictionary is already small enough.
            if (markDatas.Count <= maxCount)
                return;

            if (mMarkDataList == null)
                Init();
            
            if (mMarkDataList.Count <= maxCount)
                return;
            
            int deleteCount = mMarkDataList.Count - maxCount;
            for (int i = 0; i < deleteCount; i++)
            {
                var markData = mMarkDataList[i];
                markDatas.Remove(markData.id);
            }
            mMarkDataList.RemoveRange(0, deleteCount);
        }

        /// <summary>
        /// Before the list is built, only the dictionary changes; Init sorts every mark later.
        /// </summary>
        public void AddMarkData(MapMarkData markData)
        {
            if (mMarkDataList != null && markDatas.TryGetValue(markData.id, out var oldMarkData))
                mMarkDataList.Remove(oldMarkData);
            markDatas[markData.id] = markData;
            // Adding an existing id again replaces its list entry.
            mMarkDataList?.Add(markData);
        }

        public void RemoveMarkData(long id)
        {
            if (markDatas.TryGetValue(id, out var markData))
            {
                mMarkDataList?.Remove(markData);
                markDatas.Remove(id);
            }
        }

        /// <summary>
        /// Removes by id rather than by reference, because the stored object may be a different
        /// instance from the one passed in.
        /// </summary>
        public void UpdateMarkData(MapMarkData markData)
        {
            markDatas[markData.id] = markData;

            if (mMarkDataList == null)
                return;
            
            //如果需要更改markData的修改时间，需要移动位置
            mMarkDataList.RemoveAll(x => x.id == markData.id);
            mMarkDataList.Add(markData);
        }
    }
}
