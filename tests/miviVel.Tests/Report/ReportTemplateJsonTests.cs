/*
 * Builds a template with header and footer paragraphs, static and input text, a date, a space, a
 * single choice, a merged table with a paragraph in a cell, an image list and a page number. It
 * writes the template to JSON, reads it and writes it again. Equal JSON from both writes, plus the
 * same element types in the same order, shows nothing is lost. The table checks show that parent
 * links and the owning document are restored on read.
 */
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Xunit;

namespace miviVel.Tests.Report
{
    public class ReportTemplateJsonTests
    {
        [Fact]
        public void TemplateReadFromJsonAndWrittenAgainKeepsItsElements()
        {
            var document = new ReportTemplateDocument { Name = "Abdomen", Author = "doctor", HeaderHeight = 30 };
            var header = ReportTemplateDocument.CreateElement<Paragraph>(document);
            header.AddElement(new StaticText(header) { Text = "Hospital report", FontColor = new RTColor(255, 200, 10, 10) });
            document.AddHeaderBlock(header);

            var paragraph = ReportTemplateDocument.CreateElement<Paragraph>(document);
            paragraph.AddElement(new InputText(paragraph) { Tag = ElementTag.PatientName, LineWidth = 84 });
            paragraph.AddElement(new DateTimeElement(paragraph) { Tag = ElementTag.PatientExamDate });
            paragraph.AddElement(new Space(paragraph) { SpaceUnitCount = 3 });
            paragraph.AddElement(new SingleSelected(paragraph) { Tag = ElementTag.PatientGender, LineWidth = 40, Items = { "M", "F" } });
            document.AddBlock(paragraph);

            var table = ReportTemplateDocument.CreateElement<RTTable>(document);
            table.SetCells(2, 3);
            // Joins the first two cells of row 0, so the 2 x 3 table keeps 5 cells, the count
            // checked after reading.
            table.MergeCell(0, 0, 0, 1);
            var cell = (RTCell)table.GetCell(1, 2);
            // The cell paragraph is created against the cell rather than the document, so it sits
            // inside the table.
            var cellParagraph = ReportTemplateDocument.CreateElement<Paragraph>(cell);
            cellParagraph.AddElement(new InputText(cellParagraph) { Tag = ElementTag.ReportSummary, LineWidth = 300 });
            cell.AddBlock(cellParagraph);
            document.AddBlock(table);
            document.AddBlock(new InputImageList(document) { Tag = ElementTag.ReportImages, Column = 3 });

            var footer = ReportTemplateDocument.CreateElement<Paragraph>(document);
            footer.AddElement(new PageNumberElement(footer) { PageNumberStyle = PageNumberStyle.NumberAndTotalNumber });
            document.AddFooterBlock(footer);
            // PatientName is also added to the document's tags, so the tag list takes part in the
            // round trip too.
            document.AddTag(ElementTag.PatientName);

            var serializer = new ReportTemplateJsonSerializer();
            var json = serializer.GetSerializeJson(document);
            var read = (ReportTemplateDocument)serializer.DeSerializeJson(json);

            Assert.Equal(json, serializer.GetSerializeJson(read));
            Assert.Equal(document.GetAllElements().Select(e => e.GetType()), read.GetAllElements().Select(e => e.GetType()));
            // Blocks[1] is the table, because header and footer paragraphs go to their own lists
            // and leave the body paragraph at index 0.
            var readTable = (RTTable)read.Blocks[1];
            Assert.Equal(5, readTable.Cells.Count);
            // The merged cell found at (0,1) must point back to the read table as its parent.
            Assert.Same(readTable, readTable.GetCell(0, 1).Parent);
            var summary = (InputText)((Paragraph)readTable.GetCell(1, 2).Blocks[0]).Elements[0];
            Assert.Equal(ElementTag.ReportSummary, summary.Tag);
            // The summary input, nested in a paragraph, a cell and the table, still reaches the
            // read document through its parents.
            Assert.Same(read, summary.GetReportTemplateDocument());
        }
    }
}
