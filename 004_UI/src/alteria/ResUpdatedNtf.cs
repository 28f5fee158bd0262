/*
 * Notification of a resource's id, count, maximum count, growth speed and growth start time, with
 * a reason string, in protobuf format. Encode omits default values, Decode resets every property
 * before reading, and Reset sets the same defaults. In both, reason goes back to an empty string
 * rather than null.
 */
using GARBEZO.Google.Protobuf;


namespace alteria
{

public sealed class ResUpdatedNtf : IMessage
{
    public int resID {
        get; 
        set; 
    }

    public long resCount {
        get; 
        set; 
    }

    public float growthSpeed {
        get; 
        set; 
    }

    public long growthStartTime {
        get; 
        set; 
    }

    public long resMaxCount {
        get; 
        set; 
    }

    /// <summary>
    /// Starts as an empty string, so a new or decoded instance shows "" rather than null unless a
    /// caller assigns null.
    /// </summary>
    public string reason { get; set; } = "";

    public void Encode(CodedOutputStream writer) {
		if (resID != default(int)) {
			writer.WriteTag(8);
			writer.WriteInt32(resID);
		}
		if (resCount != default(long)) {
			writer.WriteTag(16);
			writer.WriteInt64(resCount);
		}
		// Tag 29 is field 3 with wire type 5 (fixed 32-bit), so growthSpeed takes four bytes when
		// sent. Both 0 and -0 compare equal to the default and are dropped, while NaN is not equal
		// to 0 and is written.
		if (growthSpeed != default(float)) {
			writer.WriteTag(29);
			writer.WriteFloat(growthSpeed);
		}
		if (growthStartTime != default(long)) {
			writer.WriteTag(32);
			writer.WriteInt64(growthStartTime);
		}
		if (resMaxCount != default(long)) {
			writer.WriteTag(40);
			writer.WriteInt64(resMaxCount);
		}
		// A null reason and an empty reason are both skipped, and either one decodes as "".
		if (!string.IsNullOrEmpty(reason)) {
			writer.WriteTag(50);
			writer.WriteString(reason);
		}
    }

    public void Decode(CodedInputStream reader) {
		resID = default(int);
		resCount = default(long);
		growthSpeed = default(float);
		growthStartTime = default(long);
		resMaxCount = default(long);
		reason = "";
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        switch (tag) {
            default:
                reader.SkipLastField();
                break;
            case 8: {
                resID = reader.ReadInt32();
                break;
            }
            case 16: {
                resCount = reader.ReadInt64();
                break;
            }
            case 29: {
                growthSpeed = reader.ReadFloat();
                break;
            }
            case 32: {
                growthStartTime = reader.ReadInt64();
                break;
            }
            case 40: {
                resMaxCount = reader.ReadInt64();
                break;
            }
            case 50: {
                reason = reader.ReadString();
                break;
            }
        }
    }

    
    public void Reset() {
        resID = default(int);
	    resCount = default(long);
	    growthSpeed = default(float);
	    growthStartTime = default(long);
	    resMaxCount = default(long);
        reason = "";
    }
}
}
