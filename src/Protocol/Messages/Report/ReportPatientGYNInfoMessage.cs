/*
 * Holds the optional GYN fields of a patient (AB, Ectopic, Gravida, LMP, Para), writing an entry
 * only for values that are present. Reading restores a field only when its tag exists, so absent
 * fields stay null. A protected constructor accepts a tag, which lets ReportPatientOBInfoMessage
 * store these same fields inside its own PatientOBInfo message. The public constructor always uses
 * PatientGYNInfo.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
	/// <summary>
	/// 妇科患者消息
	/// </summary>
	internal class ReportPatientGYNInfoMessage : DictionaryMessage
	{
		/// <summary>
		/// 获取孕育次数
		/// </summary>
		public int? AB { get; }

		/// <summary>
		/// 获取是否宫外孕
		/// </summary>
		public string Ectopic { get; }

		/// <summary>
		/// 获取妊娠次数
		/// </summary>
		public int? Gravida { get; }

		/// <summary>
		/// 获取末次月经
		/// </summary>
		public DateTime? LMP { get; }

		/// <summary>
		/// 获取生产数
		/// </summary>
		public int? Para { get; }

		/// <summary>
		/// Used by subclasses to write the shared fields under their own outer tag. The body
		/// duplicates the public constructor below, so changes must be made to both.
		/// </summary>
		protected ReportPatientGYNInfoMessage(int? ab, string ectopic, int? gravida, DateTime? lmp
			, int? para, MessageTag tag) : base(tag)
		{
			if (ab != null)
			{
				AB = ab;
				AddMessage(ReportTags.AB, new IntegerElement(ab.Value));
			}
			// An empty string is treated like null and not written, so after a round trip Ectopic
			// comes back null rather than empty.
			if (!string.IsNullOrEmpty(ectopic))
			{
				Ectopic = ectopic;
				AddMessage(ReportTags.Ectopic, new StringElement(ectopic));
			}
			if (gravida != null)
			{
				Gravida = gravida;
				AddMessage(ReportTags.Gravida, new IntegerElement(gravida.Value));
			}
			if (lmp != null)
			{
				LMP = lmp;
				AddMessage(ReportTags.LMP, new DateTimeElement(lmp.Value));
			}
			if (para != null)
			{
				Para = para;
				AddMessage(ReportTags.Para, new IntegerElement(para.Value));
			}
		}
		

		/// <summary>
		/// Builds a standalone message tagged PatientGYNInfo. Each null argument is left out
		/// entirely rather than written as an empty entry.
		/// </summary>
		public ReportPatientGYNInfoMessage(int? ab, string ectopic, int? gravida, DateTime? lmp
			, int? para) : base(ReportTags.PatientGYNInfo)
		{
			if (ab != null)
			{
				AB = ab;
				AddMessage(ReportTags.AB, new IntegerElement(ab.Value));
			}
			if (!string.IsNullOrEmpty(ectopic))
			{
				Ectopic = ectopic;
				AddMessage(ReportTags.Ectopic, new StringElement(ectopic));
			}
			if (gravida != null)
			{
				Gravida = gravida;
				AddMessage(ReportTags.Gravida, new IntegerElement(gravida.Value));
			}
			if (lmp != null)
			{
				LMP = lmp;
				AddMessage(ReportTags.LMP, new DateTimeElement(lmp.Value));
			}
			if (para != null)
			{
				Para = para;
				AddMessage(ReportTags.Para, new IntegerElement(para.Value));
			}
		}

		/// <summary>
		/// Every field is guarded by HasTag, so a message with no entries yields an object with all
		/// properties null.
		/// </summary>
		protected ReportPatientGYNInfoMessage(Message message) : base(message)
		{
			if (HasTag(ReportTags.Ectopic))
			{
				Ectopic = GetElement<StringElement>(ReportTags.Ectopic).Value;
			}
			if (HasTag(ReportTags.AB))
			{
				AB = GetElement<IntegerElement>(ReportTags.AB).Value;
			}
			if (HasTag(ReportTags.Gravida))
			{
				Gravida = GetElement<IntegerElement>(ReportTags.Gravida).Value;
			}
			if (HasTag(ReportTags.LMP))
			{
				LMP = GetElement<DateTimeElement>(ReportTags.LMP).Value;
			}
			if (HasTag(ReportTags.Para))
			{
				Para = GetElement<IntegerElement>(ReportTags.Para).Value;
			}
		}

		/// <summary>
		/// Only PatientGYNInfo is accepted. An OB message has its own tag and its own Convert, so
		/// it is rejected here.
		/// </summary>
		public static ReportPatientGYNInfoMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.PatientGYNInfo)
				return new ReportPatientGYNInfoMessage(message);
			return null;
		}
	}
}
