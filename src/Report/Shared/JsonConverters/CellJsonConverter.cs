/*
 * Reads a table cell from JSON, building an RTCell only when ElementType.Name is RTCell and
 * returning null for any other name. The cell is created with no parent and filled through
 * InitializeElement. Its background, borders and block children are then deserialized with their
 * own converter settings, the blocks via BlockJsonConverter. Each block is reparented to the cell
 * and added in document order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Report.Shared.JsonConverters
{
    public class CellJsonConverter : AbstractElementConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }


        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jToken = JToken.ReadFrom(reader);

            if (jToken["ElementType"]["Name"].ToString() == "RTCell")
            {
                var cell = new RTCell(null);
                InitializeElement(cell, jToken);
                var jSetting = new JsonSerializerSettings
                {
                    Converters = new List<JsonConverter> {new RTColorJsonConverter()}
                };

                // Background uses RTColorJsonConverter alone, while Borders also needs
                // StringEnumConverter so its enum values can be given as names.
                cell.Background = JsonConvert.DeserializeObject<RTColor>(jToken["Background"].ToString(), jSetting);

                var jSetting2 = new JsonSerializerSettings
                {
                    Converters = new List<JsonConverter>
                    {
                        new Newtonsoft.Json.Converters.StringEnumConverter(),
                        new RTColorJsonConverter()
                    }
                };

                cell.Borders = JsonConvert.DeserializeObject<Borders>(jToken["Borders"].ToString(), jSetting2);
                //blocks
                var jSetting3 = new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    Converters = new List<JsonConverter> { new BlockJsonConverter() }
                };

                var blocks = JsonConvert.DeserializeObject<List<IBlockElement>>(jToken["Blocks"].ToString
                (), jSetting3);
                // Every entry must be a recognised block, since an unknown type comes back null
                // and each entry is dereferenced here.
                foreach (var blockElement in blocks)
                {
                    blockElement.Parent = cell;
                    cell.AddBlock(blockElement);
                }

                return cell;
            }

            return null;
        }

        /// <summary>
        /// Covers ICell and all its implementations.
        /// </summary>
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(ICell).IsAssignableFrom(objectType);
        }
    }
}
