/*
 * Extends the GYN patient message with OB fields: fetus number, BBT, estimated due date and two
 * gestational-age values. The base GYN fields and these extra ones share one dictionary tagged
 * PatientOBInfo. Every extra field is optional in both directions, written only when non-null and
 * read only when its tag is present.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
	/// <summary>
	/// 产科病人信息消息
	/// </summary>
	internal class ReportPatientOBInfoMessage : ReportPatientGYNInfoMessage
	{
		public int? FetusNumber { get; }
		public DateTime? BBT { get; }
		public DateTime? EstimateDueDate { get; }
		public int? GestationalAge { get; }
		public int? GestationalAgeOrigin { get; }

		/// <summary>
		/// The base call passes PatientOBInfo, so the GYN fields are written into this message's
		/// dictionary before the fields below are added.
		/// </summary>
		public ReportPatientOBInfoMessage(int? ab, string ectopic, int? gravida, DateTime? lmp, int? para
			, int? fetusNumber, DateTime? bbt, DateTime? estimateDueDate, int? gestationalAge
			, int? gestationalAgeOrigin) : base(ab, ectopic, gravida, lmp, para, ReportTags.PatientOBInfo)
		{
			if (fetusNumber != null)
			{
				FetusNumber = fetusNumber;
				AddMessage(ReportTags.FetusNumber, new IntegerElement(fetusNumber.Value));
			}
			if (gestationalAge != null)
			{
				GestationalAge = gestationalAge;
				AddMessage(ReportTags.GestationalAge, new IntegerElement(gestationalAge.Value));
			}
			if (gestationalAgeOrigin != null)
			{
				GestationalAgeOrigin = gestationalAgeOrigin;
				AddMessage(ReportTags.GestationalAgeOrigin, new IntegerElement(gestationalAgeOrigin.Value));
			}
			if (bbt != null)
			{
				BBT = bbt;
				AddMessage(ReportTags.BBT, new DateTimeElement(bbt.Value));
			}
			if (estimateDueDate != null)
			{
				EstimateDueDate = estimateDueDate;
				AddMessage(ReportTags.EstimateDueDate, new DateTimeElement(estimateDueDate.Value));
			}
		}

		/// <summary>
		/// base(message) restores the GYN fields first, and then the OB-only fields are read from
		/// the same dictionary.
		/// </summary>
		protected ReportPatientOBInfoMessage(Message message) : base(message)
		{
			if (HasTag(ReportTags.FetusNumber))
			{
				FetusNumber = GetElement<IntegerElement>(ReportTags.FetusNumber).Value;
			}
			if (HasTag(ReportTags.BBT))
			{
				BBT = GetElement<DateTimeElement>(ReportTags.BBT).Value;
			}
			if (HasTag(ReportTags.EstimateDueDate))
			{
				EstimateDueDate = GetElement<DateTimeElement>(ReportTags.EstimateDueDate).Value;
			}
			if (HasTag(ReportTags.GestationalAge))
			{
				GestationalAge = GetElement<IntegerElement>(ReportTags.GestationalAge).Value;
			}
			if (HasTag(ReportTags.GestationalAgeOrigin))
			{
				GestationalAgeOrigin = GetElement<IntegerElement>(ReportTags.GestationalAgeOrigin).Value;
			}
		}

		/// <summary>
		/// The new keyword hides the base Convert, which checks for PatientGYNInfo and would return
		/// null for an OB message. Calls must go through this type to get an OB instance.
		/// </summary>
		public new static ReportPatientOBInfoMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.PatientOBInfo)
				return new ReportPatientOBInfoMessage(message);
			return null;
		}
	}
}
