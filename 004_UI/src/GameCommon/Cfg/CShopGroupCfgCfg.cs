/*
 * Parses one shop group row from a protobuf stream. It reads int, string and bool scalars, two
 * packed int lists, and two texts resolved lazily from ID. String fields start as empty strings
 * and every scalar starts at its default, so absent fields never read as null. The two lists are
 * gathered in nested pooled scratch lists and copied into arrays before either using scope ends.
 */
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShopGroupCfgCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for GroupName. GroupName formats a key from ID, so ID 3 gives
        /// "TXT_ShopGroupCfg_GroupName_3", and stores the result of
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty.
        /// </summary>
        private string mGroupName;
        /// <summary>
        /// Cache for ShopDesc, filled the same way from a "TXT_ShopGroupCfg_ShopDesc_" key plus ID.
        /// </summary>
        private string mShopDesc;

        #region 成员变量

        public int ID
        {
            get;
        }
        
        /// <summary>
        /// 商店图标
        /// </summary>
        [ClientOnly]
        public string ShopIcon
        {
            get;
        }
        
        /// <summary>
        /// 顶部资源
        /// </summary>
        public IReadOnlyList<int> TopResource
        {
            get;
        }

        /// <summary>
        /// 商店分类
        /// </summary>
        [ClientOnly]
        public int ShopType
        {
            get;
        }
        
        /// <summary>
        /// 商店内容
        /// </summary>
        public IReadOnlyList<int> Content
        {
            get;
        }
        
        /// <summary>
        /// 解锁条件
        /// </summary>
        public int UnlockID
        {
            get;
        }
        
        /// <summary>
        /// 分类排序
        /// </summary>
        public int Order
        {
            get;
        }

        /// <summary>
        /// 背景大图
        /// </summary>
        [ClientOnly]
        public string BackgroundImg
        {
            get;
        }

        /// <summary>
        /// 角色spine
        /// </summary>
        [ClientOnly]
        public string Spine
        {
            get;
        }
        
        /// <summary>
        /// 红点
        /// </summary>
        [ClientOnly]
        public bool RedPoint
        {
            get;
        }
        
        /// <summary>
        /// 分类名称
        /// </summary>
        public string GroupName { get { return mGroupName ?? (mGroupName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_ShopGroupCfg_GroupName_{0}", ID)))); } }
        
        /// <summary>
        /// 分类内容
        /// </summary>
        public string ShopDesc { get { return mShopDesc ?? (mShopDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_ShopGroupCfg_ShopDesc_{0}", ID)))); } }
        
        #endregion
        
        /// <summary>
        /// Assigns every property its starting value before the stream is read, so a row whose data
        /// omits a field still reports "" for strings, 0 for ints and false for RedPoint.
        /// </summary>
        public CShopGroupCfgCfg(CodedInputStream reader)
        {
            ShopIcon = "";
            BackgroundImg = "";
            Spine = "";
            ID = default(int);
            ShopIcon = "";
            // The two using blocks nest, and each returns its scratch list on exit, including when
            // parsing throws.
            using (ObjectPool<List<int>>.PooledObject pool_TopResource = ListPool<int>.Get(out List<int> cache_TopResource))
            {
                ShopType = default(int);
                using (ObjectPool<List<int>>.PooledObject pool_Content = ListPool<int>.Get(out List<int> cache_Content))
                {
                    UnlockID = default(int);
                    Order = default(int);
                    BackgroundImg = "";
                    Spine = "";
                    RedPoint = default(bool);
                    uint tag;
                    // Tag map: 8, 48, 64 and 72 are varint fields 1, 6, 8 and 9; 104 is field 13
                    // as a bool varint. Tags 34, 82 and 98 are string fields 4, 10 and 12, and 42
                    // and 58 are packed int fields 5 and 7.
                    while((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            case 8:
                            {
                                ID = reader.ReadInt32();
                                break;
                            }
                            case 34:
                            {
                                // Interned strings give rows with the same icon path one shared
                                // string instance.
                                ShopIcon = string.Intern(reader.ReadString());
                                break;
                            }
                            case 42:
                            {
                                // Reads varints until the reader reports the block's limit.
                                // Repeated blocks append, so the blocks [5] and [6,7] yield 5, 6,
                                // 7.
                                bool limit = reader.ReadMessageStart();
                                if (limit)
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int temp_TopResource = reader.ReadInt32();
                                        cache_TopResource.Add(temp_TopResource);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            case 48:
                            {
                                ShopType = reader.ReadInt32();
                                break;
                            }
                            case 58:
                            {
                                // Same packed decoding as TopResource, into the Content scratch
                                // list.
                                bool limit = reader.ReadMessageStart();
                                if (limit)
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int temp_Content = reader.ReadInt32();
                                        cache_Content.Add(temp_Content);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            case 64:
                            {
                                UnlockID = reader.ReadInt32();
                                break;
                            }
                            case 72:
                            {
                                Order = reader.ReadInt32();
                                break;
                            }
                            case 82:
                            {
                                BackgroundImg = string.Intern(reader.ReadString());
                                break;
                            }
                            case 98:
                            {
                                Spine = string.Intern(reader.ReadString());
                                break;
                            }
                            case 104:
                            {
                                // ReadBool reads the varint for field 13; with no such field,
                                // RedPoint stays false.
                                RedPoint = reader.ReadBool();
                                break;
                            }
                            default:
                            {
                                reader.SkipLastField();
                                break;
                            }
                        }
                    }
                    // The arrays are copied inside both using scopes, before the pooled lists are
                    // handed back; absent fields give empty arrays.
                    TopResource = cache_TopResource.ToArray();
                    Content = cache_Content.ToArray();
                }
            }
        }
    }
}
