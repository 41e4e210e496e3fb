/*
 * Reads block-level report elements from JSON by switching on ElementType.Name. Image lists and
 * atlas elements are deserialized directly. Paragraphs and tables are built with no parent, filled
 * through InitializeElement, and then given children read by nested converters:
 * ElementJsonConverter for paragraph contents and ReadOnlyCellDictionaryJsonConverter for table
 * cells. Each child's Parent is pointed back at the new block, and unrecognised type names yield
 * null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Report.Shared.JsonConverters
{
    public class BlockJsonConverter : AbstractElementConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {

        }


        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The whole object is loaded into a JToken first so its ElementType can be inspected
            // before the target type is chosen.
            var jToken = JToken.ReadFrom(reader);
            var elementTypeName = jToken["ElementType"]["Name"].ToString();

            var jSetting = new JsonSerializerSettings
            {
                Converters = new[] { new ElementTagJsonConverter() }
            };

            switch (elementTypeName)
            {
                case "ImageList":
                    return JsonConvert.DeserializeObject<InputImageList>(jToken.ToString(), jSetting);
                case "AtlasElement":
                    return JsonConvert.DeserializeObject<AtlasElement>(jToken.ToString(),jSetting);
                case "Paragraph":
                    var paragraph = new Paragraph(null);
                    InitializeElement(paragraph, jToken);
                    float lineSpace;
                    if (float.TryParse(jToken["LineSpace"].ToString(), out lineSpace))
                    {
                        paragraph.LineSpace = lineSpace;
                    }

                    var settings = new JsonSerializerSettings
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                        Converters =new JsonConverter[]{new Newtonsoft.Json.Converters.StringEnumConverter(), new ElementJsonConverter() }
                    };


                    // Inline children go through ElementJsonConverter, which returns null for
                    // unknown type names.
                    var elements =JsonConvert.DeserializeObject<List<IElement>>(jToken["Elements"].ToString(),settings);

                    foreach (var element in elements)
                    {
                        // Only IInLineElemnt entries are attached; nulls and other element kinds
                        // fail the pattern match and are dropped.
                        if (element is IInLineElemnt inlineElement)
                        {
                            inlineElement.Parent = paragraph;
                            paragraph.AddElement(inlineElement);
                        }
                    }

                    return paragraph;
                case "RTTable":
                    var gird = new RTTable(null);
                    InitializeElement(gird, jToken);
                    var colDefinitions =
                        JsonConvert.DeserializeObject<List<RTColumnDefinition>>(jToken["ColumnDefinitions"].ToString());
                    var rowDefinition =
                        JsonConvert.DeserializeObject<List<RTRowDefinition>>(jToken["RowDefinitions"].ToString());

                    gird.SetColumnDefinitions(colDefinitions);
                    gird.SetRowDefinitions(rowDefinition);

                    var settings1 = new JsonSerializerSettings
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                        Converters = new[] {new ReadOnlyCellDictionaryJsonConverter()}
                    };

                    var cells =
                         JsonConvert.DeserializeObject<IReadOnlyDictionary<CellPostion, ICell>>(jToken["Cells"].ToString(),settings1);
                    // Every deserialized cell is reparented to this table before the dictionary is
                    // assigned to it.
                    foreach (var kvp in cells)
                    {
                        kvp.Value.Parent = gird;
                    }

                    // A JSON boolean token prints as True or False, so it is lower-cased into a
                    // valid JSON literal. When the key is missing an empty string is parsed
                    // instead, and a null result keeps the table's constructed AutoHide.
                    gird.AutoHide = JsonConvert.DeserializeObject<bool?>(jToken["AutoHide"]?.ToString().ToLower()??"")?? gird.AutoHide;
                    gird.Cells = cells;
                    return gird;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Claims any type assignable to IBlockElement, including the interface itself, which is
        /// how the List&lt;IBlockElement&gt; read in CellJsonConverter is routed here.
        /// </summary>
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(IBlockElement).IsAssignableFrom(objectType);
        }
    }
}
