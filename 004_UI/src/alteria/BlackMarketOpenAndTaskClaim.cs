/*
 * Defines request and acknowledgement messages for opening the black market, claiming a task by
 * config id and making a weekly claim, each hand-coded against the protobuf wire format. Each Req
 * class has a ResponseType attribute that names the Ack class answering it. Encode writes a field
 * only when it differs from its default. Decode first resets every field, then reads tags until
 * ReadTag returns 0, skipping unknown ones. Reset restores the same defaults without reading.
 */
#pragma warning disable

using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("OpenBlackMarketAck")]
	public sealed class OpenBlackMarketReq : IRequest
	{
		
		/// <summary>
		/// The request has no fields, so nothing is written and its encoded body is empty.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
		}
		
		public void Decode(CodedInputStream reader)
		{
			uint tag;
			// ReadTag returns 0 at the end of input, which ends the loop; with no known fields
			// every tag is skipped, so extra fields from a newer sender still decode.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
		}
	}

	public sealed class OpenBlackMarketAck : IResponse
	{
		public int errCode { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				// 8032 is (1004 << 3) | 0, field 1004 with varint wire type; a zero errCode is
				// omitted and decodes back as 0.
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			// Clearing first makes an absent field read as 0 even when this instance is reused for
			// a second message.
			errCode = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
						errCode = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
		}
	}

	[ResponseType("BmTaskClaimAck")]
	public sealed class BmTaskClaimReq : IRequest
	{
		public int taskCfgID { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (taskCfgID != 0)
			{
				// Tag 8 is (1 << 3) | 0, field 1 as a varint; a zero id is not sent.
				writer.WriteTag(8);
				writer.WriteInt32(taskCfgID);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			taskCfgID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						taskCfgID = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			taskCfgID = 0;
		}
	}

	public sealed class BmTaskClaimAck : IResponse
	{
		public int errCode { get; set; }
		public int taskCfgID { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (taskCfgID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(taskCfgID);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			taskCfgID = 0;
			uint tag;
			// The switch matches by tag, not position, so errCode arriving before taskCfgID, as
			// Encode writes it, still decodes.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						taskCfgID = reader.ReadInt32();
						break;
					case 8032:
						errCode = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
			taskCfgID = 0;
		}
	}

	[ResponseType("BmTaskWeekClaimAck")]
	public sealed class BmTaskWeekClaimReq : IRequest
	{
		
		public void Encode(CodedOutputStream writer)
		{
		}
		
		public void Decode(CodedInputStream reader)
		{
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
		}
	}

	public sealed class BmTaskWeekClaimAck : IResponse
	{
		public int errCode { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
						errCode = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
		}
	}


}
