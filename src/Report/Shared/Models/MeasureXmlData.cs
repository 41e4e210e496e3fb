/*
 * Builds a flat table of measurement choices from embedded XML resources, once, when the type is
 * first used; each row combines one mode, one item, one output and one unit with translated
 * descriptions. The static constructor first edits the base-type XML in place (filling output
 * units, renaming method and output elements), then loads units, their base-unit groups and the
 * English translations, and only then calls GetXmlDatas, which needs all of them. GetXmlDatas
 * walks modes through FromMode, FromItem and FromOutPut, each copying the row template from the
 * level above and adding its own fields, so siblings never share a changed instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <summary>
    /// One row of the measurement table; instances are only created inside this class through the
    /// private constructors and are exposed through XmlDatas.
    /// </summary>
    public class MeasureXmlData
    {
        public string BaseUnitId { get; set; }

        public string CategoryDescription { get; set; }

        public string CategoryId { get; set; }

        public string DefaultOutputDescriptionKey { get; set; }

        public string DefaultOutputDescriptionValue { get; set; }

        public string DefaultOutputId { get; set; }

        public string DefaultUnitDescription { get; set; }

        public string DefaultUnitId { get; set; }

        public string ItemDescription { get; set; }

        public bool ItemHasGaEdd { get; set; }

        public string ItemId { get; set; }

        public string ModeDescription { get; set; }

        public string ModeId { get; set; }

        public string OutputDescriptionKey { get; set; }

        public string OutputDescriptionValue { get; set; }

        public string OutputId { get; set; }

        public string TypeDescription { get; set; }

        public bool TypeHasGaEdd { get; set; }

        public string TypeId { get; set; }

        public string UnitDescription { get; set; }

        public string UnitId { get; set; }

        public const string CalculatorKey     = "Calculator";
        public const string DescriptionKey    = "Description";
        public const string IdKey             = "Id";
        public const string IsEnabledKey      = "IsEnabled";
        public const string ItemKey           = "Item";
        public const string NoneUnitId        = "None";
        public const string OutputKey         = "OutPut";
        public const string PlaceholderKey    = "Placeholder";
        public const string UnitKey           = "Unit";
        /// <summary>
        /// Lookup tables filled by the static constructor: translation keys to English text, base
        /// types by Id, unit elements grouped by base unit, and unit elements by unit id.
        /// </summary>
        private static readonly Dictionary<string, string>    Translator;
        private static readonly Dictionary<string, XElement>  Types;
        private static readonly ILookup<string, XElement>     UnitExGroups;
        private static readonly Dictionary<string, XElement>  UnitExs;

        static MeasureXmlData()
        {
            var baseTypes                = XDocument.Load(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ReportTemplateDesigner.Resources.MeasureBaseTypes.xml")) .Element("BaseTypes");
            Types                        = MeasureXmlDataHelper.GetElementsItem(baseTypes)                                        .ToDictionary(MeasureXmlDataHelper.GetAttributeIdValue);
            // For each item below a base type, an output whose Unit is "None" takes the unit of
            // the output with the same Id on that item's own base type; ToList collects the items
            // before SetOutputUnit edits them.
            Types                                               .Values                                                           .SelectMany(MeasureXmlDataHelper.GetDescendantsItem)         .ToList().ForEach(SetOutputUnit);
            // Child items whose Id appears in their base type's AvailableMethods are renamed to
            // MethodItem; ToArray and ToList gather every match before any rename, so renaming
            // does not disturb the walk that found them.
            MeasureXmlDataHelper.GetDescendantsItem(baseTypes).ToArray()                                                          .SelectMany(GetMethodItem)           .ToList().ForEach(x => x.Name = "MethodItem");

            // Each item copies Unit, IsEnabled and Placeholder from the first output of its base
            // type when that output has them, and an item with a Description is renamed to the
            // OutPut element name; an unknown base type Id makes Types[baseId] throw
            // KeyNotFoundException.
            foreach (var typeItem in Types.Values.SelectMany(MeasureXmlDataHelper.GetDescendantsItem))
            {
                var baseId          = MeasureXmlDataHelper.GetAttributeBaseTypeValue(typeItem);
                var output          = MeasureXmlDataHelper.GetElementsOutput(Types[baseId])             .FirstOrDefault();
                if((output != null ? MeasureXmlDataHelper.GetAttributeUnitValue       (output) : null) is string unitId       ) MeasureXmlDataHelper.SetAttributeUnit(typeItem, unitId      );
                if((output != null ? MeasureXmlDataHelper.GetAttributeIsEnabledValue  (output) : null) is string isEnabled ) typeItem.SetAttributeValue(IsEnabledKey, isEnabled);
                if((output != null ? MeasureXmlDataHelper.GetAttributePlaceholderValue(output) : null) is string placeholder  ) typeItem.SetAttributeValue(PlaceholderKey, placeholder);
                if(MeasureXmlDataHelper.GetAttributeDescriptionValue(typeItem) != null              ) typeItem.Name = OutputKey;
            }

            var measureUnitItems         = XDocument.Load(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ReportTemplateDesigner.Resources.MeasureUnits.xml")) .Elements("MeasureUnits").Elements("UnitExtension.UnitEx").ToArray();
            // Units are keyed by their unit value, so two units with the same value make
            // ToDictionary throw; a "None" entry must exist because the next line indexes it.
            UnitExs                      = measureUnitItems                                                      .ToDictionary(MeasureXmlDataHelper.GetElementUnitValue);
            UnitExs[NoneUnitId] .SetElementValue(DescriptionKey, TranslateHelper.Translate("NoUnit"));
            // Grouping by base unit lets FromOutPut list every unit that shares a base unit with
            // an output's default unit.
            UnitExGroups                 = measureUnitItems                                                                    .ToLookup(MeasureXmlDataHelper.GetElementBaseUnitValue);
            Translator                   = GetTranslator(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ReportTemplateDesigner.Resources.English.xml"));
            var measureItems             = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ReportTemplateDesigner.Resources.MeasureItems.xml");
            var measureCategories        = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ReportTemplateDesigner.Resources.MeasureItemCategory.xml");
            // This must stay last: GetXmlDatas reads Types, UnitExs, UnitExGroups and Translator,
            // which are all assigned above.
            XmlDatas                     = GetXmlDatas(measureItems, measureCategories);
        }

        private MeasureXmlData()
        {
            
        }

        /// <summary>
        /// Copies every property so each level can extend its parent's row without changing the
        /// template its siblings also copy.
        /// </summary>
        private MeasureXmlData(MeasureXmlData source)
        {
            BaseUnitId                    = source.BaseUnitId;
            CategoryDescription           = source.CategoryDescription;
            CategoryId                    = source.CategoryId;
            DefaultOutputDescriptionKey   = source.DefaultOutputDescriptionKey;
            DefaultOutputDescriptionValue = source.DefaultOutputDescriptionValue;
            DefaultOutputId               = source.DefaultOutputId;
            DefaultUnitDescription        = source.DefaultUnitDescription;
            DefaultUnitId                 = source.DefaultUnitId;
            ItemDescription               = source.ItemDescription;
            ItemHasGaEdd                  = source.ItemHasGaEdd;
            ItemId                        = source.ItemId;
            ModeDescription               = source.ModeDescription;
            ModeId                        = source.ModeId;
            OutputDescriptionKey          = source.OutputDescriptionKey;
            OutputDescriptionValue        = source.OutputDescriptionValue;
            OutputId                      = source.OutputId;
            TypeDescription               = source.TypeDescription;
            TypeHasGaEdd                  = source.TypeHasGaEdd;
            TypeId                        = source.TypeId;
            UnitDescription               = source.UnitDescription;
            UnitId                        = source.UnitId;

        }

        /// <summary>
        /// Rows repeat the mode, item and output fields once for every unit sharing the same base
        /// unit.
        /// </summary>
        public static MeasureXmlData[] XmlDatas { get; }
        
        /// <summary>
        /// Expands one item into rows: fills item, category and type fields on a copy of the mode
        /// template, picks the enabled outputs, then hands each output to FromOutPut.
        /// </summary>
        private static MeasureXmlData[] FromItem(XElement item, MeasureXmlData template, Dictionary<string, XElement> categories)
        {
            template                      = new MeasureXmlData(template)
            {
                ItemId                    = MeasureXmlDataHelper.GetAttributeIdValue(item)
            };
            var itemDescription          = MeasureXmlDataHelper.GetAttributeDescriptionValue(item) ?? template.ItemId;
            template.ItemDescription      = TryTranslate(itemDescription);
            template.ItemHasGaEdd         = HasGaEdd(item);
            // categories holds only the current mode's items (narrowed in FromMode), so an item
            // missing from its mode's category list throws KeyNotFoundException.
            template.CategoryId           = categories[template.ItemId].Attribute("Categories")?.Value;
            template.CategoryDescription  = TryTranslateMulti(template.CategoryId);
            template.TypeId               = MeasureXmlDataHelper.GetAttributeBaseTypeValue(item);
            var typeItem                 = Types[template.TypeId];
            var typeDescription          = MeasureXmlDataHelper.GetAttributeDescriptionValue(typeItem) ?? template.TypeId;
            template.TypeDescription      = TryTranslate(typeDescription);
            template.TypeHasGaEdd         = HasGaEdd(typeItem);
            // When either the item or its type has a GAEDD processor, two extra outputs with Ids
            // GA and EDD are appended after the type's own outputs.
            var gaEddItems                = template.ItemHasGaEdd || template.TypeHasGaEdd 
                ? new[] { new XElement(OutputKey, new XAttribute(IdKey, "GA")), new XElement(OutputKey, new XAttribute(IdKey, "EDD"))  }
                : Enumerable.Empty<XElement>();
            // Outputs whose IsEnabled is exactly "False" or whose Placeholder is exactly "True"
            // are dropped; the comparison is case-sensitive, so "false" keeps the output. The
            // first remaining output becomes the default; with none left, DefaultOutputId stays
            // null and no rows are produced.
            var outputs                  = MeasureXmlDataHelper.GetDescendantsOutput(typeItem)          .Concat(gaEddItems)          .Where(x => MeasureXmlDataHelper.GetAttributeIsEnabledValue(x) != bool.FalseString && MeasureXmlDataHelper.GetAttributePlaceholderValue(x) != bool.TrueString) .ToArray();
            var defaultOutput            = outputs.FirstOrDefault();
            template.DefaultOutputId      = defaultOutput !=null ? MeasureXmlDataHelper.GetAttributeIdValue(defaultOutput) : null;
            // Maps each Id to a queue of candidate descriptions in this order: the item's child
            // items, the item's outputs, then the type's child items; repeated Ids keep every
            // description in that order.
            var outputDescriptions        = MeasureXmlDataHelper.GetElementsItem(item)         .Concat(MeasureXmlDataHelper.GetDescendantsOutput(item))  .Concat(MeasureXmlDataHelper.GetElementsItem(typeItem))         .ToLookup(MeasureXmlDataHelper.GetAttributeIdValue,MeasureXmlDataHelper.GetAttributeDescriptionValue).ToDictionary(x=>x.Key,x=>new Queue<string>(x));

            // This runs before the per-output calls, so when the default output's Id has two or
            // more queued descriptions, this call takes the first and FromOutPut for that same
            // output gets the next.
            template.DefaultOutputDescriptionKey      = GetOutputDescriptionKey(outputDescriptions, template.DefaultOutputId, defaultOutput);
            template.DefaultOutputDescriptionValue    = TryTranslate(template.DefaultOutputDescriptionKey);
            return outputs.SelectMany(x => FromOutPut(x, template, outputDescriptions)).ToArray();
        }

        private static MeasureXmlData[] FromMode(XElement mode, Dictionary<string, XElement> categories)
        {
            var modeId                    = MeasureXmlDataHelper.GetAttributeIdValue(mode);
            var template                  = new MeasureXmlData
            {
                ModeId                     = modeId,
                ModeDescription            = TryTranslate(modeId)
            };
            // Narrows categories to the items listed under this mode in the category file, keyed
            // by Id; only the local is reassigned, so the caller's dictionary is untouched.
            categories                        = MeasureXmlDataHelper.GetElementsItem(categories[modeId]).ToDictionary(MeasureXmlDataHelper.GetAttributeIdValue);
            // Items are read only from the mode's Folder children.
            return mode.Elements("Folder").SelectMany(MeasureXmlDataHelper.GetElementsItem).SelectMany(x => FromItem(x, template, categories)).ToArray();
        }

        private static MeasureXmlData[] FromOutPut(XElement output, MeasureXmlData template, Dictionary<string, Queue<string>> outputDescriptions)
        {
            template                      = new MeasureXmlData(template)
            {
                OutputId                                 = MeasureXmlDataHelper.GetAttributeIdValue(output)
            };
            template.DefaultOutputDescriptionValue       = TryTranslate(template.DefaultOutputDescriptionKey);
            template.OutputDescriptionKey                = GetOutputDescriptionKey(outputDescriptions, template.OutputId, output);
            template.OutputDescriptionValue              = TryTranslate(template.OutputDescriptionKey);
            template.DefaultUnitId                       = MeasureXmlDataHelper.GetAttributeUnitValue(output);
            // The output's unit must be a key in UnitExs, otherwise this indexer throws.
            var defaultUintItem          = UnitExs[template.DefaultUnitId];
            template.DefaultUnitDescription = MeasureXmlDataHelper.GetElementDescriptionValue(defaultUintItem);
            template.BaseUnitId           = MeasureXmlDataHelper.GetElementBaseUnitValue(defaultUintItem);
            // One row per unit sharing the default unit's base unit; for example, a base unit
            // grouping three units yields three rows with the same DefaultUnitId and different
            // UnitId values.
            return UnitExGroups[template.BaseUnitId].Select(x => new MeasureXmlData(template)
            {
                UnitId                    = MeasureXmlDataHelper.GetElementUnitValue(x),
                UnitDescription           = MeasureXmlDataHelper.GetElementDescriptionValue(x)
            }).ToArray();
        }

        private static IEnumerable<XElement> GetElementsMode(System.IO.Stream categoriesStream)
        {
            return XDocument.Load(categoriesStream).Elements("Application").Elements("MeasureMode");
        }

        private static IEnumerable<XElement> GetMethodItem(XElement item)
        {
            var type             = MeasureXmlDataHelper.GetAttributeBaseTypeValue(item);
            // AvailableMethods is a semicolon list with empty entries dropped, so "A;;B;" gives A
            // and B; a missing attribute gives an empty set and no child is selected.
            var availableMethods =(Types[type].Attribute("AvailableMethods")?.Value.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries))?? Enumerable.Empty<string>();
            return MeasureXmlDataHelper.GetElementsItem(item)   .Where(x => availableMethods.Contains(MeasureXmlDataHelper.GetAttributeIdValue(x)));
        }

        /// <summary>
        /// Picks a description key for an output: a queued description for its Id first, then the
        /// output's own Description attribute, then the Id itself.
        /// </summary>
        private static string GetOutputDescriptionKey(Dictionary<string, Queue<string>> dictionary, string id, XElement output)
        {
            Queue<string> descriptions = null;
            if(id !=null) dictionary.TryGetValue(id, out descriptions);
            // A single queued description is peeked, so every later caller sees it again; with two
            // or more, Dequeue hands them out in order, e.g. a queue of "x","y" returns "x", then
            // "y" on that and every further call. A null id skips the dictionary.
            return descriptions?.Count switch { null => null, 0 => null, 1 => descriptions.Peek(), _ => descriptions.Dequeue() } ?? (output != null ? MeasureXmlDataHelper.GetAttributeDescriptionValue(output) : null) ?? id;
        }

        public static string TryTranslate(string key)
        {
            // Keys are looked up with a "Measure." prefix; when no translation exists, the bare
            // key is returned unchanged.
            return Translator.TryGetValue("Measure." + key, out var translation) ? translation : key;
        }

        public static string TryTranslateMulti(string key)
        {
            // Translates each semicolon-separated part and joins the results with "/", e.g. "A;B"
            // becomes the translation of A, a slash, then the translation of B; empty parts are
            // dropped.
            var translated = key.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(TryTranslate);
            return string.Join("/", translated);
        }

        private static Dictionary<string, string> GetTranslator(System.IO.Stream languageStream)
        {
            // When several LocaleItem elements share a key, the first in document order wins.
            return XDocument.Load(languageStream).Elements("ArrayOfLocaleItem").Elements("LocaleItem")
                .GroupBy(x => x.Attribute("key")?.Value, x => x.Value).ToDictionary(x => x.Key, x => x.First());
        }

        private static MeasureXmlData[] GetXmlDatas(System.IO.Stream measureItemsStream, System.IO.Stream categoriesStream)
        {
            // Categories are keyed by mode Id, and FromMode indexes them, so every mode in the
            // items file except "Undefined" needs a matching category mode.
            var categories = GetElementsMode(categoriesStream).ToDictionary(MeasureXmlDataHelper.GetAttributeIdValue);
            return GetElementsMode(measureItemsStream)
                .Where(x     => MeasureXmlDataHelper.GetAttributeIdValue(x) != "Undefined")
                .SelectMany(x => FromMode(x, categories))
                .ToArray();
        }

        private static bool HasGaEdd(XElement element)
        {
            // True when any Calculator child of the element has a Processor child with Id "GAEDD".
            return element.Elements(CalculatorKey).Elements("Processor").Select(MeasureXmlDataHelper.GetAttributeIdValue).Any(x => x == "GAEDD");
        }
        /// <summary>
        /// Only outputs whose Unit is "None" change; ToDictionary throws if the base type has two
        /// outputs with the same Id.
        /// </summary>
        private static void SetOutputUnit(XElement typeItem)
        {
            var baseTypeId                    = MeasureXmlDataHelper.GetAttributeBaseTypeValue(typeItem);
            var outputIdToUnitIdDictionary    = MeasureXmlDataHelper.GetElementsOutput(Types[baseTypeId])
                .ToDictionary(MeasureXmlDataHelper.GetAttributeIdValue, MeasureXmlDataHelper.GetAttributeUnitValue);
            foreach (var outputItem in MeasureXmlDataHelper.GetElementsOutput(typeItem).Where(x => MeasureXmlDataHelper.GetAttributeUnitValue(x) == NoneUnitId))
            {
                if(outputIdToUnitIdDictionary.TryGetValue(MeasureXmlDataHelper.GetAttributeIdValue(outputItem), out var newUnitId))
                {
                    MeasureXmlDataHelper.SetAttributeUnit(outputItem, newUnitId);
                }
            }
        }
    }
}
