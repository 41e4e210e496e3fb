/*
 * Reads inline report elements from JSON by switching on ElementType.Name and deserializing the
 * matching concrete type with string enum, colour and tag converters; Space is read with default
 * settings. The text-entry kinds (InputText, SingleSelected and MultiSelected) then get a derived
 * LineWidth when none was stored. Unknown names return null, which the paragraph reader in
 * BlockJsonConverter skips.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Report.Shared.JsonConverters
{
    public class ElementJsonConverter : AbstractElementConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {

        }


        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jToken = JToken.ReadFrom(reader);
            // The token is serialized back to text once, so every case can hand the same JSON
            // string to JsonConvert.
            var content = jToken.ToString();
            var elementTypeName = jToken["ElementType"]["Name"].ToString();

            var jSetting = new JsonSerializerSettings
            {
                Converters = new List<JsonConverter>
                {
                    new Newtonsoft.Json.Converters.StringEnumConverter(),
                    new RTColorJsonConverter(),
                    new ElementTagJsonConverter()
                }
            };
            switch (elementTypeName)
            {
                case "Space":
                    return JsonConvert.DeserializeObject<Space>(content);
                case "Line":
                    return JsonConvert.DeserializeObject<Line>(content, jSetting);
                case "StaticImage":
                    return JsonConvert.DeserializeObject<StaticImage>(content, jSetting);
                case "InputImage":
                    return JsonConvert.DeserializeObject<InputImage>(content, jSetting);
                case "StaticText":
                    return JsonConvert.DeserializeObject<StaticText>(content, jSetting);
                case "InputText":
                    var inputText = JsonConvert.DeserializeObject<InputText>(content, jSetting);
                    SetLineWidth(inputText);
                    return inputText;
                case "SingleSelected":
                    var singleSelected = JsonConvert.DeserializeObject<SingleSelected>(content, jSetting);
                    SetLineWidth(singleSelected);
                    return singleSelected;
                case "MultiSelected":
                    var multiSelected = JsonConvert.DeserializeObject<MultiSelected>(content, jSetting);
                    SetLineWidth(multiSelected);
                    return multiSelected;
                case "DateTime":
                    return JsonConvert.DeserializeObject<DateTimeElement>(content, jSetting);
                case "PageNumber":
                    return JsonConvert.DeserializeObject<PageNumberElement>(content, jSetting);
                default:
                    return null;
            }
        }


        /// <summary>
        /// Fills LineWidth from LineLength only when no positive width is stored and a positive
        /// length exists, so a stored positive width is never overwritten.
        /// </summary>
        private void SetLineWidth(IElement element)
        {
            if (element is ITextElement textElement && textElement.LineWidth <= 0 && textElement.LineLength > 0)
            {
                // Summary and description tags longer than 46 units get a fixed width of 483. For
                // example, LineLength 50 gives 483, while LineLength 40 falls through to 40 * 10.5
                // = 420.
                if (ElementTag.ReportSummary.Equals(textElement.Tag) ||
                    ElementTag.ReportDescription.Equals(textElement.Tag))
                {
                    if (textElement.LineLength > 46)
                    {
                        textElement.LineWidth = 483;
                        return;
                    }
                }
                // Each length unit is 10.5 wide, the same factor Space uses; for example,
                // LineLength 20 gives 210.
                textElement.LineWidth = textElement.LineLength * 10.5;
            }

        }

        /// <summary>
        /// Matches IElement and every subtype, so each item of the List&lt;IElement&gt; read for a
        /// paragraph is routed here.
        /// </summary>
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(IElement).IsAssignableFrom(objectType);
        }
    }
}
