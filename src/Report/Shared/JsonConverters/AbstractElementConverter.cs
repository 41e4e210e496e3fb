/*
 * Base for the report's JSON read converters. InitializeElement copies the fields every element
 * shares (id, index, tags, alignments and margin) from a parsed JToken onto an element the
 * subclass has already built. The subclass then fills in its type-specific data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.JsonConverters
{
    public abstract class AbstractElementConverter: JsonConverter
    {
        protected void InitializeElement(IElement element, JToken jToken)
        {
            // Id, Index, Tag, HorizontalAlignment, VerticalAlignment and Margin are indexed
            // without null checks, so the token must carry them.
            element.Id = jToken["Id"].ToString();
            int index;
            // A non-integer Index leaves the element's existing value in place; the alignments
            // below behave the same way when their parse fails.
            if (int.TryParse(jToken["Index"].ToString(), out index))
            {
                element.Index = index;
            }

            var setting = new JsonSerializerSettings
            {
                Converters = new[] { new ElementTagJsonConverter() }
            };
            element.Tag = JsonConvert.DeserializeObject<ElementTag>(jToken["Tag"].ToString(), setting);
            element.MeasureTag = JsonConvert.DeserializeObject<MeasureTag>((jToken["MeasureTag"]?.ToString() ?? ""));
            HorizontalLayout horizontalLayout;
            if (HorizontalLayout.TryParse(jToken["HorizontalAlignment"].ToString(), out horizontalLayout))
            {
                element.HorizontalAlignment = horizontalLayout;
            }

            VerticalLayout verticalLayout;
            if (VerticalLayout.TryParse(jToken["VerticalAlignment"].ToString(), out verticalLayout))
            {
                element.VerticalAlignment = verticalLayout;
            }
            element.Margin = JsonConvert.DeserializeObject<RTThickness>(jToken["Margin"].ToString());
        }
    }
}
