/*
 * Converts several activity state records and one furniture record to and from a protobuf-style
 * tagged stream, and derives produce rewards for furniture from level config tables. Encode writes
 * scalars only when non-zero and nested messages only when non-null, in ascending tag order.
 * Decode first resets every wire field, then reads tags until ReadTag returns 0 and skips unknown
 * ones, so the result never mixes with earlier state. Dictionaries travel as repeated nested entry
 * messages with the key under tag 8 and the value under tag 16 or 18; each list item travels as
 * one nested message. Members outside Encode, Decode and Reset, such as serverBestRecords, the
 * pulled flags, union info and voteUnionIds, are touched by none of the three.
 */
using System.Collections.Generic;
using System.Net.Security;
using GARBEZO.Google.Protobuf;
using alteria;


//请勿手动编辑，数据表自动生成
namespace alteria
{	
	/// <summary>
	/// Crafting activity state. The record list goes out as field 1 and totalCount as field 2;
	/// serverBestRecords and pulled are kept in memory only.
	/// </summary>
	public sealed class ActivityCraftingData: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        // Each record becomes its own length-delimited field 1 entry (tag 10 = 1<<3 | 2), so
	        // an empty list writes nothing and the decoder rebuilds the list one item per entry.
	        foreach (ActivityCraftingRecordItem value in records)
	        {
	            writer.WriteTag(10);
	            writer.WriteMessageStart();
	            // A null record still emits an empty nested message, and Decode turns it back into
	            // a fresh default ActivityCraftingRecordItem, so null items come back as empty
	            // objects after a round trip.
	            if (value != null)
	            {
	                value.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        // Zero is skipped because Decode already starts totalCount at 0, so a count of 0 and a
	        // missing field decode the same way.
	        if (totalCount != 0)
	        {
	            writer.WriteTag(16);
	            writer.WriteInt32(totalCount);
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        // Clearing before reading makes Decode replace the contents rather than merge them;
	        // without it, decoding into a reused instance would append the new records after the
	        // old ones.
	        records.Clear();
	        totalCount = 0;
	        
	        uint tag;
	        // The loop ends when ReadTag returns 0; tags can arrive in any order because each one
	        // is dispatched by the switch.
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 10:
	                    ActivityCraftingRecordItem value10 = null;
	                    // The item is created and added even when ReadMessageStart returns false;
	                    // it then keeps its defaults and ReadMessageEnd is not called for it.
	                    value10 = new ActivityCraftingRecordItem();
	                    if (reader.ReadMessageStart())
	                    {
	                        value10.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    records.Add(value10);
	                    break;
	                case 16:
	                    totalCount = reader.ReadInt32();
	                    break;
	                default:
	                    // Tags that this class does not know are passed to SkipLastField, so a
	                    // payload with extra fields still decodes its known ones.
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Reset clears exactly the fields that Encode writes; serverBestRecords and pulled keep
	    /// their values.
	    /// </summary>
	    public void Reset()
	    {
	        records.Clear();
	        totalCount = 0;
	    }
	    
	    /// <summary>
	    /// The setter is private, so Decode and Reset clear this same list instance, and a
	    /// reference a caller already holds stays valid.
	    /// </summary>
	    public List<ActivityCraftingRecordItem> records { get; private set; } = new List<ActivityCraftingRecordItem>();
	    public int totalCount { get; set; }
	    /// <summary>
	    /// This field and pulled are not part of the wire data: Encode, Decode and Reset leave both
	    /// untouched.
	    /// </summary>
	    public List<ServerActivityCraftingBestRecordItem> serverBestRecords = new List<ServerActivityCraftingBestRecordItem>();
	    public bool pulled;
	}
	
	/// <summary>
	/// Fishing activity state. The int-to-int map weaponHeros is field 1 and finishLevel is field
	/// 2; finishLevelPlayers stays outside the wire format.
	/// </summary>
	public sealed class ActivityFishingData: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        // Every map pair is written as a nested entry with the key under tag 8 and the value
	        // under tag 16, in the dictionary's own enumeration order.
	        foreach (KeyValuePair<int, int> item in weaponHeros)
	        {
	            writer.WriteTag(10);
	            writer.WriteMessageStart();
	            // A zero key or value is left out of the entry and the decoder's defaults restore
	            // it: the pair {0, 7} travels as just value 7 and decodes back to key 0.
	            if (item.Key != default)
	            {
	                writer.WriteTag(8);
	                writer.WriteInt32(item.Key);
	            }
	            if (item.Value != default)
	            {
	                writer.WriteTag(16);
	                writer.WriteInt32(item.Value);
	            }
	            writer.WriteMessageEnd();
	        }
	        if (finishLevel != 0)
	        {
	            // Tag 16 here is field 2 of the outer message. It is separate from the value tag
	            // 16 inside each entry, because entries are read in their own inner loop.
	            writer.WriteTag(16);
	            writer.WriteInt32(finishLevel);
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        weaponHeros.Clear();
	        finishLevel = 0;
	        
	        uint tag;
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 10:
	                    if (reader.ReadMessageStart())
	                    {
	                        // Key and value start at default for each entry, so an entry that
	                        // lacks either part yields 0 for it.
	                        int Key11 = default;
	                        int Value11 = default;
	                        uint tag11;
	                        // Inside an entry, tag 8 means the key and tag 16 the value; anything
	                        // else is skipped without leaving the entry.
	                        while ((tag11 = reader.ReadTag()) != 0)
	                        {
	                            switch (tag11)
	                            {
	                                case 8:
	                                    Key11 = reader.ReadInt32();
	                                    break;
	                                case 16:
	                                    Value11 = reader.ReadInt32();
	                                    break;
	                                default:
	                                    reader.SkipLastField();
	                                    break;
	                            }
	                        }
	                        // Dictionary.Add throws ArgumentException if two entries carry the
	                        // same key, which stops the decode with the map only partly filled.
	                        weaponHeros.Add(Key11, Value11);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 16:
	                    finishLevel = reader.ReadInt32();
	                    break;
	                default:
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    public void Reset()
	    {
	        weaponHeros.Clear();
	        finishLevel = 0;
	    }
	    
	    public Dictionary<int, int> weaponHeros { get; private set; } = new Dictionary<int, int>();
	    public int finishLevel { get; set; }
	    /// <summary>
	    /// Not encoded, decoded or reset, so its contents survive both Decode and Reset.
	    /// </summary>
	    public Dictionary<int, long> finishLevelPlayers = new Dictionary<int, long>();
	}
	
	/// <summary>
	/// Ship equipment exercise state, as fields 1 to 6: challengeCount, subDatas keyed by int,
	/// optional troop info, the hasTroop flag, giftId and score.
	/// </summary>
	public sealed class ActivityShipEquipExerciseData: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        if (challengeCount != 0)
	        {
	            writer.WriteTag(8);
	            // challengeCount is a long, so it is written with WriteInt64 and read back with
	            // ReadInt64 to match.
	            writer.WriteInt64(challengeCount);
	        }
	        foreach (KeyValuePair<int, SubShipEquipExerciseData> item in subDatas)
	        {
	            writer.WriteTag(18);
	            writer.WriteMessageStart();
	            if (item.Key != default)
	            {
	                writer.WriteTag(8);
	                writer.WriteInt32(item.Key);
	            }
	            // A null map value produces an entry that holds only the key; Decode then leaves
	            // Value17 null, so the dictionary gets a null value back under that key.
	            if (item.Value != null)
	            {
	                writer.WriteTag(18);
	                writer.WriteMessageStart();
	                if (item.Value != null)
	                {
	                    item.Value.Encode(writer);
	                }
	                writer.WriteMessageEnd();
	            }
	            writer.WriteMessageEnd();
	        }
	        // Troop info is written only when it is set. When the field is missing, Decode leaves
	        // troopInfoData null after its reset.
	        if (troopInfoData != null)
	        {
	            writer.WriteTag(26);
	            writer.WriteMessageStart();
	            if (troopInfoData != null)
	            {
	                troopInfoData.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        // false is the default and is never written, so a missing field reads back as false.
	        if (hasTroop != default)
	        {
	            writer.WriteTag(32);
	            writer.WriteBool(hasTroop);
	        }
	        if (giftId != 0)
	        {
	            writer.WriteTag(40);
	            writer.WriteInt64(giftId);
	        }
	        if (score != 0)
	        {
	            writer.WriteTag(48);
	            writer.WriteInt64(score);
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        challengeCount = 0;
	        subDatas.Clear();
	        // troopInfoData is set to null rather than cleared, so a stream without field 3 drops
	        // the earlier object instead of reusing it.
	        troopInfoData = null;
	        hasTroop = default;
	        giftId = 0;
	        score = 0;
	        
	        uint tag;
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 8:
	                    challengeCount = reader.ReadInt64();
	                    break;
	                case 18:
	                    if (reader.ReadMessageStart())
	                    {
	                        int Key17 = default;
	                        SubShipEquipExerciseData Value17 = null;
	                        uint tag17;
	                        while ((tag17 = reader.ReadTag()) != 0)
	                        {
	                            switch (tag17)
	                            {
	                                case 8:
	                                    Key17 = reader.ReadInt32();
	                                    break;
	                                case 18:
	                                    // A new SubShipEquipExerciseData is built for each value
	                                    // field in an entry; if one entry held two value fields,
	                                    // only the later would remain.
	                                    Value17 = new SubShipEquipExerciseData();
	                                    if (reader.ReadMessageStart())
	                                    {
	                                        Value17.Decode(reader);
	                                        reader.ReadMessageEnd();
	                                    }
	                                    break;
	                                default:
	                                    reader.SkipLastField();
	                                    break;
	                            }
	                        }
	                        // A key that repeats across entries makes Dictionary.Add throw.
	                        subDatas.Add(Key17, Value17);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 26:
	                    // A fresh TroopInfoData replaces any earlier one, even when
	                    // ReadMessageStart returns false and the new object stays at its defaults.
	                    troopInfoData = new TroopInfoData();
	                    if (reader.ReadMessageStart())
	                    {
	                        troopInfoData.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 32:
	                    hasTroop = reader.ReadBool();
	                    break;
	                case 40:
	                    giftId = reader.ReadInt64();
	                    break;
	                case 48:
	                    score = reader.ReadInt64();
	                    break;
	                default:
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    public void Reset()
	    {
	        challengeCount = 0;
	        subDatas.Clear();
	        troopInfoData = null;
	        hasTroop = default;
	        giftId = 0;
	        score = 0;
	    }
	    
	    public long challengeCount { get; set; }
	    public Dictionary<int, SubShipEquipExerciseData> subDatas { get; private set; } = new Dictionary<int, SubShipEquipExerciseData>();
	    [MongoDB.Bson.Serialization.Attributes.BsonSerializationTargets(MongoDB.Bson.Serialization.Attributes.SerializationTargets.Event)]
	    public TroopInfoData troopInfoData { get; set; }
	    public bool hasTroop { get; set; }
	    public long giftId { get; set; }
	    public long score { get; set; }
	}
	
	/// <summary>
	/// Voyage activity state, as fields 1 to 6: landIndex, landExp keyed by int, treasureIndex, a
	/// record list, totalCount and nextIsLandAddExp. serverBestRecords and pulled are local only.
	/// </summary>
	public sealed class ActivityVoyageData: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        if (landIndex != 0)
	        {
	            writer.WriteTag(8);
	            writer.WriteInt32(landIndex);
	        }
	        // Entries use the same layout as every other message-valued map in this file: the key
	        // under tag 8 and the value as a nested message under tag 18.
	        foreach (KeyValuePair<int, ActivityVoyageLandInfo> item in landExp)
	        {
	            writer.WriteTag(18);
	            writer.WriteMessageStart();
	            if (item.Key != default)
	            {
	                writer.WriteTag(8);
	                writer.WriteInt32(item.Key);
	            }
	            if (item.Value != null)
	            {
	                writer.WriteTag(18);
	                writer.WriteMessageStart();
	                if (item.Value != null)
	                {
	                    item.Value.Encode(writer);
	                }
	                writer.WriteMessageEnd();
	            }
	            writer.WriteMessageEnd();
	        }
	        if (treasureIndex != 0)
	        {
	            writer.WriteTag(24);
	            writer.WriteInt32(treasureIndex);
	        }
	        // Records are field 4 (tag 34 = 4<<3 | 2); each item becomes its own nested message,
	        // and null items are written as empty ones.
	        foreach (ActivityVoyageRecordItem value in records)
	        {
	            writer.WriteTag(34);
	            writer.WriteMessageStart();
	            if (value != null)
	            {
	                value.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        if (totalCount != 0)
	        {
	            writer.WriteTag(40);
	            writer.WriteInt32(totalCount);
	        }
	        if (nextIsLandAddExp != 0)
	        {
	            writer.WriteTag(48);
	            writer.WriteInt32(nextIsLandAddExp);
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        landIndex = 0;
	        // Both collections are cleared in place because their setters are private; a caller
	        // holding either reference sees the new contents.
	        landExp.Clear();
	        treasureIndex = 0;
	        records.Clear();
	        totalCount = 0;
	        nextIsLandAddExp = 0;
	        
	        uint tag;
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 8:
	                    landIndex = reader.ReadInt32();
	                    break;
	                case 18:
	                    if (reader.ReadMessageStart())
	                    {
	                        int Key19 = default;
	                        ActivityVoyageLandInfo Value19 = null;
	                        uint tag19;
	                        while ((tag19 = reader.ReadTag()) != 0)
	                        {
	                            switch (tag19)
	                            {
	                                case 8:
	                                    Key19 = reader.ReadInt32();
	                                    break;
	                                case 18:
	                                    Value19 = new ActivityVoyageLandInfo();
	                                    if (reader.ReadMessageStart())
	                                    {
	                                        Value19.Decode(reader);
	                                        reader.ReadMessageEnd();
	                                    }
	                                    break;
	                                default:
	                                    reader.SkipLastField();
	                                    break;
	                            }
	                        }
	                        // A land key that repeats in the stream makes Dictionary.Add throw.
	                        landExp.Add(Key19, Value19);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 24:
	                    treasureIndex = reader.ReadInt32();
	                    break;
	                case 34:
	                    ActivityVoyageRecordItem value34 = null;
	                    // Each tag 34 field appends one record, so the list keeps the order of the
	                    // stream.
	                    value34 = new ActivityVoyageRecordItem();
	                    if (reader.ReadMessageStart())
	                    {
	                        value34.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    records.Add(value34);
	                    break;
	                case 40:
	                    totalCount = reader.ReadInt32();
	                    break;
	                case 48:
	                    nextIsLandAddExp = reader.ReadInt32();
	                    break;
	                default:
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    public void Reset()
	    {
	        landIndex = 0;
	        landExp.Clear();
	        treasureIndex = 0;
	        records.Clear();
	        totalCount = 0;
	        nextIsLandAddExp = 0;
	    }
	    
	    public int landIndex { get; set; }
	    public Dictionary<int, ActivityVoyageLandInfo> landExp { get; private set; } = new Dictionary<int, ActivityVoyageLandInfo>();
	    public int treasureIndex { get; set; }
	    public List<ActivityVoyageRecordItem> records { get; private set; } = new List<ActivityVoyageRecordItem>();
	    public int totalCount { get; set; }
	    public int nextIsLandAddExp { get; set; }
	    /// <summary>
	    /// This list and pulled are left out of Encode, Decode and Reset, so both keep their values
	    /// across a decode.
	    /// </summary>
	    public List<ServerActivityVoyageBestRecordItem> serverBestRecords = new List<ServerActivityVoyageBestRecordItem>();
	    public bool pulled;
	}
	
	/// <summary>
	/// Donation activity state, as fields 1 to 4: dayDonateItems mapping int keys to long values,
	/// score, dailyHelpCount and totalScore. unionHelpInfo is not on the wire.
	/// </summary>
	public sealed class ActivityDonateData: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        foreach (KeyValuePair<int, long> item in dayDonateItems)
	        {
	            writer.WriteTag(10);
	            writer.WriteMessageStart();
	            if (item.Key != default)
	            {
	                writer.WriteTag(8);
	                writer.WriteInt32(item.Key);
	            }
	            if (item.Value != default)
	            {
	                writer.WriteTag(16);
	                // Map values are longs and use WriteInt64, while the keys stay 32-bit ints.
	                writer.WriteInt64(item.Value);
	            }
	            writer.WriteMessageEnd();
	        }
	        // Outer tag 16 is score. It is separate from the value tag 16 inside each
	        // dayDonateItems entry.
	        if (score != 0)
	        {
	            writer.WriteTag(16);
	            writer.WriteInt64(score);
	        }
	        if (dailyHelpCount != 0)
	        {
	            writer.WriteTag(24);
	            writer.WriteInt32(dailyHelpCount);
	        }
	        if (totalScore != 0)
	        {
	            writer.WriteTag(32);
	            writer.WriteInt64(totalScore);
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        dayDonateItems.Clear();
	        score = 0;
	        dailyHelpCount = 0;
	        totalScore = 0;
	        
	        uint tag;
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 10:
	                    if (reader.ReadMessageStart())
	                    {
	                        int Key21 = default;
	                        long Value21 = default;
	                        uint tag21;
	                        while ((tag21 = reader.ReadTag()) != 0)
	                        {
	                            switch (tag21)
	                            {
	                                case 8:
	                                    Key21 = reader.ReadInt32();
	                                    break;
	                                case 16:
	                                    Value21 = reader.ReadInt64();
	                                    break;
	                                default:
	                                    reader.SkipLastField();
	                                    break;
	                            }
	                        }
	                        // A key that repeats in the stream makes Dictionary.Add throw and
	                        // stops the decode.
	                        dayDonateItems.Add(Key21, Value21);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 16:
	                    score = reader.ReadInt64();
	                    break;
	                case 24:
	                    dailyHelpCount = reader.ReadInt32();
	                    break;
	                case 32:
	                    totalScore = reader.ReadInt64();
	                    break;
	                default:
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    public void Reset()
	    {
	        dayDonateItems.Clear();
	        score = 0;
	        dailyHelpCount = 0;
	        totalScore = 0;
	    }
	    
	    public Dictionary<int, long> dayDonateItems { get; private set; } = new Dictionary<int, long>();
	    public long score { get; set; }
	    public int dailyHelpCount { get; set; }
	    [MongoDB.Bson.Serialization.Attributes.BsonSerializationTargets(MongoDB.Bson.Serialization.Attributes.SerializationTargets.Save)]
	    public ActivityDonateUnionHelpInfo unionHelpInfo;
	    public long totalScore { get; set; }
	}
	
	/// <summary>
	/// Tavern adventure state: four int counters as fields 1 to 4 and the rewardInfos list as field
	/// 5. serverBestRecords and pulled are local only.
	/// </summary>
	public sealed class ActivityTavernAdventureData: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        // Every counter is skipped at zero, so a fresh instance with an empty reward list
	        // encodes to an empty payload.
	        if (grandPrizesNumber != 0)
	        {
	            writer.WriteTag(8);
	            writer.WriteInt32(grandPrizesNumber);
	        }
	        if (openGlassNum != 0)
	        {
	            writer.WriteTag(16);
	            writer.WriteInt32(openGlassNum);
	        }
	        if (refreshCount != 0)
	        {
	            writer.WriteTag(24);
	            writer.WriteInt32(refreshCount);
	        }
	        if (dayRefreshCount != 0)
	        {
	            writer.WriteTag(32);
	            writer.WriteInt32(dayRefreshCount);
	        }
	        foreach (ActivityTavernAdventureRewardInfo value in rewardInfos)
	        {
	            // 42 is field 5 with wire type 2 (5<<3 | 2); each reward info is written as its
	            // own nested message.
	            writer.WriteTag(42);
	            writer.WriteMessageStart();
	            if (value != null)
	            {
	                value.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        grandPrizesNumber = 0;
	        openGlassNum = 0;
	        refreshCount = 0;
	        dayRefreshCount = 0;
	        rewardInfos.Clear();
	        
	        uint tag;
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 8:
	                    grandPrizesNumber = reader.ReadInt32();
	                    break;
	                case 16:
	                    openGlassNum = reader.ReadInt32();
	                    break;
	                case 24:
	                    refreshCount = reader.ReadInt32();
	                    break;
	                case 32:
	                    dayRefreshCount = reader.ReadInt32();
	                    break;
	                case 42:
	                    ActivityTavernAdventureRewardInfo value57 = null;
	                    // A new reward info is appended for each tag 42, even when
	                    // ReadMessageStart returns false and the item keeps its defaults.
	                    value57 = new ActivityTavernAdventureRewardInfo();
	                    if (reader.ReadMessageStart())
	                    {
	                        value57.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    rewardInfos.Add(value57);
	                    break;
	                default:
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    public void Reset()
	    {
	        grandPrizesNumber = 0;
	        openGlassNum = 0;
	        refreshCount = 0;
	        dayRefreshCount = 0;
	        rewardInfos.Clear();
	    }
	    
	    public int grandPrizesNumber { get; set; }
	    public int openGlassNum { get; set; }
	    public int refreshCount { get; set; }
	    public int dayRefreshCount { get; set; }
	    public List<ActivityTavernAdventureRewardInfo> rewardInfos { get; private set; } = new List<ActivityTavernAdventureRewardInfo>();
	    public List<ServerActivityTavernAdventureBestRecordItem> serverBestRecords = new List<ServerActivityTavernAdventureBestRecordItem>();
	    public bool pulled;
	}
	
	/// <summary>
	/// Bounty activity state, as fields 1 to 6: playerTask keyed by int, optional unionTaskData,
	/// the daily refresh count, score, rewardRoundNum and playerRewardRefreshTime. unionData is
	/// kept outside the wire data.
	/// </summary>
	public sealed class ActivityBountyData: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        foreach (KeyValuePair<int, ActivityBountyTaskData> item in playerTask)
	        {
	            writer.WriteTag(10);
	            writer.WriteMessageStart();
	            if (item.Key != default)
	            {
	                writer.WriteTag(8);
	                writer.WriteInt32(item.Key);
	            }
	            if (item.Value != null)
	            {
	                writer.WriteTag(18);
	                writer.WriteMessageStart();
	                if (item.Value != null)
	                {
	                    item.Value.Encode(writer);
	                }
	                writer.WriteMessageEnd();
	            }
	            writer.WriteMessageEnd();
	        }
	        // Outer tag 18 carries unionTaskData. The same number inside a playerTask entry means
	        // that entry's value, and the two cannot mix because each entry is read in its own
	        // loop.
	        if (unionTaskData != null)
	        {
	            writer.WriteTag(18);
	            writer.WriteMessageStart();
	            if (unionTaskData != null)
	            {
	                unionTaskData.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        if (playerTaskDailyRefresh != 0)
	        {
	            writer.WriteTag(24);
	            writer.WriteInt32(playerTaskDailyRefresh);
	        }
	        if (score != 0)
	        {
	            writer.WriteTag(32);
	            writer.WriteInt64(score);
	        }
	        if (rewardRoundNum != 0)
	        {
	            writer.WriteTag(40);
	            writer.WriteInt64(rewardRoundNum);
	        }
	        // playerRewardRefreshTime is a long; zero counts as unset and is not written.
	        if (playerRewardRefreshTime != 0)
	        {
	            writer.WriteTag(48);
	            writer.WriteInt64(playerRewardRefreshTime);
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        playerTask.Clear();
	        // unionTaskData goes back to null, so when field 2 is missing the result has no union
	        // task data at all.
	        unionTaskData = null;
	        playerTaskDailyRefresh = 0;
	        score = 0;
	        rewardRoundNum = 0;
	        playerRewardRefreshTime = 0;
	        
	        uint tag;
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 10:
	                    if (reader.ReadMessageStart())
	                    {
	                        int Key23 = default;
	                        ActivityBountyTaskData Value23 = null;
	                        uint tag23;
	                        while ((tag23 = reader.ReadTag()) != 0)
	                        {
	                            switch (tag23)
	                            {
	                                case 8:
	                                    Key23 = reader.ReadInt32();
	                                    break;
	                                case 18:
	                                    Value23 = new ActivityBountyTaskData();
	                                    if (reader.ReadMessageStart())
	                                    {
	                                        Value23.Decode(reader);
	                                        reader.ReadMessageEnd();
	                                    }
	                                    break;
	                                default:
	                                    reader.SkipLastField();
	                                    break;
	                            }
	                        }
	                        // A task key that repeats across entries makes Dictionary.Add throw.
	                        playerTask.Add(Key23, Value23);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 18:
	                    // A second field 2 in the stream replaces the first object rather than
	                    // merging into it.
	                    unionTaskData = new ActivityBountyUnionTaskData();
	                    if (reader.ReadMessageStart())
	                    {
	                        unionTaskData.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 24:
	                    playerTaskDailyRefresh = reader.ReadInt32();
	                    break;
	                case 32:
	                    score = reader.ReadInt64();
	                    break;
	                case 40:
	                    rewardRoundNum = reader.ReadInt64();
	                    break;
	                case 48:
	                    playerRewardRefreshTime = reader.ReadInt64();
	                    break;
	                default:
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    public void Reset()
	    {
	        playerTask.Clear();
	        unionTaskData = null;
	        playerTaskDailyRefresh = 0;
	        score = 0;
	        rewardRoundNum = 0;
	        playerRewardRefreshTime = 0;
	    }
	    
	    public Dictionary<int, ActivityBountyTaskData> playerTask { get; private set; } = new Dictionary<int, ActivityBountyTaskData>();
	    [MongoDB.Bson.Serialization.Attributes.BsonSerializationTargets(MongoDB.Bson.Serialization.Attributes.SerializationTargets.Save)]
	    public ActivityBountyUnionData unionData;
	    public ActivityBountyUnionTaskData unionTaskData { get; set; }
	    public int playerTaskDailyRefresh { get; set; }
	    public long score { get; set; }
	    public long rewardRoundNum { get; set; }
	    public long playerRewardRefreshTime { get; set; }
	}
	
	/// <summary>
	/// Union merge activity state: only the vote info list is on the wire, as field 1. voteUnionIds
	/// is held separately.
	/// </summary>
	public sealed class ActivityUnionMergeData: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        // Each vote info becomes a nested message under tag 10; a null entry is written as an
	        // empty message and comes back as a default object.
	        foreach (UnionMergeActivityVoteInfo value in unionMergeActivityVoteInfos)
	        {
	            writer.WriteTag(10);
	            writer.WriteMessageStart();
	            if (value != null)
	            {
	                value.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        unionMergeActivityVoteInfos.Clear();
	        
	        uint tag;
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 10:
	                    UnionMergeActivityVoteInfo value26 = null;
	                    value26 = new UnionMergeActivityVoteInfo();
	                    if (reader.ReadMessageStart())
	                    {
	                        value26.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    // Items are appended in stream order onto the list that was cleared at the
	                    // start of Decode.
	                    unionMergeActivityVoteInfos.Add(value26);
	                    break;
	                default:
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    public void Reset()
	    {
	        unionMergeActivityVoteInfos.Clear();
	    }
	    
	    public List<UnionMergeActivityVoteInfo> unionMergeActivityVoteInfos { get; private set; } = new List<UnionMergeActivityVoteInfo>();
	    /// <summary>
	    /// voteUnionIds is never encoded, decoded or reset, so it keeps its contents across Decode
	    /// and Reset.
	    /// </summary>
	    [MongoDB.Bson.Serialization.Attributes.BsonSerializationTargets(MongoDB.Bson.Serialization.Attributes.SerializationTargets.Save)]
	    public HashSet<long> voteUnionIds = new HashSet<long>();
	}
	
	/// <summary>
	/// A furniture item with ID, cfgID, show, optional position and rotation, source, skinID and
	/// optional produceData as fields 1 to 8. It also has read-only helpers that derive produce
	/// rewards from config.
	/// </summary>
	public sealed class Furniture: IMessage
	{
	    public void Encode(CodedOutputStream writer)
	    {
	        if (ID != 0)
	        {
	            writer.WriteTag(8);
	            writer.WriteInt64(ID);
	        }
	        if (cfgID != 0)
	        {
	            writer.WriteTag(16);
	            writer.WriteInt32(cfgID);
	        }
	        // show is a bool, so only true is written and a missing field reads back as false.
	        if (show != default)
	        {
	            writer.WriteTag(24);
	            writer.WriteBool(show);
	        }
	        // Position and rotation are nested messages written only when set; when the stream
	        // lacks them, they decode back to null.
	        if (position != null)
	        {
	            writer.WriteTag(34);
	            writer.WriteMessageStart();
	            if (position != null)
	            {
	                position.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        if (rotation != null)
	        {
	            writer.WriteTag(42);
	            writer.WriteMessageStart();
	            if (rotation != null)
	            {
	                rotation.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        if (source != 0)
	        {
	            writer.WriteTag(48);
	            writer.WriteInt32(source);
	        }
	        if (skinID != 0)
	        {
	            writer.WriteTag(56);
	            writer.WriteInt32(skinID);
	        }
	        // produceData is field 8 (tag 66 = 8<<3 | 2). Whether it is present decides if the
	        // item counts as produce furniture.
	        if (produceData != null)
	        {
	            writer.WriteTag(66);
	            writer.WriteMessageStart();
	            if (produceData != null)
	            {
	                produceData.Encode(writer);
	            }
	            writer.WriteMessageEnd();
	        }
	        
	    }
	    
	    public void Decode(CodedInputStream reader)
	    {
	        ID = 0;
	        cfgID = 0;
	        show = default;
	        // Object fields go back to null, so a stream without field 4, 5 or 8 leaves them null
	        // instead of keeping the old objects.
	        position = null;
	        rotation = null;
	        source = 0;
	        skinID = 0;
	        produceData = null;
	        
	        uint tag;
	        while ((tag = reader.ReadTag()) != 0)
	        {
	            switch (tag)
	            {
	                case 8:
	                    ID = reader.ReadInt64();
	                    break;
	                case 16:
	                    cfgID = reader.ReadInt32();
	                    break;
	                case 24:
	                    show = reader.ReadBool();
	                    break;
	                case 34:
	                    // A new Vec3Int is created for each field 4, so if the field repeats, only
	                    // the last value is kept.
	                    position = new Vec3Int();
	                    if (reader.ReadMessageStart())
	                    {
	                        position.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 42:
	                    rotation = new Rotation();
	                    if (reader.ReadMessageStart())
	                    {
	                        rotation.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                case 48:
	                    source = reader.ReadInt32();
	                    break;
	                case 56:
	                    skinID = reader.ReadInt32();
	                    break;
	                case 66:
	                    produceData = new FurnitureProduceData();
	                    if (reader.ReadMessageStart())
	                    {
	                        produceData.Decode(reader);
	                        reader.ReadMessageEnd();
	                    }
	                    break;
	                default:
	                    reader.SkipLastField();
	                    break;
	            }
	        }
	    }
	    
	    public void Reset()
	    {
	        ID = 0;
	        cfgID = 0;
	        show = default;
	        position = null;
	        rotation = null;
	        source = 0;
	        skinID = 0;
	        produceData = null;
	    }
	    
	    // 装饰品在仓库的唯一ID
	    public long ID { get; set; }
	    // 配置id, 与商店中的直接对应
	    public int cfgID { get; set; }
	    // 该家具是否可用, 原ctor: sync
	    public bool show { get; set; }
	    // 装在背包里时是空的, 放进去时才会有数据
	    public Vec3Int position { get; set; }
	    // 装在背包里时是空的, 放进去时才会有数据
	    public Rotation rotation { get; set; }
	    // 当一个家具过期被玩家获得时的来源记录 参考 Source原ctor: default&notnull
	    public int source { get; set; }
	    // 当装饰品的cfgID不是基础ID，用来记录该装饰品是那个装饰品的皮肤
	    public int skinID { get; set; }
	    // 产出型家具的产出数据
	    public FurnitureProduceData produceData { get; set; }
	    /// <summary>
	    /// Not stored in BSON. It maps the produce level to a level config id through the
	    /// FurnitureLv table entry for cfgID. It gives 0 when there is no produce data, no table
	    /// entry, a negative level or an empty Vals list.
	    /// </summary>
	    [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
	    public int FurnitureLvCfgID
	    {
	        get
	        {
	            if (produceData == null)
	                return 0;
	
	            var produceLv = produceData.produceLv;
	            // TryGetValue leaves data null when cfgID has no entry, and the next check turns
	            // that into 0.
	            GameCommon.Cfg.CFurnitureLv.Instance.FurnitureLvMap.TryGetValue(cfgID, out var data);
	            if (data == null || produceLv < 0)
	                return 0;
	
	            var vals = data.Vals;
	            if (vals == null || vals.Count == 0)
	                return 0;
	            // Levels past the end clamp to the last entry. With Vals [101, 102, 103], level 1
	            // gives 102 and level 5 gives 103.
	            if (produceLv <= vals.Count - 1)
	                return vals[produceLv];
	            return vals[vals.Count - 1];
	        }
	    }
	    /// <summary>
	    /// Not stored in BSON. It counts the rewards accrued since produceData.receiveTs, one per
	    /// RewardTime and capped at RewardMax.
	    /// </summary>
	    [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
	    public int RewardCount
	    {
	        get
	        {
	            int furnitureLvCfgID = FurnitureLvCfgID;
	            // FurnitureLvCfgID is 0 whenever produceData is null, so this return also keeps
	            // the later produceData.receiveTs access from running without produce data.
	            if (furnitureLvCfgID <= 0)
	                return 0;
	
	            var cfg = GameCommon.Cfg.CFurnitureLv.I(furnitureLvCfgID);
	            if (cfg == null)
	                return 0;
	            // A RewardTime of zero or less would break the division below, and a RewardMax of
	            // zero or less leaves nothing to grant, so either one yields 0.
	            if (cfg.RewardTime <= 0 || cfg.RewardMax <= 0)
	                return 0;
	            // The elapsed time divided by RewardTime is truncated by the int cast and then
	            // capped. For example, 3700 elapsed with RewardTime 600 gives 6, and RewardMax 5
	            // lowers that to 5.
	            return UnityEngine.Mathf.Min((int)((GameCommon.GameTime.Time - produceData.receiveTs) / cfg.RewardTime), cfg.RewardMax);
	        }
	    }
	    /// <summary>
	    /// True exactly when produceData is set. Without it, FurnitureLvCfgID and RewardCount give
	    /// 0 and ProduceItemData gives null.
	    /// </summary>
	    [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
	    public bool IsProduceFurniture => produceData != null;
	    
	    /// <summary>
	    /// Cache behind ProduceItemData: one list instance is kept and refilled on every read of
	    /// the property.
	    /// </summary>
	    private List<EndowItemData> endowItemData;
	    [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
	    public List<EndowItemData> ProduceItemData
	    {
	        // Returns null for furniture without produce data and an empty list when no level
	        // config or reward id applies. Otherwise it returns the preview items for the config's
	        // RewardID.
	        get
	        {
	            if (produceData == null)
	                return null;
	
	            if (endowItemData == null)
	                endowItemData = new List<EndowItemData>();
	
	            // Because the list is cleared first, a list returned by an earlier read changes
	            // for its holder when the property is read again.
	            endowItemData.Clear();
	
	            int furnitureLvCfgID = FurnitureLvCfgID;
	            if (furnitureLvCfgID <= 0)
	                return endowItemData;
	
	            var cfg = GameCommon.Cfg.CFurnitureLv.I(furnitureLvCfgID);
	            // A missing config or a RewardID of zero or less means no preview, so the cleared,
	            // empty list is returned.
	            if (cfg == null || cfg.RewardID <= 0)
	                return endowItemData;
	            
	            endowItemData.AddRange(GameCommon.Endow.EndowHelper.GetPreviewEndowItems(cfg.RewardID, false));
	            return endowItemData;
	        }
	    }
	}

}
