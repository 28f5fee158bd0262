/*
 * Defines the request, response and notice messages for hero secret questions, hero rewards, hero
 * skill records and the hero skill trial monster. Every class uses the same scheme: Encode writes
 * only non-default fields as varint or length-delimited tag/value pairs, Decode clears every field
 * and then loops over tags, assigning the known ones and skipping the rest, and Reset restores the
 * cleared state. Each request names its response class through ResponseType. Every response writes
 * errCode first under tag 8032 (field 1004), and numbers its other fields from 1. Only
 * UpdateServerActivityHeroSkillRecordNtf nests another message, a HeroSkillRecord under tag 18.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	// C->S
	[ResponseType("AnswerHeroSecretQuestionAck")]
	public sealed class AnswerHeroSecretQuestionReq : IRequest
	{
		/// <summary>
		/// Field layout: question tag 8, select tag 16, activityId tag 24 and heroCfgId tag 32, all
		/// varints; activityId is the only 64-bit one.
		/// </summary>
		public Int32 question { get; set; }
		public Int32 select { get; set; }
		public long activityId { get; set; }
		public Int32 heroCfgId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			// A field is written only when it is non-zero. A request with select 0 therefore
			// carries no select field, and it decodes back to 0.
			if(question != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(question);
			}
			if(select != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(select);
			}
			if(activityId != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(activityId);
			}
			if(heroCfgId != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(heroCfgId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			// Resetting before the loop keeps a reused request from carrying over a field that the
			// new payload leaves out.
			question = 0;
			select = 0;
			activityId = 0;
			heroCfgId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						question = reader.ReadInt32();
						break;
					}
					case 16:
					{
						select = reader.ReadInt32();
						break;
					}
					case 24:
					{
						activityId = reader.ReadInt64();
						break;
					}
					case 32:
					{
						heroCfgId = reader.ReadInt32();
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
		
		/// <summary>
		/// Clears the same four fields Decode clears, leaving the object as a new instance would
		/// be.
		/// </summary>
		public void Reset()
		{
			question = 0;
			select = 0;
			activityId = 0;
			heroCfgId = 0;
		}
	}
	
	// S->C
	public sealed class AnswerHeroSecretQuestionAck : IResponse
	{
		/// <summary>
		/// Answer result with errCode and the question state; progress is the only 64-bit value,
		/// and answerResult is a bool written only when true.
		/// </summary>
		public Int32 errCode { get; set; }
		public bool answerResult { get; set; }
		public Int32 question { get; set; }
		public Int32 heroCfg { get; set; }
		public Int32 secretId { get; set; }
		public Int32 questionHeroCfg { get; set; }
		public long progress { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			// A false answerResult is omitted entirely, so the receiver sees false both when it
			// was sent as false and when the field never arrived.
			if(answerResult)
			{
				writer.WriteTag(8);
				writer.WriteBool(answerResult);
			}
			if(question != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(question);
			}
			if(heroCfg != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(heroCfg);
			}
			if(secretId != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(secretId);
			}
			if(questionHeroCfg != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(questionHeroCfg);
			}
			if(progress != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt64(progress);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			answerResult = false;
			question = 0;
			heroCfg = 0;
			secretId = 0;
			questionHeroCfg = 0;
			progress = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					// Here errCode has its own case, while several other responses test for 8032
					// in the default branch. Both read the same varint into errCode.
					case 8032:
					{
						errCode = reader.ReadInt32();
						break;
					}
					case 8:
					{
						answerResult = reader.ReadBool();
						break;
					}
					case 16:
					{
						question = reader.ReadInt32();
						break;
					}
					case 24:
					{
						heroCfg = reader.ReadInt32();
						break;
					}
					case 32:
					{
						secretId = reader.ReadInt32();
						break;
					}
					case 40:
					{
						questionHeroCfg = reader.ReadInt32();
						break;
					}
					case 48:
					{
						progress = reader.ReadInt64();
						break;
					}
					default:
					{
						// Any tag not listed above, including a future field, is skipped without
						// changing the decoded values.
						reader.SkipLastField();
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
			answerResult = false;
			question = 0;
			heroCfg = 0;
			secretId = 0;
			questionHeroCfg = 0;
			progress = 0;
		}
	}
	
	// S->C
	public sealed class NewHeroSecretQuestionNtf : IMessage
	{
		/// <summary>
		/// extraActivation is field 4 (tag 32), a bool dropped from the output when false, like the
		/// numeric fields are when 0.
		/// </summary>
		public Int32 question { get; set; }
		public Int32 heroCfg { get; set; }
		public Int32 secretId { get; set; }
		public bool extraActivation { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(question != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(question);
			}
			if(heroCfg != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(heroCfg);
			}
			if(secretId != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(secretId);
			}
			if(extraActivation)
			{
				writer.WriteTag(32);
				writer.WriteBool(extraActivation);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			question = 0;
			heroCfg = 0;
			secretId = 0;
			extraActivation = false;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						question = reader.ReadInt32();
						break;
					}
					case 16:
					{
						heroCfg = reader.ReadInt32();
						break;
					}
					case 24:
					{
						secretId = reader.ReadInt32();
						break;
					}
					case 32:
					{
						extraActivation = reader.ReadBool();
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
		
		public void Reset()
		{
			question = 0;
			heroCfg = 0;
			secretId = 0;
			extraActivation = false;
		}
	}
	
	// C->S
	[ResponseType("GetHeroSecretRewardAck")]
	public sealed class GetHeroSecretRewardReq : IRequest
	{
		/// <summary>
		/// The layout differs from AnswerHeroSecretQuestionReq: activityId is field 2 (tag 16)
		/// here, not field 3 (tag 24). Each class's tags must match its own peer and cannot be
		/// copied from another class.
		/// </summary>
		public Int32 rewardCfgId { get; set; }
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(rewardCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(rewardCfgId);
			}
			if(activityId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			rewardCfgId = 0;
			activityId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						rewardCfgId = reader.ReadInt32();
						break;
					}
					case 16:
					{
						activityId = reader.ReadInt64();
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
		
		public void Reset()
		{
			rewardCfgId = 0;
			activityId = 0;
		}
	}
	
	// S->C
	public sealed class GetHeroSecretRewardAck : IResponse
	{
		/// <summary>
		/// rewardStatus is a plain Int32 with no mapping in this file. A status of 0 is not
		/// transmitted and decodes as 0.
		/// </summary>
		public Int32 errCode { get; set; }
		public Int32 rewardCfgId { get; set; }
		public long progress { get; set; }
		public Int32 rewardStatus { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if(rewardCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(rewardCfgId);
			}
			if(progress != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(progress);
			}
			if(rewardStatus != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(rewardStatus);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			rewardCfgId = 0;
			progress = 0;
			rewardStatus = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					// The order of cases does not matter: each incoming tag is matched on its own,
					// whatever order the sender used.
					case 8032:
					{
						errCode = reader.ReadInt32();
						break;
					}
					case 8:
					{
						rewardCfgId = reader.ReadInt32();
						break;
					}
					case 16:
					{
						progress = reader.ReadInt64();
						break;
					}
					case 24:
					{
						rewardStatus = reader.ReadInt32();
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
		
		public void Reset()
		{
			errCode = 0;
			rewardCfgId = 0;
			progress = 0;
			rewardStatus = 0;
		}
	}
	
	// C->S
	[ResponseType("GetHeroFinalRewardAck")]
	public sealed class GetHeroFinalRewardReq : IRequest
	{
		/// <summary>
		/// Same two-field layout as GetHeroSecretRewardReq, with heroCfgId in place of rewardCfgId
		/// as field 1 (tag 8).
		/// </summary>
		public Int32 heroCfgId { get; set; }
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(heroCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(heroCfgId);
			}
			if(activityId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			heroCfgId = 0;
			activityId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						heroCfgId = reader.ReadInt32();
						break;
					}
					case 16:
					{
						activityId = reader.ReadInt64();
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
		
		public void Reset()
		{
			heroCfgId = 0;
			activityId = 0;
		}
	}
	
	// S->C
	public sealed class GetHeroFinalRewardAck : IResponse
	{
		/// <summary>
		/// Returns heroCfgId and activityId under the same field numbers the request used, after
		/// errCode.
		/// </summary>
		public Int32 errCode { get; set; }
		public Int32 heroCfgId { get; set; }
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if(heroCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(heroCfgId);
			}
			if(activityId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			heroCfgId = 0;
			activityId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						heroCfgId = reader.ReadInt32();
						break;
					}
					case 16:
					{
						activityId = reader.ReadInt64();
						break;
					}
					default:
					{
						// Tag 8032 has no case of its own here, so it reaches the default branch
						// and is read as errCode. Other unknown tags are skipped.
						if(tag == 8032)
						{
							errCode = reader.ReadInt32();
						}
						else
						{
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
			heroCfgId = 0;
			activityId = 0;
		}
	}
	
	// C->S
	[ResponseType("AddHeroQuestionAck")]
	public sealed class AddHeroQuestionReq : IRequest
	{
		/// <summary>
		/// Same layout as GetHeroFinalRewardReq: heroCfgId as field 1 and activityId as field 2.
		/// </summary>
		public Int32 heroCfgId { get; set; }
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(heroCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(heroCfgId);
			}
			if(activityId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			heroCfgId = 0;
			activityId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						heroCfgId = reader.ReadInt32();
						break;
					}
					case 16:
					{
						activityId = reader.ReadInt64();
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
		
		public void Reset()
		{
			heroCfgId = 0;
			activityId = 0;
		}
	}
	
	// S->C
	public sealed class AddHeroQuestionAck : IResponse
	{
		public Int32 errCode { get; set; }
		public Int32 heroCfgId { get; set; }
		/// <summary>
		/// questionId is field 2 (tag 16). A 0 is not sent, so an explicit 0 and a missing field
		/// both decode as 0.
		/// </summary>
		public Int32 questionId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if(heroCfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(heroCfgId);
			}
			if(questionId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(questionId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			heroCfgId = 0;
			questionId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						heroCfgId = reader.ReadInt32();
						break;
					}
					case 16:
					{
						questionId = reader.ReadInt32();
						break;
					}
					default:
					{
						if(tag == 8032)
						{
							errCode = reader.ReadInt32();
						}
						else
						{
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
			heroCfgId = 0;
			questionId = 0;
		}
	}
	
	// S->C
	public sealed class UpdateServerActivityHeroSkillRecordNtf : IMessage
	{
		public long activityId { get; set; }
		/// <summary>
		/// heroSkillRecord is a nested message under field 2 (tag 18); null means absent and is not
		/// written.
		/// </summary>
		public HeroSkillRecord heroSkillRecord { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if(heroSkillRecord != null)
			{
				writer.WriteTag(18);
				// The record's own Encode writes its fields between WriteMessageStart and
				// WriteMessageEnd, which frame them as the length-delimited body.
				writer.WriteMessageStart();
				if (heroSkillRecord != null) heroSkillRecord.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			heroSkillRecord = null;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					case 18:
					{
						// The record is created as soon as tag 18 is seen, so a present but
						// unreadable body still leaves a non-null, empty record. Its Decode runs
						// only when ReadMessageStart succeeds, and ReadMessageEnd then returns
						// reading to this message.
						heroSkillRecord = new HeroSkillRecord();
						if(reader.ReadMessageStart())
						{
							heroSkillRecord.Decode(reader);
							reader.ReadMessageEnd();
						}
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
		
		public void Reset()
		{
			activityId = 0;
			heroSkillRecord = null;
		}
	}
	
	// C->S
	[ResponseType("ClaimHeroSkillRewardAck")]
	public sealed class ClaimHeroSkillRewardReq : IRequest
	{
		/// <summary>
		/// Carries only activityId as field 1. ClaimHeroSkillRecordRewardReq has the same layout
		/// and differs only in the response class named by ResponseType.
		/// </summary>
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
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
		
		public void Reset()
		{
			activityId = 0;
		}
	}
	
	// S->C
	public sealed class ClaimHeroSkillRewardAck : IResponse
	{
		public Int32 errCode { get; set; }
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if(activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					default:
					{
						if(tag == 8032)
						{
							errCode = reader.ReadInt32();
						}
						else
						{
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
			activityId = 0;
		}
	}
	
	// C->S
	[ResponseType("ClaimHeroSkillRecordRewardAck")]
	public sealed class ClaimHeroSkillRecordRewardReq : IRequest
	{
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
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
		
		public void Reset()
		{
			activityId = 0;
		}
	}
	
	// S->C
	public sealed class ClaimHeroSkillRecordRewardAck : IResponse
	{
		public Int32 errCode { get; set; }
		public long activityId { get; set; }
		/// <summary>
		/// claimTime is a 64-bit varint at field 2 (tag 16); this class sets no unit for it.
		/// </summary>
		public long claimTime { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if(activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if(claimTime != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(claimTime);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0;
			claimTime = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					case 16:
					{
						claimTime = reader.ReadInt64();
						break;
					}
					default:
					{
						if(tag == 8032)
						{
							errCode = reader.ReadInt32();
						}
						else
						{
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
			activityId = 0;
			claimTime = 0;
		}
	}
	
	// S->C
	public sealed class FinishHeroSkillRewardNtf : IMessage
	{
		/// <summary>
		/// Both values are 64-bit IDs: activityId as field 1 (tag 8) and playerID as field 2 (tag
		/// 16).
		/// </summary>
		public long activityId { get; set; }
		public long playerID { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if(playerID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(playerID);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			playerID = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					case 16:
					{
						playerID = reader.ReadInt64();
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
		
		public void Reset()
		{
			activityId = 0;
			playerID = 0;
		}
	}
	
	// C->S
	[ResponseType("CreateHeroSkillTrialMonsterAck")]
	public sealed class CreateHeroSkillTrialMonsterReq : IRequest
	{
		public long activityId { get; set; }
		/// <summary>
		/// startTime and endTime are raw 64-bit values at tags 16 and 24, and nothing here checks
		/// their order.
		/// </summary>
		public long startTime { get; set; }
		public long endTime { get; set; }
		/// <summary>
		/// seaAreaFlag is sent as an enum varint at field 4 (tag 32), and activityCfgId as field 5
		/// (tag 40).
		/// </summary>
		public SeaAreaFlag seaAreaFlag { get; set; }
		public Int32 activityCfgId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if(startTime != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(startTime);
			}
			if(endTime != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(endTime);
			}
			// The enum is compared by its integer value, so a member whose value is 0 is omitted.
			// Decode and Reset fall back to SeaAreaFlag.None.
			if((int)seaAreaFlag != 0)
			{
				writer.WriteTag(32);
				writer.WriteEnum((int)seaAreaFlag);
			}
			if(activityCfgId != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(activityCfgId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			startTime = 0;
			endTime = 0;
			seaAreaFlag = SeaAreaFlag.None;
			activityCfgId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					case 16:
					{
						startTime = reader.ReadInt64();
						break;
					}
					case 24:
					{
						endTime = reader.ReadInt64();
						break;
					}
					case 32:
					{
						// The integer read is cast straight to SeaAreaFlag, so a value with no
						// named member still lands in the property rather than failing.
						seaAreaFlag = (SeaAreaFlag)reader.ReadEnum();
						break;
					}
					case 40:
					{
						activityCfgId = reader.ReadInt32();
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
		
		/// <summary>
		/// Resets all five fields to the same values Decode starts from, including SeaAreaFlag.None
		/// for the enum.
		/// </summary>
		public void Reset()
		{
			activityId = 0;
			startTime = 0;
			endTime = 0;
			seaAreaFlag = SeaAreaFlag.None;
			activityCfgId = 0;
		}
	}
	
	// S->C
	public sealed class CreateHeroSkillTrialMonsterAck : IResponse
	{
		/// <summary>
		/// Holds only errCode and the returned activityId (field 1, tag 8).
		/// </summary>
		public Int32 errCode { get; set; }
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer)
		{
			if(errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if(activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
		}
		
		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0;
			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch(tag)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					default:
					{
						// As in the other responses that lack a dedicated case, 8032 is caught
						// here and read as a 32-bit errCode.
						if(tag == 8032)
						{
							errCode = reader.ReadInt32();
						}
						else
						{
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		
		public void Reset()
		{
			errCode = 0;
			activityId = 0;
		}
	}
}
