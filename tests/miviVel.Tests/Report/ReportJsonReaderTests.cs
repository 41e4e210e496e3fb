/*
 * Checks that the template and report JSON readers cope with bad or older input. Unreadable text
 * gives null, an element of an unknown type is dropped, and missing line widths, tag types and
 * colour alpha get values. A report that is written, read and written again gives the same JSON.
 * Most tests build a one-paragraph template with WriteTemplate, edit the JSON text by string
 * replacement and read it back with ReadParagraph, so the replacements depend on the exact text
 * the serializer writes.
 */
using System;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.JsonConverters;
using Alsaren.miviVel.Report.Shared.Models;
using Newtonsoft.Json;
using Xunit;

namespace miviVel.Tests.Report
{
    public class ReportJsonReaderTests
    {
        /// <summary>
        /// Serializes a template named T whose one paragraph the caller fills; the paragraph is
        /// created against the document and then added as its only block.
        /// </summary>
        private static string WriteTemplate(Action<Paragraph> fill)
        {
            var document = new ReportTemplateDocument { Name = "T", Author = "a" };
            var paragraph = ReportTemplateDocument.CreateElement<Paragraph>(document);
            fill(paragraph);
            document.AddBlock(paragraph);
            return new ReportTemplateJsonSerializer().GetSerializeJson(document);
        }

        private static Paragraph ReadParagraph(string json)
        {
            // Single throws unless the read template has exactly one block, so every JSON passed
            // here must hold just that paragraph.
            return (Paragraph)new ReportTemplateJsonSerializer().DeSerializeJson(json).Blocks.Single();
        }

        /// <summary>
        /// Null, text that is not JSON, and an object lacking the template's fields all read as
        /// null instead of throwing.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("Liver")]
        [InlineData("{\"Id\": \"no fields\"}")]
        public void BadTemplateJsonGivesNoDocument(string json)
        {
            Assert.Null(new ReportTemplateJsonSerializer().DeSerializeJson(json));
        }

        [Fact]
        public void BadReportJsonGivesNoReport()
        {
            // The JSON breaks off inside an array, and the reader gives null for it.
            Assert.Null(ReportJsonSerializer.Deserialize("{\"Id\": [}"));
        }

        [Fact]
        public void ElementOfUnknownTypeIsLeftOutOfItsParagraph()
        {
            var json = WriteTemplate(p =>
            {
                p.AddElement(new Space(p));
                p.AddElement(new StaticText(p) { Text = "kept" });
            });

            // The Replace matches only if the serializer writes the type name with one space after
            // the colon; it turns the Space into an element type the reader does not know.
            var paragraph = ReadParagraph(json.Replace("\"Name\": \"Space\"", "\"Name\": \"Unknown\""));

            Assert.Equal("kept", ((StaticText)paragraph.Elements.Single()).Text);
            // The kept text was written second but reads back with index 0, so indexes close up
            // over the dropped element.
            Assert.Equal(0, paragraph.Elements.Single().Index);
        }

        /// <summary>
        /// A LineWidth of 0 is filled from the tag's LineLength: 20 gives 210, 60 gives 483 and 40
        /// gives 420 for these tags. A width that is already set, 99, stays as it is.
        /// </summary>
        [Theory]
        [InlineData("PatientName", 20, 0, 210)]
        [InlineData("ReportSummary", 60, 0, 483)]
        [InlineData("ReportSummary", 40, 0, 420)]
        [InlineData("PatientName", 20, 99, 99)]
        public void InputTextWithoutLineWidthGetsOneFromItsLength(string tagId, int lineLength, double lineWidth, double expected)
        {
            var tag = ElementTag.DefaultTags.Single(t => t.Id == tagId);
            var json = WriteTemplate(p => p.AddElement(new InputText(p) { Tag = tag, LineWidth = lineWidth }));
            // Swaps the written length, which the test expects to be 5, for the row's value; if
            // the serializer wrote other text the JSON would stay unchanged.
            json = json.Replace("\"LineLength\": 5", "\"LineLength\": " + lineLength);

            Assert.Equal(expected, ((InputText)ReadParagraph(json).Elements.Single()).LineWidth);
        }

        [Theory]
        [InlineData("ReportSummary", ElementTagType.DiagnosticEntry)]
        [InlineData("PatientName", ElementTagType.General)]
        public void TagWithoutTypeFromOlderFilesGetsOne(string id, ElementTagType expected)
        {
            // A tag as written before ElementTagType existed, with only Id, Name and IsDefault.
            var json = $"{{\"Id\": \"{id}\", \"Name\": \"{id}\", \"IsDefault\": true}}";

            var tag = JsonConvert.DeserializeObject<ElementTag>(json, new ElementTagJsonConverter());

            Assert.Equal(expected, tag.ElementTagType);
            // The read tag also equals the matching default tag, so the type filled in is the one
            // DefaultTags holds.
            Assert.Equal(ElementTag.DefaultTags.Single(t => t.Id == id), tag);
        }

        [Fact]
        public void ColourWithoutAlphaIsOpaque()
        {
            var colour = JsonConvert.DeserializeObject<RTColor>("{\"R\": 10, \"G\": 20, \"B\": 30}", new RTColorJsonConverter());

            // The first RTColor argument is alpha; a missing A reads as 255.
            Assert.Equal(new RTColor(255, 10, 20, 30), colour);
        }

        [Fact]
        public void ReportReadFromJsonKeepsItsValues()
        {
            var measureTag = new MeasureTag { ModeId = "B", ItemId = "Liver", OutputId = "Length", UnitId = "cm" };
            var report = new ReportInfo();
            report.ElementValues.Add(ElementTag.CreateTime, new DateTimeElementValue(new DateTime(2024, 1, 2)));
            report.ElementValues.Add(ElementTag.ReportImages, new ImageListElementValue(new IImageElementValue[] { new FileImageValue("a.jpg") { ExamDataId = "e1" } }));
            // Indexing by FetusB before adding relies on ReportInfo already holding a measure
            // dictionary for that tag.
            report.MeasureElementValues[ElementTag.FetusB].Add(measureTag, new TextElementValue("3.2"));
            var json = ReportJsonSerializer.Serialize(report);

            var read = ReportJsonSerializer.Deserialize(json);

            // Writing the read report again gives identical JSON, so no value, image or measure
            // entry is lost or reordered.
            Assert.Equal(json, ReportJsonSerializer.Serialize(read));
            Assert.Equal("e1", read.GetAllFileImageValues().Single().ExamDataId);
            // A separate MeasureTag with the same fields finds the value, so measure lookup goes
            // by field values and not by reference.
            var copy = new MeasureTag { ModeId = "B", ItemId = "Liver", OutputId = "Length", UnitId = "cm" };
            Assert.Equal("3.2", read.MeasureElementValues[ElementTag.FetusB][copy].Value);
        }
    }
}
