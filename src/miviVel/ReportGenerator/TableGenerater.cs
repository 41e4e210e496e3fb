/*
 * Converts report-model tables, separator lines, image lists and multi-page image atlases into
 * Syncfusion DocIO Word tables. Generate first drops rows whose only content is nested tables that
 * are invalid for the report. It then builds a Word table of the remaining size, merges spans,
 * styles each cell from its anchor cell, and fills cells through ParagraphGenerater, recursive
 * Generate calls and the image-list path. Image lists and atlases share one pipeline:
 * AddImageListTable creates the grid, InflateImageListTable or DeflateImageListTable sizes it and
 * puts a one-cell inner table in each cell, and AddImageListValues drops a picture into each inner
 * cell while keeping its aspect ratio. When the template's InvertColor is set, colors are inverted
 * channel by channel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using miviVel.ReportGenerator.Shared;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Syncfusion.DocIO.DLS;
using Syncfusion.Drawing;

namespace miviVel.ReportGenerator
{
    public static class TableGenerater
    {
        /// <summary>
        /// Renders an RTTable into wordTextBody, recursing through SetTableCell for valid nested
        /// tables; rows are pruned from the model table itself, so the RTTable is changed by this
        /// call.
        /// </summary>
        public static void Generate(ReportInfo reportInfo, RTTable table, WTextBody wordTextBody)
        {
            // Validity is computed once for every nested table in every cell, before any row is
            // deleted; both the pruning loop and SetTableCell rely on every such table being a key
            // here.
            var validDictionary = table.Cells.SelectMany(x => x.Value.Blocks).OfType<RTTable>().ToDictionary(x => x, x => x.IsValidIn(reportInfo));

            // 清理無效的資料
            var rows = table.Cells.GroupBy(x => x.Key.Row, x => x.Value).OrderByDescending(x => x.Key).ToArray();
            // Fetched before the loop because pruning rows may shrink its HeaderHeight.
            var templateDocument = table.GetReportTemplateDocument();

            var isInHeader = EntityHelper.IsInHeader(wordTextBody);
            // Rows are visited from the highest index down, so deleting one row never shifts the
            // index of a row still to be checked; the groups were already materialized with
            // ToArray, so deletions do not disturb the enumeration.
            foreach (var row in rows)
            {
                // whether the whole row only has unvalid content
                var blocksOfRow = row.SelectMany(x => x.Blocks).ToArray();

                // A row with no blocks is kept; a row is dropped only when every block is an
                // RTTable judged invalid, so a single paragraph or image list keeps it. The cast
                // cannot fail because of the preceding type test.
                if (blocksOfRow.Length != 0 &&
                    blocksOfRow.All(x => ((x is RTTable) && !validDictionary[x as RTTable])))
                {
                    var rowIndex = row.Key;
                    // When the table sits in a header (as EntityHelper.IsInHeader reports) and the
                    // template has a header height, that height shrinks by the removed row's
                    // height, e.g. 120 minus a 30-high row gives 90.
                    if (templateDocument.HeaderHeight != null && isInHeader)
                    {
                        var deltaHeaderHeight = (float)table.RowDefinitions[rowIndex].Height;
                        templateDocument.HeaderHeight -= deltaHeaderHeight;
                    }
                    table.DeleteRow(rowIndex);
                }
            }

            // If pruning removed every row, or the model has no columns, nothing is added to the
            // body.
            if ((table.RowDefinitions.Count > 0) && (table.ColumnDefinitions.Count > 0))
            {
                var wordTable = wordTextBody.AddTable();

                // Must run before merging and filling, because ResetCells creates the row and
                // column grid that the later index lookups use.
                InitializeTable(table, wordTable);

                var tableStyle = wordTable.GetStyle();
                // Keep and KeepFollow on the table style keep the table's paragraphs together and
                // with what follows when Word paginates.
                tableStyle.ParagraphFormat.KeepFollow = true;
                tableStyle.ParagraphFormat.Keep = true;
                wordTable.TableFormat.Borders.BorderType = BorderStyle.None;

                SetTableAlignment(table.HorizontalAlignment, wordTable);

                foreach (var item in table.Cells)
                {
                    // Merging and anchor styling come before the content for each cell, and the
                    // Word cell is addressed by the model cell's anchor row and column.
                    MergeCell(wordTable, item.Key, table);
                    var wordCell = wordTable.Rows[item.Key.Row].Cells[item.Key.Column];
                    SetTableCell(reportInfo, wordCell, item.Value, validDictionary);
                }
            }
        }

        /// <summary>
        /// Draws a line as a borderless two-row, one-column table whose interior horizontal border,
        /// the rule between the two rows, is the visible line.
        /// </summary>
        public static void GenerateTableLine(WTextBody wordTextBody, Line line)
        {
            var wordTable = wordTextBody.AddTable();
            if (line.Parent is Paragraph paragraph)
            {
                SetTableAlignment(paragraph.HorizontalAlignment, wordTable);
            }

            // Both cells are emptied after ResetCells so that no content inflates the exactly
            // sized rows.
            wordTable.ResetCells(2, 1);
            wordTable.TableFormat.Borders.BorderType = BorderStyle.None;
            ((WTextBody)wordTable.Rows[0].Cells[0]).ChildEntities.Clear();
            ((WTextBody)wordTable.Rows[1].Cells[0]).ChildEntities.Clear();
            wordTable.TableFormat.Borders.Horizontal.LineWidth = (float)line.Thickness;
            // With InvertColor each RGB channel becomes 255 minus itself, e.g. (255,0,0) becomes
            // (0,255,255); alpha is not passed, so the color is opaque.
            wordTable.TableFormat.Borders.Horizontal.Color = line.GetReportTemplateDocument().InvertColor ? Syncfusion.Drawing.Color.FromArgb(255 - line.Stroke.R, 255 - line.Stroke.G, 255 - line.Stroke.B) : Syncfusion.Drawing.Color.FromArgb(line.Stroke.R, line.Stroke.G, line.Stroke.B);
            wordTable.Rows[0].Cells[0].Width = (float)line.Width;
            wordTable.Rows[1].Cells[0].Width = (float)line.Width;
            // Row 0 is a fixed 4-point spacer above the line, and row 1 is 4 points plus the
            // thickness, which leaves room for the line's width below it.
            wordTable.Rows[0].Height = 4f;
            wordTable.Rows[0].HeightType = TableRowHeightType.Exactly;
            wordTable.Rows[1].Height = (float)(4 + line.Thickness);
            wordTable.Rows[1].HeightType = TableRowHeightType.Exactly;
            SetBorderType(wordTable.TableFormat.Borders.Horizontal, line.BorderStyle);
        }

        /// <summary>
        /// Lays out an InputImageList's images in a grid with a fixed column count and as many rows
        /// as needed. Nothing is produced when the tag is missing, has no value, or its value is
        /// not an ImageListElementValue.
        /// </summary>
        public static void GenerateInputImageList(ReportInfo reportInfo, InputImageList inputImageList, WTextBody wordTextBody)
        {
            if (inputImageList.Tag != null && reportInfo.ElementValues.ContainsKey(inputImageList.Tag))
            {
                var inputImageValue = reportInfo.ElementValues[inputImageList.Tag] as ImageListElementValue;
                if (inputImageValue != null)
                {
                    var column = inputImageList.Column;
                    var valueCount = inputImageValue.Value.Count();
                    // Rows are the ceiling of count divided by columns: 7 images in 3 columns
                    // gives 2 remainder 1, so 3 rows.
                    var row = valueCount / column;
                    if (valueCount % column != 0)
                    {
                        row++;
                    }

                    // Zero images yields zero rows, and no table is added.
                    if (row <= 0)
                    {
                        return;
                    }

                    var wordTable = AddImageListTable(inputImageList, wordTextBody, row);

                    var innerWidth = inputImageList.ImageWidth;
                    var innerHeight = inputImageList.ImageHeight;
                    // Passed by ref: the requested image size comes back reduced if the grid cell
                    // had to be shrunk to fit the page, and that reduced size is then used to
                    // scale the pictures.
                    InflateImageListTable(inputImageList, wordTable, ref innerWidth, ref innerHeight);

                    AddImageListValues(wordTable, inputImageValue.Value.ToArray(), innerWidth, innerHeight, inputImageList.TransparentBackground);
                }
            }
        }

        /// <summary>
        /// Creates the outer, borderless, padding-free grid of rowsNum by element.Column cells,
        /// aligned as the element says.
        /// </summary>
        public static IWTable AddImageListTable(IInputImageListElement element, WTextBody container, int rowsNum)
        {
            var wordTable = container.AddTable();

            wordTable.TableFormat.Paddings.All = 0;

            SetTableAlignment(element.HorizontalAlignment, wordTable);

            wordTable.RemoveAbsPosition();

            wordTable.TableFormat.Borders.BorderType = BorderStyle.None;
            wordTable.ResetCells(rowsNum, element.Column);

            return wordTable;
        }

        /// <summary>
        /// Sizes each grid cell from the desired image size: the outer cell is the image plus gap
        /// and border allowances, and it is capped at the table's current last-cell width and at
        /// the page height. Any excess is taken off both outer and inner sizes, so the margin
        /// around the image stays the same.
        /// </summary>
        public static void InflateImageListTable(IInputImageListElement element, IWTable table, ref double innerWidth, ref double innerHeight)
        {
            var maxWidth = table.LastCell.Width;
            ReportTemplateDocument doc = element.GetReportTemplateDocument();

            // Top and bottom borders of every ancestor cell take vertical room on the page, so
            // they are subtracted from the available height.
            var borderThickness = element.GetLogicalAncestry().OfType<RTCell>().Sum(x => x.Borders.Top.Thickness + x.Borders.Bottom.Thickness);

            var maxHeight = doc.GetPageClientHeight() - 10.0 - borderThickness;
            
            var width = innerWidth;
            var height = innerHeight;

            if (element.HasGap)
            {
                table.TableFormat.CellSpacing = 1.5f;
                // The gap allowance is 3 × (columns + 1) / columns per cell, e.g. 3 columns gives
                // 4; it accompanies the 1.5-point cell spacing set above.
                width += 3f * (element.Column + 1) / element.Column;
            }

            if (element.HasImageBorder)
            {
                // A 7-point allowance in each direction leaves room for the image border drawn by
                // AddImageListInnerTable.
                width += 7;
                height += 7;
            }

            // Example: image width 200 with 3 columns, gap and border gives outer 211; with a
            // 180-wide cell the excess of 31 gives inner 169 and outer 180.
            var deltaWidth = width - maxWidth;
            if (deltaWidth > 0)
            {
                innerWidth -= deltaWidth;
                width -= deltaWidth;
            }

            var deltaHeight = height - maxHeight;
            if (deltaHeight > 0)
            {
                innerHeight -= deltaHeight;
                height -= deltaHeight;
            }

            AddImageListInnerTable(element, table, width, height, innerWidth, innerHeight);
        }

        /// <summary>
        /// Sets every outer cell to the outer size, optionally with a 1-point single border in
        /// InputImage.ImageBorderColor, and replaces its content with a centered one-cell inner
        /// table of the inner size. AddImageListValues relies on that inner table being the cell's
        /// first child.
        /// </summary>
        private static void AddImageListInnerTable(IInputImageListElement element, IWTable table, double width, double height, double innerWidth, double innerHeight)
        {
            foreach (WTableRow row in table.Rows)
            {
                row.Height = (float)height;

                foreach (WTableCell cell in row.Cells)
                {
                    cell.CellFormat.VerticalAlignment = VerticalAlignment.Middle;
                    cell.Width = (float)width;

                    if (element.HasImageBorder)
                    {
                        cell.CellFormat.Borders.BorderType = BorderStyle.Single;
                        cell.CellFormat.Borders.LineWidth = 1;
                        cell.CellFormat.Borders.Color = Syncfusion.Drawing.Color.FromArgb(
                        InputImage.ImageBorderColor.A,
                        InputImage.ImageBorderColor.R,
                        InputImage.ImageBorderColor.G,
                        InputImage.ImageBorderColor.B
                        );
                    }

                    // Clearing first makes the new inner table the cell's first child entity,
                    // which is where AddImageListValues looks for it.
                    cell.ChildEntities.Clear();

                    var innerWordTable = cell.AddTable();

                    innerWordTable.TableFormat.Paddings.All = 0;
                    innerWordTable.RemoveAbsPosition();

                    innerWordTable.TableFormat.Borders.BorderType = BorderStyle.None;
                    innerWordTable.TableFormat.HorizontalAlignment = RowAlignment.Center;
                    innerWordTable.ResetCells(1, 1);
                    innerWordTable.FirstRow.Height = (float)innerHeight;
                    innerWordTable.LastCell.Width = (float)innerWidth;
                    innerWordTable.LastCell.CellFormat.VerticalAlignment = VerticalAlignment.Middle;
                }
            }
        }

        /// <summary>
        /// Fills the grid row by row from values. The column count comes from the first row, and
        /// only as many values as there are cells are used, so a longer array (as the atlas pages
        /// pass) is simply cut off.
        /// </summary>
        public static void AddImageListValues(IWTable table, IImageElementValue[] values, double width, double height, bool transparentBackground)
        {
            var column = table.Rows[0].Cells.Count;
            for (var i = 0; i < table.Rows.Count; i++)
            {
                for (var j = 0; j < column; j++)
                {
                    // Row-major position: with 3 columns, row 1, column 2 takes values[5].
                    var index = i * column + j;
                    if (index >= values.Length)
                    {
                        // Grid slots beyond the last image lose their border, so empty frames are
                        // not drawn.
                        var cell = table.Rows[i].Cells[j];
                        cell.CellFormat.Borders.BorderType = BorderStyle.None;
                        cell.CellFormat.Borders.LineWidth = 0;
                        continue;
                    }

                    byte[] bytes = null;
                    var value = values[index];
                    // Only file-backed and raw-buffer values give bytes; any other value type, or
                    // a file value without a buffer, leaves the cell empty.
                    switch (value)
                    {
                        case FileImageValue fileImageValue:
                            {
                                bytes = fileImageValue.ImageBuffer?.GetBytes();
                                break;
                            }
                        case BufferImageValue rtImageValue:
                            {
                                bytes = rtImageValue.Value;
                                break;
                            }
                    }
                    if (bytes != null)
                    {
                        // Casts down to the inner one-cell table created by
                        // AddImageListInnerTable.
                        var innerCell = ((WTable)((WTextBody)table.Rows[i].Cells[j]).ChildEntities.FirstItem).LastCell;
                        if (!transparentBackground)
                        {
                            // Without a transparent background, the inner cell gets a black fill
                            // that shows around the scaled picture.
                            innerCell.CellFormat.BackColor = Syncfusion.Drawing.Color.Black;
                        }
                        AddImageListValue(innerCell, bytes, width, height);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the picture centered in the cell, scaled to fit inside width by height while
        /// keeping the image's aspect ratio.
        /// </summary>
        private static void AddImageListValue(WTableCell cell, byte[] bytes, double width, double height)
        {
            try
            {
                var widthPerHeight = 0f;
                using (var stream = new MemoryStream(bytes))
                {
                    var image = Image.FromStream(stream);
                    widthPerHeight = image.Width / (float)image.Height;
                }

                // If the box is relatively wider than the image, height is the limit; otherwise
                // width is. Box 160×120 (ratio 1.33) with a 100×200 image (ratio 0.5) gives
                // 60×120.
                if (width / height > widthPerHeight)
                {
                    width = (float)(height * widthPerHeight);
                }
                else
                {
                    height = (float)(width / widthPerHeight);
                }
            }
            finally
            {
                // Runs even when decoding the image throws: the picture is still appended at the
                // unadjusted box size, and the exception then propagates to the caller.
                var paragraph = cell.AddParagraph();
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                var picture = paragraph.AppendPicture(bytes);
                picture.Width = (float)width;
                picture.Height = (float)height;
            }
        }

        /// <summary>
        /// Spreads an atlas's images over pages of Row × Column images each. The first page goes
        /// into the given body and each further page into a newly added document section; all pages
        /// use one cell size derived from the page.
        /// </summary>
        public static void GenerateAtlasElement(ReportInfo reportInfo, AtlasElement atlasElement, WTextBody wordTextBody, ReportWordDocument wordDocument)
        {
            if (atlasElement.Tag != null && reportInfo.ElementValues.ContainsKey(atlasElement.Tag))
            {
                var atlasElementValue = reportInfo.ElementValues[atlasElement.Tag] as ImageListElementValue;
                if (atlasElementValue != null && atlasElementValue.Value.Any())
                {
                    var valueCount = atlasElementValue.Value.Count();
                    var pageCount = 1;
                    var column = atlasElement.Column;
                    var row = atlasElement.Row;
                    var imagesPerPage = row * column;

                    if (imagesPerPage > 0)
                    {
                        // Page count is the ceiling of count divided by images per page: 13 images
                        // on a 2×3 page gives 2 + 1 = 3 pages. A zero grid keeps the count at 1.
                        var avg = valueCount / imagesPerPage;
                        var residue = valueCount % imagesPerPage > 0 ? 1 : 0;
                        pageCount = avg + residue;
                    }

                    double cellWidth = 0, cellHeight = 0;

                    CalcAcutalCellWidth(reportInfo, atlasElement, ref cellWidth, ref cellHeight);

                    for (var i = 0; i < pageCount; i++)
                    {
                        var interWordTextBody = i == 0 ? wordTextBody : wordDocument.AddSection().Body;
                        var wordTable = AddImageListTable(atlasElement, interWordTextBody, row);
                        
                        DeflateImageListTable(atlasElement, wordTable, cellWidth, cellHeight, out var innerWidth, out var innerHeight);

                        // Starts at the page's first image and passes all remaining images;
                        // AddImageListValues uses only as many as this page's grid holds.
                        var values = atlasElementValue.Value.Skip(i * imagesPerPage).ToArray();

                        AddImageListValues(wordTable, values, innerWidth, innerHeight, atlasElement.TransparentBackground);
                    }

                    // Applies the template's header and footer distances to every section in the
                    // document, including the ones added for later pages.
                    foreach (WSection section in wordDocument.Sections)
                    {
                        section.PageSetup.HeaderDistance = (float)reportInfo.Template.HeaderDistance;
                        section.PageSetup.FooterDistance = (float)reportInfo.Template.FooterDistance;
                    }
                }
            }
        }

        /// <summary>
        /// Opposite of InflateImageListTable: the outer cell size is fixed and the inner image box
        /// is what remains after the gap and border allowances. Cell spacing is set only when both
        /// a gap and an image border are used.
        /// </summary>
        private static void DeflateImageListTable(AtlasElement element, Syncfusion.DocIO.DLS.IWTable table, double width, double height, out double innerWidth, out double innerHeight)
        {
            innerWidth = width;
            innerHeight = height;

            if (element.HasGap)
            {
                if (element.HasImageBorder)
                {
                    table.TableFormat.CellSpacing = 1.5f;
                }
                innerWidth -= 3f * (element.Column + 1) / element.Column;
                // Height gets the same kind of gap allowance as width, but per row: 3 rows gives 3
                // × 4 / 3 = 4.
                innerHeight -= 3f * (element.Row + 1) / element.Row;
            }

            if (element.HasImageBorder)
            {
                innerWidth -= 7;
                innerHeight -= 7;
            }

            AddImageListInnerTable(element, table, width, height, innerWidth, innerHeight);
        }

        /// <summary>
        /// Fits the largest 4:3 cell into one grid slot of the page's client area, after removing
        /// gap space around all columns or rows and the 7-point image borders, with an extra 0.5 or
        /// 1 point of slack.
        /// </summary>
        private static void CalcAcutalCellWidth(ReportInfo reportInfo, AtlasElement atlasElement, ref double cellWidth, ref double cellHeight)
        {
            var rows = atlasElement.Row;
            var columns = atlasElement.Column;

            var spacingGap = atlasElement.HasGap ? 3f : 0f;
            var imgBorder = atlasElement.HasImageBorder ? 7 : 0;

            // Example: client area 500 by 700, 2 columns and 3 rows, with gap and border: width
            // (500 − 9 − 14)/2 − 0.5 = 238, height (700 − 12 − 21)/3 − 1 ≈ 221.3.
            var maxCellWidth = (reportInfo.Template.GetPageClientWidth() - spacingGap * (columns + 1) - imgBorder * columns) / columns - 0.5;
            var maxCellHeight = (reportInfo.Template.GetPageClientHeight() - spacingGap * (rows + 1) - imgBorder * rows) / rows - 1;

            // A slot narrower than 4:3 keeps its full width and takes three quarters of it as
            // height; otherwise it keeps full height. In the example, 238/221.3 < 1.33, so the
            // cell is 238 × 178.5.
            const double whRatio = 4.0 / 3.0;
            // 調整至畫面顯示比例
            if ((maxCellWidth / maxCellHeight) < whRatio)
            {
                cellWidth = maxCellWidth;
                cellHeight = maxCellWidth / whRatio;
            }
            else
            {
                cellWidth = maxCellHeight * whRatio;
                cellHeight = maxCellHeight;
            }
        }

        /// <summary>
        /// Layouts other than Left, Center and Right leave the table's alignment unchanged.
        /// </summary>
        private static void SetTableAlignment(HorizontalLayout horizontalLayout, IWTable wordTable)
        {
            switch (horizontalLayout)
            {
                case HorizontalLayout.Left:
                    wordTable.TableFormat.HorizontalAlignment = RowAlignment.Left;
                    break;
                case HorizontalLayout.Center:
                    wordTable.TableFormat.HorizontalAlignment = RowAlignment.Center;
                    break;
                case HorizontalLayout.Right:
                    wordTable.TableFormat.HorizontalAlignment = RowAlignment.Right;
                    break;
            }
        }

        /// <summary>
        /// Builds the full grid with no padding. A NaN width or height leaves that column or row at
        /// its DocIO default, and row heights are capped at the page client height, e.g. 900 on a
        /// 700-high page becomes 700.
        /// </summary>
        private static void InitializeTable(RTTable table, IWTable wordTable)
        {
            wordTable.TableFormat.Paddings.All = 0;
            var row = table.RowDefinitions.Count;
            var column = table.ColumnDefinitions.Count;
            wordTable.ResetCells(row, column);
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    if (!double.IsNaN(table.ColumnDefinitions[j].Width))
                    {
                        wordTable.Rows[i].Cells[j].Width = (float)table.ColumnDefinitions[j].Width;
                    }
                }

                if (!double.IsNaN(table.RowDefinitions[i].Height))
                {
                    var result = (float)table.RowDefinitions[i].Height;
                    var maxHeight = table.GetReportTemplateDocument().GetPageClientHeight();
                    if(result > maxHeight) result = (float)maxHeight;
                    wordTable.Rows[i].Height = result;
                }
            }
        }

        /// <summary>
        /// Replaces the Word cell's content with the model cell's blocks in order. Invalid nested
        /// tables and block types not listed here are skipped.
        /// </summary>
        private static void SetTableCell(ReportInfo reportInfo, WTableCell wordCell, ICell cell, Dictionary<RTTable, bool> validDictionary)
        {
            wordCell.ChildEntities.Clear();
            foreach (var block in cell.Blocks)
            {
                switch (block)
                {
                    case Paragraph paragraph:
                        ParagraphGenerater.Generate(reportInfo, paragraph, wordCell);
                        break;

                    // Recursion: a valid nested table becomes a Word table inside this cell,
                    // pruned and filled by the same rules.
                    case RTTable rtTable when validDictionary[rtTable]:
                        Generate(reportInfo, rtTable, wordCell);
                        break;

                    case InputImageList inputImageList:
                        GenerateInputImageList(reportInfo, inputImageList, wordCell);
                        break;
                }
            }

            var childWordParagraphs = wordCell.ChildEntities.OfType<WParagraph>().ToArray();
            if (childWordParagraphs.Length != 0)
            {
                // Gives 3 points before the first paragraph and after the last; a single paragraph
                // gets both.
                childWordParagraphs.First().ParagraphFormat.BeforeSpacing = childWordParagraphs.Last().ParagraphFormat.AfterSpacing = 3;
            }
        }

        /// <summary>
        /// Applies the span's merges, then styles every Word cell the span covers from the anchor
        /// cell's background, alignment and borders, so the merged pieces look alike.
        /// </summary>
        private static void MergeCell(IWTable wordTable, CellPostion cellPostion, RTTable table)
        {
            if (cellPostion.ColumnSpan > 1)
            {
                for (int i = 0; i < cellPostion.RowSpan; i++)
                {
                    // Example: anchor row 1, column 2, RowSpan 2, ColumnSpan 3 merges columns 2 to
                    // 4 horizontally in rows 1 and 2, and then columns 2, 3 and 4 vertically over
                    // rows 1 to 2.
                    wordTable.ApplyHorizontalMerge(cellPostion.Row + i, cellPostion.Column, cellPostion.Column + cellPostion.ColumnSpan - 1);
                }
            }
            if (cellPostion.RowSpan > 1)
            {
                for (int i = 0; i < cellPostion.ColumnSpan; i++)
                {
                    wordTable.ApplyVerticalMerge(cellPostion.Column + i, cellPostion.Row, cellPostion.Row + cellPostion.RowSpan - 1);
                }
            }

            var rtCell = table.GetCell(cellPostion.Row, cellPostion.Column);
            var invertColor = table.GetReportTemplateDocument().InvertColor;
            for (int i = cellPostion.Row; i < cellPostion.RowSpan + cellPostion.Row; i++)
            {
                for (int j = cellPostion.Column; j < cellPostion.Column + cellPostion.ColumnSpan; j++)
                {
                    var cell = wordTable.Rows[i].Cells[j];
                    cell.CellFormat.BackColor = invertColor ? Syncfusion.Drawing.Color.FromArgb(255 - rtCell.Background.R, 255 - rtCell.Background.G, 255 - rtCell.Background.B)
                        : Syncfusion.Drawing.Color.FromArgb(rtCell.Background.R, rtCell.Background.G, rtCell.Background.B);

                    SetCellAlignment(rtCell, cell);
                    SetCellBorderStyle(cell.CellFormat.Borders.Left, rtCell.Borders.Left, invertColor);
                    SetCellBorderStyle(cell.CellFormat.Borders.Top, rtCell.Borders.Top, invertColor);
                    SetCellBorderStyle(cell.CellFormat.Borders.Right, rtCell.Borders.Right, invertColor);
                    SetCellBorderStyle(cell.CellFormat.Borders.Bottom, rtCell.Borders.Bottom, invertColor);
                }
            }
        }

        /// <summary>
        /// A border that is None or zero-thick leaves the Word border as it is, so the table-level
        /// setting of no borders applies.
        /// </summary>
        private static void SetCellBorderStyle(Border border, RTBorder rtBorder, bool invertColor)
        {
            if (rtBorder.BorderStyle == RTBorderStyle.None || rtBorder.Thickness == 0)
            {
                return;
            }
            border.LineWidth = rtBorder.Thickness;
            border.Color = invertColor ? Syncfusion.Drawing.Color.FromArgb(255 - rtBorder.Color.R, 255 - rtBorder.Color.G, 255 - rtBorder.Color.B)
                : Syncfusion.Drawing.Color.FromArgb(rtBorder.Color.R, rtBorder.Color.G, rtBorder.Color.B);
            SetBorderType(border, rtBorder.BorderStyle);
        }

        /// <summary>
        /// Vertical layouts other than the three mapped ones leave the cell's alignment unchanged.
        /// </summary>
        private static void SetCellAlignment(ICell cell, WTableCell wordTableCell)
        {
            switch (cell.VerticalAlignment)
            {
                case VerticalLayout.Center:
                    wordTableCell.CellFormat.VerticalAlignment = VerticalAlignment.Middle;
                    break;

                case VerticalLayout.Top:
                    wordTableCell.CellFormat.VerticalAlignment = VerticalAlignment.Top;
                    break;

                case VerticalLayout.Bottom:
                    wordTableCell.CellFormat.VerticalAlignment = VerticalAlignment.Bottom;
                    break;
            }
        }

        /// <summary>
        /// Maps model border styles to DocIO styles; Dash becomes a small-gap dash, and unlisted
        /// styles leave the border type as it is.
        /// </summary>
        private static void SetBorderType(Border border, RTBorderStyle rtBorderStyle)
        {
            switch (rtBorderStyle)
            {
                case RTBorderStyle.Solid:
                    border.BorderType = BorderStyle.Single;
                    break;
                case RTBorderStyle.Dash:
                    border.BorderType = BorderStyle.DashSmallGap;
                    break;
                case RTBorderStyle.Dot:
                    border.BorderType = BorderStyle.Dot;
                    break;
                case RTBorderStyle.DashDot:
                    border.BorderType = BorderStyle.DotDash;
                    break;
                case RTBorderStyle.DashDotDot:
                    border.BorderType = BorderStyle.DotDotDash;
                    break;
                case RTBorderStyle.Double:
                    border.BorderType = BorderStyle.Double;
                    break;
                case RTBorderStyle.None:
                    border.BorderType = BorderStyle.None;
                    break;
            }
        }
    }
}
