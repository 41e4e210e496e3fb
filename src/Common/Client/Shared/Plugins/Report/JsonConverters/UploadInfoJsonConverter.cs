/*
 * Reads upload JSON into an UploadInfo; writing does nothing. When the JSON lacks "NewReportInfo",
 * the "ReportInfo" value is moved under that key and "ReportInfo" is set to an empty string.
 * Deserializing then uses ReportInfoJsonConverter, so any ReportInfo-typed member goes through its
 * path choice.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.JsonConverters
{
	public class UploadInfoJsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var jToken = JToken.ReadFrom(reader);

			if (jToken["NewReportInfo"] == null)
			{
				// If "ReportInfo" is also missing, this indexer yields null, and "NewReportInfo"
				// is set to JSON null.
				jToken["NewReportInfo"] = jToken["ReportInfo"];
				jToken["ReportInfo"] = string.Empty;
			}
			
			var jsonSerializerSetting = new JsonSerializerSettings
			{
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
				Converters = new List<JsonConverter>
				{
					new ReportInfoJsonConverter()
				}
			};

			return JsonConvert.DeserializeObject<UploadInfo>(jToken.ToString(), jsonSerializerSetting);
		}

		public override bool CanConvert(Type objectType)
		{
			return typeof(UploadInfo).IsAssignableFrom(objectType);
		}
	}
}
