/*
 * Holds one guide action row decoded from a nested protobuf message, exposed through sixteen
 * read-only properties: fifteen ints and the ExtraData string. The constructor resets every
 * property to its default, then reads tags until the nested message ends, assigns each known tag
 * to one property and skips any other field. A row that lacks a field therefore keeps 0, or an
 * empty string for ExtraData.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::GameCommon.Guide;

	public sealed class CGuideActionCfg : ICfgProtoBase, IGuideActionCfg
	{
		public int ID
		{
			get; private set;
		}

		public int Next
		{
			get; private set;
		}

		public int NextRound
		{
			get; private set;
		}

		public int GuideMode
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int TargatID
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int GuideType
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Mask
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int CameraTarget
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int DialogueID
		{
			get; private set;
		}

		public int TaskID
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int TipsID
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Extra
		{
			get; private set;
		}

		public string ExtraData
		{
			get; private set;
		} = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Award
		{
			get; private set;
		}

		public int BeloneRoundID
		{
			get; private set;
		}

		public int DialogueRewardID
		{
			get; private set;
		}

		public CGuideActionCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = 0;
			this.Next = 0;
			this.NextRound = 0;
			this.GuideMode = 0;
			this.TargatID = 0;
			this.GuideType = 0;
			this.Mask = 0;
			this.CameraTarget = 0;
			this.DialogueID = 0;
			this.TaskID = 0;
			this.TipsID = 0;
			this.Extra = 0;
			this.ExtraData = "";
			this.Award = 0;
			this.BeloneRoundID = 0;
			this.DialogueRewardID = 0;

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				// Tags are field number × 8 plus wire type: 8 through 128 in steps of 8 are fields
				// 1 to 16 read as varints, except field 13, whose tag 106 (13 × 8 + 2) marks a
				// length-delimited string.
				switch (tag)
				{
					case 8:
						this.ID = reader.ReadInt32();
						break;
					case 16:
						this.Next = reader.ReadInt32();
						break;
					case 24:
						this.NextRound = reader.ReadInt32();
						break;
					case 32:
						this.GuideMode = reader.ReadInt32();
						break;
					case 40:
						this.TargatID = reader.ReadInt32();
						break;
					case 48:
						this.GuideType = reader.ReadInt32();
						break;
					case 56:
						this.Mask = reader.ReadInt32();
						break;
					case 64:
						this.CameraTarget = reader.ReadInt32();
						break;
					case 72:
						this.DialogueID = reader.ReadInt32();
						break;
					case 80:
						this.TaskID = reader.ReadInt32();
						break;
					case 88:
						this.TipsID = reader.ReadInt32();
						break;
					case 96:
						this.Extra = reader.ReadInt32();
						break;
					case 106:
						// Interning makes rows with the same ExtraData text share one string
						// instance.
						this.ExtraData = string.Intern(reader.ReadString());
						break;
					case 112:
						this.Award = reader.ReadInt32();
						break;
					case 120:
						this.BeloneRoundID = reader.ReadInt32();
						break;
					// Field 16's tag, 128, takes two bytes on the wire, but ReadTag returns the
					// decoded value, so it is matched like the single-byte tags.
					case 128:
						this.DialogueRewardID = reader.ReadInt32();
						break;
					default:
						// Unknown fields are skipped rather than rejected, so data with extra
						// columns still loads.
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
