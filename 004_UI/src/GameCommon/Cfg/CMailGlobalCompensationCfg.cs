/*
 * Builds one compensation mail record from protobuf data. It reads scalar fields for ID, template
 * number, all-server flag, required level and three int64 times. It also reads three lists: a
 * packed int list of server ids and two repeated string lists. The lists are gathered in pooled
 * lists while the read loop runs and copied to arrays once it ends. Unrecognised fields are
 * skipped, and a scalar seen twice keeps the last value.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// 全局邮件补偿
    public sealed partial class CMailGlobalCompensationCfg : ICfgProtoBase
    {
        public int ID { get; }
        /// 对应 mail_templates.xlsx 的 ID
        public int TemplateNo { get; }
        public bool AllServer { get; }
        /// 服id 列表
        public IReadOnlyList<int> ServerList { get; }
        public int RequireLv { get; }
        public IReadOnlyList<string> Platform { get; }
        public IReadOnlyList<string> Channel { get; }
        /// 角色注册最早时间(< )
        public long PlayCreateTime { get; }
        /// 开始注册时间
        public long StartTime { get; }
        /// 注册结束时间
        public long EndTime { get; }
    }
    public sealed partial class CMailGlobalCompensationCfg : ICfgProtoBase
    {
        public CMailGlobalCompensationCfg(CodedInputStream reader)
        {
            ID = 0;
            TemplateNo = 0;
            AllServer = false;
            // Three pooled lists back ServerList, Platform and Channel, and each is copied to an
            // array before its using scope closes.
            using (var pooledList = ListPool<int>.Get(out var firstShow))
            {
                RequireLv = 0;
                using (var pooledList2 = ListPool<string>.Get(out var tmpPlatform))
                using (var pooledList3 = ListPool<string>.Get(out var tmpChannel))
                {
                    PlayCreateTime = 0L;
                    StartTime = 0L;
                    EndTime = 0L;
                    uint tag;
                    while ((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            // Tags encode the field number times eight plus the wire type. So 8,
                            // 16, 24, 40, 64, 72 and 80 are varint fields 1, 2, 3, 5, 8, 9 and 10,
                            // while 34, 50 and 58 are length-delimited fields 4, 6 and 7.
                            case 8:
                            {
                                ID = reader.ReadInt32();
                                continue;
                            }
                            case 16:
                            {
                                TemplateNo = reader.ReadInt32();
                                continue;
                            }
                            case 24:
                            {
                                AllServer = reader.ReadBool();
                                continue;
                            }
                            case 34:
                            {
                                // Server ids come packed, so every int in the payload is read up
                                // to the nested limit. An unpacked field 4 (tag 32) would fall to
                                // the default branch and be skipped.
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        var i = reader.ReadInt32();
                                        firstShow.Add(i);
                                    }

                                    reader.ReadMessageEnd();
                                }

                                continue;
                            }
                            case 40:
                            {
                                RequireLv = reader.ReadInt32();
                                continue;
                            }
                            case 50:
                            {
// Platform strings are not packed: each field-6 occurrence adds one interned string. Two
// occurrences therefore give a two-item list in read order.
var s = string.Intern(reader.ReadString())
                                ;
                                tmpPlatform.Add(s);
                                continue;
                            }
                            case 58:
                            {
// Channel works the same way as Platform, one string per field-7 occurrence.
var s = string.Intern(reader.ReadString())
                                ;
                                tmpChannel.Add(s);
                                continue;
                            }
                            case 64:
                            {
                                // The three times are read as raw int64 values with no unit
                                // conversion or range check here, and absent ones stay 0.
                                PlayCreateTime = reader.ReadInt64();
                                continue;
                            }
                            case 72:
                            {
                                StartTime = reader.ReadInt64();
                                continue;
                            }
                            case 80:
                            {
                                EndTime = reader.ReadInt64();
                                continue;
                            }
                            default:
                            {
                                reader.SkipLastField();
                                continue;
                            }
                        }
                    }

                    // When no matching fields are present, each list becomes an empty array rather
                    // than null.
                    ServerList = firstShow.ToArray();
                    Platform = tmpPlatform.ToArray();
                    Channel = tmpChannel.ToArray();
                }
            }
        }
    }
}
