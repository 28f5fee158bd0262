/*
 * Parses one hero equipment row from a protobuf stream into get-only fields, and resolves its
 * display name, background and icon from the item table when first needed. The constructor reads
 * ten fields, including a packed int list gathered in a pooled list, and stops at tag 0. The three
 * text properties share one loader, ReloadBaseInfo, which fills all three from CItem.I(ItemID) on
 * the first read of any of them.
 */
using System.Collections.Generic;
using GARBEZO;
using GameCommon.Pool;
using Owner = GameCommon.Cfg.CHeroEquipCfg;


namespace GameCommon.Cfg
{
    #region Class

    /// <summary>
    /// 武将装备
    /// </summary>
    public sealed class CHeroEquipCfg : ICfgProtoBase
    {
        /// <summary>
        /// Backing fields for DKBackground, DKIcon and Name. They stay null until ReloadBaseInfo
        /// runs, which sets all three together.
        /// </summary>
        private string dKBg;

        private string dKIcon;

        private string name;

        /// <summary>
        /// 装备ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 道具ID
        /// </summary>
        public int ItemID { get; }

        /// <summary>
        /// 装备部件位置,1：头盔，2：护肩，3：前腿，4：后腿，5：盔甲
        /// </summary>
        public int Part { get; }

        /// <summary>
        /// 装备兵种
        /// </summary>
        public int Soldier { get; }

        /// <summary>
        /// 装备品质ID
        /// </summary>
        public int Quality { get; }

        /// <summary>
        /// 是否允许进入分解界面
        /// </summary>
        public bool AutoLock { get; }

        /// <summary>
        /// 装备属性类型
        /// </summary>
        public int LevelData { get; }

        /// <summary>
        /// 分解回收资源比例
        /// </summary>
        public int DecomposeReturnRate { get; }

        /// <summary>
        /// 装备属性
        /// </summary>
        public IReadOnlyList<int> AttributeData { get; }

        /// <summary>
        /// 是否武将专属装备（这个是特殊的专属装备，显示跟普通的有区别）
        /// </summary>
        public bool IsSpecialEquip { get; }

        /// <summary>
        /// 装备名字
        /// </summary>
        public string Name
        {
            // The first read of Name, DKBackground or DKIcon triggers one load for all three. When
            // there is no item row they become empty strings, so the load is not repeated.
            get
            {
                if (name == null)
                {
                    ReloadBaseInfo();
                }
                return name;
            }
        }

        /// <summary>
        /// 指定品质背景，为空，使用ItemID
        /// </summary>
        public string DKBackground
        {
            get
            {
                if (dKBg == null)
                {
                    ReloadBaseInfo();
                }
                return dKBg;
            }
        }

        /// <summary>
        /// 指定道具图标，为空，使用ItemID
        /// </summary>
        public string DKIcon
        {
            get
            {
                if (dKIcon == null)
                {
                    ReloadBaseInfo();
                }
                return dKIcon;
            }
        }

        #region Method

        /// <summary>
        /// Fields 1 to 8 are varints at tags 8 to 64, with AutoLock at tag 48 read as a bool. Field
        /// 9 is a packed int list at tag 74 (9 &lt;&lt; 3 | 2), and field 10 at tag 80 is
        /// IsSpecialEquip. An absent field stays at its default.
        /// </summary>
        public CHeroEquipCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            ItemID = default;
            Part = default;
            Soldier = default;
            Quality = default;
            AutoLock = default;
            LevelData = default;
            DecomposeReturnRate = default;
            // The pooled list only gathers AttributeData while reading. The using block disposes
            // its handle when the constructor returns, on the normal return and on an exception
            // alike.
            using (ListPool<int>.Get(out List<int> _temp_AttributeData))
            {
                IsSpecialEquip = default;
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        // ToArray copies the items into a new array, so AttributeData does not
                        // share storage with the pooled list. An absent field gives an empty
                        // array.
                        AttributeData = _temp_AttributeData.ToArray();
                        return;
                    case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            ItemID = reader.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            Part = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            Soldier = reader.ReadInt32();
                            break;
                        }
                    case 40:
                        {
                            Quality = reader.ReadInt32();
                            break;
                        }
                    case 48:
                        {
                            AutoLock = reader.ReadBool();
                            break;
                        }
                    case 56:
                        {
                            LevelData = reader.ReadInt32();
                            break;
                        }
                    case 64:
                        {
                            DecomposeReturnRate = reader.ReadInt32();
                            break;
                        }
                    case 74:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // A packed field is one length-delimited block, and varints are
                                // read until its limit; a block holding 3, 5 and 7 adds three
                                // items. Later blocks for the same field append to the same list.
                                while (!reader.ReachedLimit)
                                {
                                    int AttributeData_item = reader.ReadInt32();
                                    _temp_AttributeData.Add(AttributeData_item);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 80:
                        {
                            IsSpecialEquip = reader.ReadBool();
                            break;
                        }
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
            }
        }

        /// <summary>
        /// 重加载基本信息
        /// </summary>
        private void ReloadBaseInfo()
        {
            // An ItemID of 0 or below, or one with no item row, gives three empty strings.
            // Otherwise the item row's values are copied, and if any of them is null, that
            // property loads again on its next read.
            if (ItemID > 0)
            {
                CItemCfg config = CItem.I(ItemID);
                if (config != null)
                {
                    this.dKBg = config.DKBackground;
                    this.dKIcon = config.DKIcon;
                    this.name = config.Name;
                    return;
                }
            }
            this.dKBg = "";
            this.dKIcon = "";
            this.name = "";
        }
        #endregion
    }

    #endregion

}
