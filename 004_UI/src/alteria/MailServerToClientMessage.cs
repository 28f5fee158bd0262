/*
 * Holds mail-related messages that are converted to and from the tagged protobuf-style stream.
 * MailTitleExtraInfo is the container: besides a template number and unique id, it carries a
 * repeated list of title arguments, a string-to-string map of titles and up to five optional
 * nested detail messages. One of those nested messages is MailTitleArkExtraInfo from this file,
 * while MultiLangMailData is a separate flat message of four strings. Every Encode skips
 * default-valued fields, every Decode resets the instance and then fills it from tags until
 * ReadTag returns 0, and Reset clears to the same state.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	/// <summary>
	/// A flat nested message of three strings and two integers, written inside MailTitleExtraInfo
	/// under tag 50.
	/// </summary>
	public sealed class MailTitleArkExtraInfo : IMessage
	{
		public string avatar { get; set; } = "";
		public string banner { get; set; } = "";
		public string title { get; set; } = "";
		public int type { get; set; }
		public int mailTemplateNo { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (!string.IsNullOrEmpty(this.avatar))
			{
				writer.WriteTag(10);
				writer.WriteString(this.avatar);
			}
			if (!string.IsNullOrEmpty(this.banner))
			{
				writer.WriteTag(18);
				writer.WriteString(this.banner);
			}
			// Field 3 has no tag here: title jumps from tag 18 (field 2) to tag 34 (field 4), and
			// a field-3 tag arriving in Decode falls through to SkipLastField.
			if (!string.IsNullOrEmpty(this.title))
			{
				writer.WriteTag(34);
				writer.WriteString(this.title);
			}
			if (this.type != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(this.type);
			}
			if (this.mailTemplateNo != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt32(this.mailTemplateNo);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.avatar = "";
			this.banner = "";
			this.title = "";
			this.type = 0;
			this.mailTemplateNo = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 10:
						this.avatar = reader.ReadString();
						break;
					case 18:
						this.banner = reader.ReadString();
						break;
					case 34:
						this.title = reader.ReadString();
						break;
					case 40:
						this.type = reader.ReadInt32();
						break;
					case 48:
						this.mailTemplateNo = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.avatar = "";
			this.banner = "";
			this.title = "";
			this.type = 0;
			this.mailTemplateNo = 0;
		}
	}

	public sealed class MailTitleExtraInfo : IMessage
	{
		public int mailTemplateNo { get; set; }

		/// <summary>
		/// The collections have private setters and are created once, so Decode and Reset empty
		/// them with Clear and callers always see the same instances.
		/// </summary>
		public List<string> titleArgs { get; private set; } = new()
		{ };

		public Dictionary<string, string> multiLangTitles { get; private set; } = new()
		{ };

		public long uniqueId { get; set; }
		public MailArenaReportExtraInfo arenaInfo { get; set; }
		public MailTitleArkExtraInfo arkExtraInfo { get; set; }
		public MailRouteExtraInfo routeExtraInfo { get; set; }
		public MailTransportExtraInfo transportExtraInfo { get; set; }
		public MailGvGExtraInfo gvgExtraInfo { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (this.mailTemplateNo != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(this.mailTemplateNo);
			}
			// Each list element gets its own tag 18, in list order. An empty list writes nothing
			// and three arguments write three tag-string pairs, which Decode appends back in the
			// same order.
			foreach (string current in this.titleArgs)
			{
				writer.WriteTag(18);
				writer.WriteString(current);
			}
			// Each map entry is written as its own nested message under tag 26, with the key as
			// field 1 (tag 10) and the value as field 2 (tag 18). For example, key "en" with value
			// "Hi" becomes tag 26, message start, tag 10 "en", tag 18 "Hi", message end.
			foreach (KeyValuePair<string, string> current2 in this.multiLangTitles)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				// An empty key or value is left out of the entry, and Decode starts both at "", so
				// such an entry still round-trips.
				if (current2.Key != "")
				{
					writer.WriteTag(10);
					writer.WriteString(current2.Key);
				}
				if (current2.Value != "")
				{
					writer.WriteTag(18);
					writer.WriteString(current2.Value);
				}
				writer.WriteMessageEnd();
			}
			if (this.uniqueId != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(this.uniqueId);
			}
			if (this.arenaInfo != null)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (this.arenaInfo != null)
				{
					this.arenaInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (this.arkExtraInfo != null)
			{
				writer.WriteTag(50);
				writer.WriteMessageStart();
				if (this.arkExtraInfo != null)
				{
					this.arkExtraInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (this.routeExtraInfo != null)
			{
				writer.WriteTag(58);
				writer.WriteMessageStart();
				if (this.routeExtraInfo != null)
				{
					this.routeExtraInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (this.transportExtraInfo != null)
			{
				writer.WriteTag(66);
				writer.WriteMessageStart();
				if (this.transportExtraInfo != null)
				{
					this.transportExtraInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (this.gvgExtraInfo != null)
			{
				writer.WriteTag(74);
				writer.WriteMessageStart();
				if (this.gvgExtraInfo != null)
				{
					this.gvgExtraInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.mailTemplateNo = 0;
			// Clearing before reading means the repeated and map tags rebuild the collections
			// rather than adding to their earlier contents.
			this.titleArgs.Clear();
			this.multiLangTitles.Clear();
			this.uniqueId = 0L;
			this.arenaInfo = null;
			this.arkExtraInfo = null;
			this.routeExtraInfo = null;
			this.transportExtraInfo = null;
			this.gvgExtraInfo = null;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 8:
						this.mailTemplateNo = reader.ReadInt32();
						break;
					case 18:
						{
							string item = reader.ReadString();
							this.titleArgs.Add(item);
							break;
						}
					case 26:
						// Map entries are decoded inline: key and value default to "", unknown
						// subfields are skipped, and the pair is added once the entry's tags run
						// out.
						if (reader.ReadMessageStart())
						{
							string key = "";
							string value = "";
							uint num2;
							while ((num2 = reader.ReadTag()) != 0u)
							{
								if (num2 != 10u)
								{
									if (num2 != 18u)
									{
										reader.SkipLastField();
									}
									else
									{
										value = reader.ReadString();
									}
								}
								else
								{
									key = reader.ReadString();
								}
							}
							// Dictionary.Add throws on a key already present, so two entries with
							// the same key in one stream make Decode throw instead of keeping
							// either value.
							this.multiLangTitles.Add(key, value);
							reader.ReadMessageEnd(false);
						}
						break;
					case 32:
						this.uniqueId = reader.ReadInt64();
						break;
					// Each nested detail is replaced by a fresh object whenever its tag appears,
					// so a second occurrence discards the first rather than merging with it. A
					// false ReadMessageStart leaves that fresh object undecoded.
					case 42:
						this.arenaInfo = new MailArenaReportExtraInfo();
						if (reader.ReadMessageStart())
						{
							this.arenaInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 50:
						this.arkExtraInfo = new MailTitleArkExtraInfo();
						if (reader.ReadMessageStart())
						{
							this.arkExtraInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 58:
						this.routeExtraInfo = new MailRouteExtraInfo();
						if (reader.ReadMessageStart())
						{
							this.routeExtraInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 66:
						this.transportExtraInfo = new MailTransportExtraInfo();
						if (reader.ReadMessageStart())
						{
							this.transportExtraInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 74:
						this.gvgExtraInfo = new MailGvGExtraInfo();
						if (reader.ReadMessageStart())
						{
							this.gvgExtraInfo.Decode(reader);
							reader.ReadMessageEnd(false);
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
			this.mailTemplateNo = 0;
			this.titleArgs.Clear();
			this.multiLangTitles.Clear();
			this.uniqueId = 0L;
			this.arenaInfo = null;
			this.arkExtraInfo = null;
			this.routeExtraInfo = null;
			this.transportExtraInfo = null;
			this.gvgExtraInfo = null;
		}
	}

	/// <summary>
	/// Unlike the container above, it has no nested parts: four strings on fields 1 to 4, each
	/// omitted when null or empty.
	/// </summary>
	public sealed class MultiLangMailData : IMessage
	{
		public string title { get; set; } = "";
		public string body { get; set; } = "";
		public string linkText { get; set; } = "";
		public string link { get; set; } = "";

		public void Encode(CodedOutputStream writer)
		{
			if (!string.IsNullOrEmpty(this.title))
			{
				writer.WriteTag(10);
				writer.WriteString(this.title);
			}
			if (!string.IsNullOrEmpty(this.body))
			{
				writer.WriteTag(18);
				writer.WriteString(this.body);
			}
			if (!string.IsNullOrEmpty(this.linkText))
			{
				writer.WriteTag(26);
				writer.WriteString(this.linkText);
			}
			if (!string.IsNullOrEmpty(this.link))
			{
				writer.WriteTag(34);
				writer.WriteString(this.link);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.title = "";
			this.body = "";
			this.linkText = "";
			this.link = "";
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 10:
						this.title = reader.ReadString();
						break;
					case 18:
						this.body = reader.ReadString();
						break;
					case 26:
						this.linkText = reader.ReadString();
						break;
					case 34:
						this.link = reader.ReadString();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.title = "";
			this.body = "";
			this.linkText = "";
			this.link = "";
		}
	}
}
