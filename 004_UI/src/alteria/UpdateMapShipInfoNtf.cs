/*
 * Notification updating a ship on the map. It carries a flag, an optional ShipMapData, a troop ID,
 * int-to-int equipment durabilities, part IDs to remove and assembly part data. Encode writes
 * scalar and nested fields only when they are non-default, writes durabilities as map entries
 * under tag 34, writes removePartIds as one packed block under tag 42, and writes each assembly
 * part under tag 50. Decode resets every scalar and clears every collection before the tag loop,
 * so each call replaces the whole state. Reset sets the same defaults.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class UpdateMapShipInfoNtf : GARBEZO.Google.Protobuf.IMessage {
    
    public MapShipUpdateDataFlag flag { get; set; }

    public ShipMapData shipMapData { get; set; }

    public scg::Dictionary<int, int> equipDurabilities { get; private set; } = new scg::Dictionary<int, int>();

    public long troopId { get; set; }

    public scg::List<int> removePartIds { get; private set; } = new scg::List<int>();

    public scg::List<ShipAssemblyPartData> assemblyPartDatas { get; private set; } = new scg::List<ShipAssemblyPartData>();

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.flag != 0) {
        writer.WriteTag(8);
        writer.WriteEnum((int) flag);
      }
      if (this.shipMapData != null) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (shipMapData != null) {
          shipMapData.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (this.troopId != 0L) {
        writer.WriteTag(24);
        writer.WriteInt64(troopId);
      }
      foreach (var item in this.equipDurabilities) {
        writer.WriteTag(34);
        writer.WriteMessageStart();
        if (item.Key != default(int)) {
          writer.WriteTag(8);
          writer.WriteInt32(item.Key);
        }
        if (item.Value != default(int)) {
          writer.WriteTag(16);
          writer.WriteInt32(item.Value);
        }
        writer.WriteMessageEnd();
      }
      // The removePartIds block is written even when the list is empty, so tag 42 (field 5, 5 × 8
      // + 2) appears in every encoded message.
      writer.WriteTag(42);
      writer.WriteMessageStart();
      foreach (var item in removePartIds) {
        // IDs are written back to back without per-item tags; Decode reads them until the block's
        // limit is reached.
        writer.WriteInt32(item);
      }
      writer.WriteMessageEnd();
      foreach (var item_0 in this.assemblyPartDatas) {
        writer.WriteTag(50);
        writer.WriteMessageStart();
        if (item_0 != null) {
          item_0.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.flag = MapShipUpdateDataFlag.ShipLevel;
      this.shipMapData = null;
      this.equipDurabilities.Clear();
      this.troopId = 0L;
      this.removePartIds.Clear();
      this.assemblyPartDatas.Clear();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            flag = (MapShipUpdateDataFlag) reader.ReadEnum();
            break;
          }
          case 18: {
            // shipMapData is created before ReadMessageStart is checked, so it is non-null after
            // any tag 18.
            shipMapData = new ShipMapData();
            if (reader.ReadMessageStart()) {
              shipMapData.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 24: {
            troopId = reader.ReadInt64();
            break;
          }
          case 34: {
            // Each tag 34 carries one map entry, whose key and value default to 0 when their inner
            // tags are absent.
            if (reader.ReadMessageStart()) {
              int key0 = default(int);
              int value0 = default(int);
              uint tag2;
              while ((tag2 = reader.ReadTag()) != 0) {
                switch (tag2) {
                  case 8: {
                    key0 = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    value0 = reader.ReadInt32();
                    break;
                  }
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              // Add throws on a repeated key, so two entries for the same equipment key in one
              // message stop decoding.
              equipDurabilities.Add(key0, value0);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 42: {
            if (reader.ReadMessageStart()) {
              // Reads int32 IDs until ReachedLimit becomes true at the end of the packed block;
              // for example, a block holding 3, 7 and 12 appends those three IDs in that order.
              while (!reader.ReachedLimit) {
                var key0 = reader.ReadInt32();
                removePartIds.Add(key0);
              }
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 50: {
            ShipAssemblyPartData value0 = null;
            // An entry is appended for every tag 50, even when the nested start fails, so the list
            // count equals the number of tag 50 fields read.
            value0 = new ShipAssemblyPartData();
            if (reader.ReadMessageStart()) {
              value0.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            assemblyPartDatas.Add(value0);
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      flag = MapShipUpdateDataFlag.ShipLevel;
      shipMapData = null;
      equipDurabilities.Clear();
      troopId = 0L;
      removePartIds.Clear();
      assemblyPartDatas.Clear();
    }
  }

}

#endregion Designer generated code
