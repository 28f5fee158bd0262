/*
 * Keeps per-gacha info keyed by gacha ID.
 */
using System.Collections.Generic;
using alteria;
using Framework;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class GachaData
    {
	    #region GachaInfo
	    public Dictionary<int, GachaInfo> gachaInfos = new Dictionary<int, GachaInfo>();
	    public GachaInfo GetGachaInfo(int gachaID)
	    {
		    // A missing ID gets a new GachaInfo stored at once, so later calls return that same
		    // object; SetGachaInfo overwrites by the info's own gachaID.
		    if (!gachaInfos.TryGetValue(gachaID, out var info))
		    {
			    info = new GachaInfo
			    {
				    gachaID = gachaID
			    };
			    gachaInfos.Add(gachaID, info);
		    }

		    return info;
	    }

	    public void SetGachaInfo(GachaInfo info)
	    {
		    gachaInfos[info.gachaID] = info;
	    }
	    #endregion
    }
}
