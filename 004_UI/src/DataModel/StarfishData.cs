/*
 * MongoDB-stored counters and refresh times, plus daily sell counts keyed by long.
 */
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;

namespace DataModel
{
  [global::Bson.BsonModel]
  public class StarfishData
  {
    public long acquirerRefreshTime;
    public long fishermanRefreshTime;
    public int sellPriceMultiple;
    public int buyCountInCycle;
    public long costGoldsInCycle;
    /// <summary>
    /// Entries persist as [key, count] pairs, because the default document form needs string keys
    /// and these keys are long.
    /// </summary>
    [BsonDictionaryOptions(MongoDB.Bson.Serialization.Options.DictionaryRepresentation.ArrayOfArrays)]
    public Dictionary<long, int> todaySellCounts = new Dictionary<long, int>();
  }
}
