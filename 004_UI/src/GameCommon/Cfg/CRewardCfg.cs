using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
    //奖励路由表
    public sealed class CRewardCfg : ICfgProtoBase
    {
        public int ID { get; }
        
        public int RewardID { get; }
        
        public int ItemType { get; }
        
        public int ItemID { get; }
        
        public int DropType { get; }
        
        [ClientOnly]
        public int PreviewItem { get; }
        
        public IReadOnlyList<int> NumList { get; }
        
        public int DropParaVal { get; }
        
        public bool ShowPreviewChance { get; }
        

        public CRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            RewardID = 0;
            ItemType = 0;
            ItemID = 0;
            DropType = 0;
            PreviewItem = 0;
            using var numListWrapper = ListPool<int>.Get(out var numList);
            DropParaVal = 0;
            ShowPreviewChance = false;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        RewardID = reader.ReadInt32();
                        break;
                    case 24:
                        ItemType = reader.ReadInt32();
                        break;
                    case 32:
                        ItemID = reader.ReadInt32();
                        break;
                    case 40:
                        DropType = reader.ReadInt32();
                        break;
                    case 48:
#if !UNITY_EDITOR && !UNITY_ANDROID && !UNITY_IPHONE
                        reader.SkipLastField();
                        break;
#else
                        PreviewItem = reader.ReadInt32();
                        break;
#endif
                    case 58:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int element = reader.ReadInt32();
                                numList.Add(element);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 64:
                        DropParaVal = reader.ReadInt32();
                        break;
                    case 72:
                        ShowPreviewChance = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.NumList = numList.ToArray();
        }
    }
}
