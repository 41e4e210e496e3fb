/*
 * Generates Word documents from a stored template filled with a name and a summary, saves them as
 * docx through Syncfusion DocIO and reopens them with the Open XML SDK. The checks cover body
 * text, table shape, embedded image bytes, the header, page-number fields, inverted colours and an
 * inline input image. Each test loads a fresh report from ReportTemplate.json in the output
 * folder, may change it, and passes it to GenerateAndReopen; the test then disposes the returned
 * document.
 */
using System;
using System.IO;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using miviVel.ReportGenerator;
using Syncfusion.DocIO;
using Xunit;
using Paragraph = Alsaren.miviVel.Report.Shared.Models.Paragraph;

namespace miviVel.Tests.ReportGenerator
{
    public class ReportWordDocumentManagerTests
    {
        /// <summary>
        /// The template has a header, a name line, a 2 x 2 table, an image and page numbers in
        /// the footer; the report fills in the name and the summary.
        /// </summary>
        private static ReportInfo LoadFilledReport()
        {
            // The template file must be present in the output folder under ReportGenerator; its
            // text is trimmed before reading.
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ReportGenerator", "ReportTemplate.json"));
            var reportInfo = new ReportInfo { Template = new ReportTemplateJsonSerializer().DeSerializeJson(json.Trim()) };
            reportInfo.ElementValues[ElementTag.PatientName] = new TextElementValue("Li Lei");
            reportInfo.ElementValues[ElementTag.ReportSummary] = new TextElementValue("No abnormality");
            return reportInfo;
        }

        private static WordprocessingDocument GenerateAndReopen(ReportInfo reportInfo)
        {
            // Saves the generated document into memory, closes it, rewinds the stream and opens it
            // read-only. Without the rewind, Open would start reading at the end of what was
            // written.
            var stream = new MemoryStream();
            var document = (ReportWordDocument)ReportWordDocumentManager.GetGenerateWordDocument(reportInfo);
            document.Save(stream, FormatType.Docx);
            document.Close();
            stream.Position = 0;
            return WordprocessingDocument.Open(stream, false);
        }

        [Fact]
        public void FilledReportIsSavedAsDocxWithItsTextsTableImageHeaderAndPageNumbers()
        {
            var reportInfo = LoadFilledReport();
            using (var word = GenerateAndReopen(reportInfo))
            {
                var mainPart = word.MainDocumentPart;
                var body = mainPart.Document.Body;
                // The body starts with the name line, where the label is followed directly by the
                // filled value.
                Assert.StartsWith("Name:Li Lei", body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().First().InnerText);

                var rows = body.Elements<Table>().Single().Elements<TableRow>().ToList();
                // The 2 x 2 template table stays two rows of two cells; the summary row holds the
                // label on the left and the filled text on the right.
                Assert.Equal(new[] { 2, 2 }, rows.Select(r => r.Elements<TableCell>().Count()));
                Assert.Equal("Summary", rows[1].Elements<TableCell>().First().InnerText);
                Assert.StartsWith("No abnormality", rows[1].Elements<TableCell>().Last().InnerText);

                // Blocks[2] of the template is a paragraph led by the static image, and its Source
                // bytes are what the docx must embed unchanged.
                var source = ((StaticImage)((Paragraph)reportInfo.Template.Blocks[2]).Elements[0]).Source;
                var drawing = body.Descendants<Drawing>().Single();
                var blip = drawing.Descendants<DocumentFormat.OpenXml.Drawing.Blip>().Single();
                using (var image = new MemoryStream())
                {
                    // The blip's Embed id names the image part, whose stream is copied out and
                    // compared byte for byte.
                    mainPart.GetPartById(blip.Embed.Value).GetStream().CopyTo(image);
                    Assert.Equal(source, image.ToArray());
                }

                Assert.Equal("Sunrise Hospital", mainPart.HeaderParts.Single().Header.InnerText);
                var fields = mainPart.FooterParts.Single().Footer.Descendants<SimpleField>();
                // The footer writes the page number and then the total page count as simple
                // fields, and section numbering starts at 1.
                Assert.Equal(new[] { " PAGE ", " NUMPAGES " }, fields.Select(f => f.Instruction.Value));
                Assert.Equal(1, body.GetFirstChild<SectionProperties>().GetFirstChild<PageNumberType>().Start.Value);
            }
        }

        /// <summary>
        /// An image typed into a line of text follows that line, which stays in the report.
        /// </summary>
        [Fact]
        public void TextBeforeAnInputImageStaysInTheReport()
        {
            var reportInfo = LoadFilledReport();
            var source = ((StaticImage)((Paragraph)reportInfo.Template.Blocks[2]).Elements[0]).Source;
            var paragraph = ReportTemplateDocument.CreateElement<Paragraph>(reportInfo.Template);
            // The InputImage gets a tag of its own and a fixed size; its value is the same bytes
            // as the template's static image.
            var image = new InputImage(paragraph) { Tag = new ElementTag("LiverImage", "LiverImage", false, ElementTagType.General), Width = 80, Height = 60 };
            paragraph.AddElement(new StaticText(paragraph) { Text = "Liver:" });
            paragraph.AddElement(image);
            reportInfo.Template.AddBlock(paragraph);
            reportInfo.ElementValues[image.Tag] = new BufferImageValue(source);

            using (var word = GenerateAndReopen(reportInfo))
            {
                var body = word.MainDocumentPart.Document.Body;
                // The Liver: text is still in a body paragraph, and there are two drawings: the
                // template's image and the input image.
                Assert.Contains(body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>(), p => p.InnerText.StartsWith("Liver:"));
                Assert.Equal(2, body.Descendants<Drawing>().Count());
            }
        }

        [Fact]
        public void InvertedColourTemplateGivesBlackBackgroundAndWhiteText()
        {
            var reportInfo = LoadFilledReport();
            // With InvertColor set, the page background is black and the header's single run is
            // white.
            reportInfo.Template.InvertColor = true;
            using (var word = GenerateAndReopen(reportInfo))
            {
                Assert.Equal("000000", word.MainDocumentPart.Document.DocumentBackground.Color.Value);
                var header = word.MainDocumentPart.HeaderParts.Single().Header;
                Assert.Equal("FFFFFF", header.Descendants<Run>().Single().RunProperties.Color.Val.Value);
            }
        }

        [Fact]
        public void NullReportGivesNoDocument()
        {
            // A null report gives null instead of a document.
            Assert.Null(ReportWordDocumentManager.GetGenerateWordDocument(null));
        }
    }
}
