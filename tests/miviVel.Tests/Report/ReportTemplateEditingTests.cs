/*
 * Checks that editing through TableViewModel and its cell and paragraph view models changes the
 * underlying RTTable and document. It also checks that a merge outside the table or of a single
 * cell does nothing, and that Tab in a term text jumps between blanks. CreateTable builds the
 * shared starting point: a document with one 2 x 2 table and a view model wrapping that same
 * table.
 */
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels;
using Xunit;

namespace miviVel.Tests.Report
{
    public class ReportTemplateEditingTests
    {
        private static (ReportTemplateDocument, RTTable, TableViewModel) CreateTable()
        {
            var document = new ReportTemplateDocument { Name = "Thyroid" };
            var table = ReportTemplateDocument.CreateElement<RTTable>(document);
            table.SetCells(2, 2);
            document.AddBlock(table);
            return (document, table, new TableViewModel(table));
        }

        [Fact]
        public void EditingThroughViewModelsChangesTheTemplate()
        {
            var (document, table, tableViewModel) = CreateTable();

            // The arguments are start row, end row, start column and end column. Joining the two
            // cells of row 0 leaves 3 of the 4 cells, and positions (0,0) and (0,1) both reach the
            // one merged cell.
            tableViewModel.MergeCell(0, 0, 0, 1);
            Assert.Equal(3, table.Cells.Count);
            Assert.Same(table.GetCell(0, 1), tableViewModel.GetCell(0, 0).Element);

            // Setting Background on the table view model colours every cell of the model.
            tableViewModel.Background = RTColor.DimGray;
            Assert.All(table.Cells.Values, c => Assert.Equal(RTColor.DimGray, c.Background));

            // Splitting the model cell at (1,0) adds a row, and the view model shows the third row
            // without being rebuilt.
            table.SplitCell(table.GetCellPosition(table.GetCell(1, 0)), 1, 0);
            Assert.Equal(3, tableViewModel.RowDefinitions.Count);
            Assert.Same(table.GetCell(2, 0), tableViewModel.GetCell(2, 0).Element);
            // GetCell(2,1) returns a cell whose position spans rows 1 and 2, so the unsplit cell
            // of column 1 also covers the new row.
            Assert.Equal(new CellPostion(1, 1, 2, 1), table.GetCellPosition(table.GetCell(2, 1)));

            var cellViewModel = tableViewModel.GetCell(1, 0);
            cellViewModel.DefaultTextValue = "Left lobe";
            // Turns the default text into a paragraph in the model cell that holds one StaticText.
            cellViewModel.CreateParagraphForDefaultText();
            var paragraph = (Paragraph)table.GetCell(1, 0).Blocks.Single();
            Assert.Equal("Left lobe", ((StaticText)paragraph.Elements.Single()).Text);
            var paragraphViewModel = (ParagraphViewModel)cellViewModel.Blocks.Single();

            // Deleting the paragraph's only element removes the emptied paragraph from both the
            // model cell and its view model, and marks the table view model changed.
            paragraphViewModel.Elements.Single().Delete();
            Assert.Empty(table.GetCell(1, 0).Blocks);
            Assert.Empty(cellViewModel.Blocks);
            Assert.True(tableViewModel.IsChanged);
            Assert.Same(table, document.Blocks.Single());
        }

        /// <summary>
        /// (0,2,0,0) reaches row 2 of a table that has only two rows; (1,1,0,0) covers a single
        /// cell.
        /// </summary>
        [Theory]
        [InlineData(0, 2, 0, 0)]
        [InlineData(1, 1, 0, 0)]
        public void MergeOutsideTheTableOrOfOneCellChangesNothing(int startRow, int endRow, int startColumn, int endColumn)
        {
            var (_, table, tableViewModel) = CreateTable();

            tableViewModel.MergeCell(startRow, endRow, startColumn, endColumn);

            Assert.Equal(4, table.Cells.Count);
            Assert.Equal(4, tableViewModel.Cells.Count);
        }

        [Theory]
        [InlineData(2, 2, 7)]
        [InlineData(7, 2, 2)]
        public void TabKeyCommandSelectsTheNextBlank(int selectionStart, int selectionLength, int expectedStart)
        {
            // In "a __ b __" the blanks start at 2 and 7. From the first blank, Tab goes to the
            // second, and from the last it wraps back to the first, selecting the two underscores
            // each time.
            var term = new TermTextViewModel(new InputText(null), new TextElementValue("a __ b __"))
            {
                SelectionStart = selectionStart,
                SelectionLength = selectionLength
            };

            term.TabKeyCommand.Execute(null);

            Assert.Equal(expectedStart, term.SelectionStart);
            Assert.Equal(2, term.SelectionLength);
        }
    }
}
