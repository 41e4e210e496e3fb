/*
 * Describes a patient as a dictionary message tagged PatientInfo. Four identity strings are always
 * present, and the personal measurements are optional. The OB, GYN and UR sub-messages are nested
 * as child messages. The typed constructor writes only non-null optional values. The Message
 * constructor reads those back behind HasTag checks, and each nested child goes through its own
 * Convert.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
	/// <summary>
	/// 患者信息消息
	/// </summary>
	internal class ReportPatientInfoMessage : DictionaryMessage
	{
		public string PatientId { get; }
		public string FirstName { get; }
		public string LastName { get; }
		/// <summary>
		/// Separate from PatientId, and stored under the Identification tag.
		/// </summary>
		public string Id { get; }
		public DateTime? Birthday { get; }
		public bool? IsMale { get; }
		public float? Height { get; }
		public float? Weight { get; }
		/// <summary>
		/// Each of these three nested messages is null unless it was supplied or found among the
		/// children.
		/// </summary>
		public ReportPatientOBInfoMessage PatientObInfo { get; }
		public ReportPatientGYNInfoMessage PatientGynInfo { get; }
		public ReportPatientURInfoMessage PatientUrInfo { get; }

		public ReportPatientInfoMessage(string id, string patientId, string firstName, string lastName
			, DateTime? birthday, bool? isMale, float? height, float? weight, ReportPatientOBInfoMessage patientObInfo
			, ReportPatientGYNInfoMessage patientGynInfo, ReportPatientURInfoMessage patientUrInfo)
			: base(ReportTags.PatientInfo)
		{
			PatientId = patientId;
			FirstName = firstName;
			LastName = lastName;
			Id = id;
			// The four strings are written unconditionally, even when null, and they are read back
			// below without guards.
			AddMessage(ReportTags.PatientId, new StringElement(patientId));
			AddMessage(ReportTags.FirstName, new StringElement(firstName));
			AddMessage(ReportTags.LastName, new StringElement(lastName));
			AddMessage(ReportTags.Identification, new StringElement(id));
			if (birthday != null)
			{
				Birthday = birthday;
				AddMessage(ReportTags.Birthday, new DateTimeElement(birthday.Value));
			}
			if (isMale != null)
			{
				IsMale = isMale;
				AddMessage(ReportTags.IsMale, new BoolElement(isMale.Value));
			}
			if (height != null)
			{
				Height = height;
				AddMessage(ReportTags.Height, new FloatElement(height.Value));
			}
			if (weight != null)
			{
				Weight = weight;
				AddMessage(ReportTags.Weight, new FloatElement(weight.Value));
			}
			// Children are added in the order UR, OB, GYN and read in the order GYN, OB, UR. Each
			// is found by its own tag, so the order does not matter.
			if (patientUrInfo != null)
			{
				PatientUrInfo = patientUrInfo;
				AddMessage(patientUrInfo);
			}
			if (patientObInfo != null)
			{
				PatientObInfo = patientObInfo;
				AddMessage(patientObInfo);
			}
			if (patientGynInfo != null)
			{
				PatientGynInfo = patientGynInfo;
				AddMessage(patientGynInfo);
			}
		}

		/// <summary>
		/// Protected, so outside callers go through Convert.
		/// </summary>
		protected ReportPatientInfoMessage(Message message) : base(message)
		{
			PatientId = GetElement<StringElement>(ReportTags.PatientId).Value;
			FirstName = GetElement<StringElement>(ReportTags.FirstName).Value;
			LastName = GetElement<StringElement>(ReportTags.LastName).Value;
			Id = GetElement<StringElement>(ReportTags.Identification).Value;
			if (HasTag(ReportTags.Birthday))
			{
				Birthday = GetElement<DateTimeElement>(ReportTags.Birthday).Value;
			}
			if (HasTag(ReportTags.IsMale))
			{
				IsMale = GetElement<BoolElement>(ReportTags.IsMale).Value;
			}
			if (HasTag(ReportTags.Height))
			{
				Height = GetElement<FloatElement>(ReportTags.Height).Value;
			}
			if (HasTag(ReportTags.Weight))
			{
				Weight = GetElement<FloatElement>(ReportTags.Weight).Value;
			}
			// The child is looked up by its tag and passed to that type's Convert. The OB child is
			// found under PatientOBInfo and not under PatientGYNInfo, even though its class
			// derives from the GYN class.
			if (HasTag(ReportTags.PatientGYNInfo))
			{
				PatientGynInfo = ReportPatientGYNInfoMessage.Convert(GetMessage(ReportTags.PatientGYNInfo));
			}
			if (HasTag(ReportTags.PatientOBInfo))
			{
				PatientObInfo = ReportPatientOBInfoMessage.Convert(GetMessage(ReportTags.PatientOBInfo));
			}
			if (HasTag(ReportTags.PatientURInfo))
			{
				PatientUrInfo = ReportPatientURInfoMessage.Convert(GetMessage(ReportTags.PatientURInfo));
			}
		}

		public static ReportPatientInfoMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.PatientInfo)
				return new ReportPatientInfoMessage(message);
			return null;
		}
	}
}
