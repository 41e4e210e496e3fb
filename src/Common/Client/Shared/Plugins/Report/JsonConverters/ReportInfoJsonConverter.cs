/*
 * Turns report JSON into a ReportInfo; writing does nothing. Reading loads the whole token and
 * uses the "PatientInfo" key to pick a path. JSON without that key is parsed straight into
 * ReportInfo with a fixed list of nested converters. JSON with it is a flat record, which
 * CreateReportInfo maps by hand into ElementValues. That mapping resolves the template through the
 * report template manager from AppManager and adds patient and image values only for tags the
 * template uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.JsonConverters;
using Alsaren.miviVel.Report.Shared.Models;
using ReportInfo = Alsaren.miviVel.Report.Shared.Models.ReportInfo;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.JsonConverters
{
	public class ReportInfoJsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// The whole value is loaded as a token so its keys can be inspected before choosing a
			// path, and so it can be turned back into text for a second parse.
			var jToken = JToken.ReadFrom(reader);

			// Only the presence of "PatientInfo" decides the path, not its value, so a JSON null
			// there still takes the manual mapping.
			if (jToken["PatientInfo"] == null)
			{
				var jsonSerializerSetting = new JsonSerializerSettings
				{
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
					Converters = new List<JsonConverter>
					{
						new StringEnumConverter(),
						new ReportTemplateDocumentJsonConverter(), 
						new ElementValueDictionaryJsonConverter(), 
						new ElementValueJsonConverter(), 
						new DictionaryJsonConverter<MeasureTag, TextElementValue>(), 
						new DictionaryJsonConverter<ElementTag, Dictionary<MeasureTag, TextElementValue>>()
					}
				};

				// The token is turned back into text and parsed again with its own settings, so
				// only the converters listed here take part in this parse.
				return JsonConvert.DeserializeObject<ReportInfo>(jToken.ToString(), jsonSerializerSetting);
			}
			
			return CreateReportInfo(jToken);
		}

		public override bool CanConvert(Type objectType)
		{
			// Matches ReportInfo and any type derived from it.
			return typeof(ReportInfo).IsAssignableFrom(objectType);
		}

		private ReportInfo CreateReportInfo(JToken jToken)
		{
			// Every key read with ToString on this path must be present: the JToken indexer
			// returns null for a missing key, and calling ToString on it throws.
			var reportInfo = new ReportInfo { Id = jToken["Id"].ToString() };

			var reportTemplateManager = AppManager.Instance.GetManager<IReportTemplateManager>();
			var templates = reportTemplateManager.ReportTemplates;
			var templateName = jToken["Template"].ToString();
			// Templates are matched by exact name, and the first match wins. When none matches,
			// the manager's default template is used.
			var template = templates.FirstOrDefault(t => t.Name == templateName);
			if (template == null)
			{
				template = reportTemplateManager.DefaultReportTemplate;
			}
			
			reportInfo.Template = template;
			// These identity values are added for every report, whatever tags the template holds.
			reportInfo.ElementValues.Add(ElementTag.RecordId, new TextElementValue(jToken["RecordId"].ToString()));
			reportInfo.ElementValues.Add(ElementTag.ExamId, new TextElementValue(jToken["ExamId"].ToString()));
			reportInfo.ElementValues.Add(ElementTag.CreateUserId, new TextElementValue(jToken["CreateUserId"].ToString()));

			DateTime createTime;
			DateTime updateTime;

			// A failed parse leaves the out value at DateTime.MinValue, so an unreadable time is
			// stored as MinValue rather than rejected.
			DateTime.TryParse(jToken["CreateTime"].ToString(), out createTime);
			DateTime.TryParse(jToken["UpdateTime"].ToString(), out updateTime);

			reportInfo.ElementValues.Add(ElementTag.CreateTime, new DateTimeElementValue(createTime));
			reportInfo.ElementValues.Add(ElementTag.UpdateTime, new DateTimeElementValue(updateTime));

			// Reports built on this path are always marked as local reports.
			reportInfo.ElementValues.Add(ElementTag.ReportType, new TextElementValue(ReportType.LocalReport.ToString()));

			reportInfo.ElementValues.Add(ElementTag.ReportPhysician, new TextElementValue(jToken["PerformingPhysician"].ToString()));
			// The hospital name is taken from the "Title" key.
			reportInfo.ElementValues.Add(ElementTag.HospitalName, new TextElementValue(jToken["Title"].ToString()));

			// If the default template is also null, no patient, description or image values are
			// added.
			if (template != null)
			{
				var tags = template.GetAllTags();
				// Age is 0 when patient info or birthday is missing. For example, someone born in
				// June and checked in May thirty years later gets 30 − 1 = 29.
				var patientInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientInfo>(jToken["PatientInfo"].ToString());
				// Age counts full years, so a birthday still ahead this year is not yet counted.
				var age = (patientInfo == null || patientInfo.Birthday == null) ? 0 : DateTime.Now.Year - patientInfo.Birthday.Value.Year
				          - (DateTime.Now.Month < patientInfo.Birthday.Value.Month
				             || (DateTime.Now.Month == patientInfo.Birthday.Value.Month && DateTime.Now.Day < patientInfo.Birthday.Value.Day) ? 1 : 0);

				// Gender stays an empty string when patient info or IsMale is absent.
				var gender = string.Empty;
				if (patientInfo != null)
				{
					if (patientInfo.IsMale != null)
					{
						gender = patientInfo.IsMale.Value ? "Male" : "Female";
					}
				}

				// Each template tag adds at most one value. Any tag not named in the chain below
				// goes to the final branch, where the "Images" array is parsed, but a list is
				// added only for the three image tags.
				foreach (var tag in tags)
				{
					if (tag.Equals(ElementTag.PatientId))
					{
						reportInfo.ElementValues.Add(ElementTag.PatientId, new TextElementValue(patientInfo?.PatientId));
					}
					else if (tag.Equals(ElementTag.PatientName))
					{
						reportInfo.ElementValues.Add(ElementTag.PatientName, new TextElementValue(patientInfo?.PatientName));
					}
					else if (tag.Equals(ElementTag.PatientAge))
					{
						reportInfo.ElementValues.Add(ElementTag.PatientAge, new TextElementValue(age.ToString()));
					}
					else if (tag.Equals(ElementTag.PatientGender))
					{
						reportInfo.ElementValues.Add(ElementTag.PatientGender, new TextElementValue(gender));
					}
					else if (tag.Equals(ElementTag.PatientExamDate))
					{
						DateTime examDate;
						// ExamDate is read only when the template uses that tag, and a failed
						// parse gives DateTime.MinValue.
						DateTime.TryParse(jToken["ExamDate"].ToString(), out examDate);
						reportInfo.ElementValues.Add(ElementTag.PatientExamDate, new DateTimeElementValue(examDate));
					}
					else if (tag.Equals(ElementTag.PatientLMP))
					{
						// LMP is shifted to local time; a missing patient, OB info or LMP gives
						// DateTime.MinValue.
						var lmp = patientInfo?.PatientObInfo?.LMP?.ToLocalTime() ?? DateTime.MinValue;
						reportInfo.ElementValues.Add(ElementTag.PatientLMP, new DateTimeElementValue(lmp));
					}
					else if (tag.Equals(ElementTag.PatientGA))
					{
						var gestationAge = GetGestationAge(patientInfo?.PatientObInfo);
						reportInfo.ElementValues.Add(ElementTag.PatientGA, new TextElementValue(gestationAge));
					}
					else if (tag.Equals(ElementTag.PatientEDD))
					{
						var edd = patientInfo?.PatientObInfo?.EstimateDueDate?.ToLocalTime() ?? DateTime.MinValue;
						reportInfo.ElementValues.Add(ElementTag.PatientEDD, new DateTimeElementValue(edd));
					}
					else if (tag.Equals(ElementTag.PatientPerfPhysician))
					{
						reportInfo.ElementValues.Add(ElementTag.PatientPerfPhysician, new TextElementValue(jToken["PerformingPhysician"].ToString()));
					}
					else if (tag.Equals(ElementTag.ReportDescription))
					{
						reportInfo.ElementValues.Add(ElementTag.ReportDescription, new TextElementValue(jToken["Descriptions"].ToString()));
					}
					else if (tag.Equals(ElementTag.ReportSummary))
					{
						reportInfo.ElementValues.Add(ElementTag.ReportSummary, new TextElementValue(jToken["Summaries"].ToString()));
					}
					else
					{
						var images = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ImageInfo>>(jToken["Images"].ToString());

						if (tag.Equals(ElementTag.ReportImages))
						{
							// Local and Remote images become report images and keep their
							// ExamDataId. The OB graph and worksheet lists below carry only the
							// file names.
							var imgValues = images.Where(i => i.Type == ImageType.Local || i.Type == ImageType.Remote)
							                      .Select(i => new FileImageValue(i.Name) {ExamDataId = i.ExamDataId}).ToList();

							reportInfo.ElementValues.Add(ElementTag.ReportImages, new ImageListElementValue(imgValues));
						}

						if (tag.Equals(ElementTag.ReportOBGraph))
						{
							var imgValues = images.Where(i => i.Type == ImageType.Ob).Select(i => new FileImageValue(i.Name)).ToList();

							reportInfo.ElementValues.Add(ElementTag.ReportOBGraph, new ImageListElementValue(imgValues));
						}

						if (tag.Equals(ElementTag.ReportWorkSheet))
						{
							var imgValues = images.Where(i => i.Type == ImageType.WorkSheet).Select(i => new FileImageValue(i.Name)).ToList();

							reportInfo.ElementValues.Add(ElementTag.ReportWorkSheet, new ImageListElementValue(imgValues));
						}
					}
				}
			}

			return reportInfo;
		}

		/// <summary>
		/// Splits the gestational age in days into whole weeks and leftover days with translated
		/// unit labels. For example, 45 days gives week 6 and day 3, written as 6, the Week label,
		/// 3, then the Day label. A null or zero age gives an empty string, and a zero part is left
		/// out.
		/// </summary>
		private string GetGestationAge(PatientOBInfo patientObInfo)
		{
			var fetalAge = patientObInfo?.GestationalAge;
			var result = string.Empty;

			if (fetalAge != null)
			{
				var totalDay = fetalAge.Value;
				var week = totalDay/7;
				var day = totalDay%7;

				if (week == 0 && day != 0)
				{
					result = $"{day}{TranslateHelper.Translate("Day")}";
				}
				else if (week != 0 && day == 0)
				{
					result = $"{week}{TranslateHelper.Translate("Week")}";
				}
				else if (week != 0 && day != 0)
				{
					result = $"{week}{TranslateHelper.Translate("Week")}{day}{TranslateHelper.Translate("Day")}";
				}
			}
			
			return result;
		}
	}
}
