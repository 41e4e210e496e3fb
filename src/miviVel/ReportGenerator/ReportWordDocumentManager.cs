/*
 * Builds a Syncfusion DocIO Word document from a report template held in a ReportInfo.
 * SetPageSetting sizes the single section first. The template's header, body and footer block
 * lists are then routed one by one through AddBlock into the matching text body. AddBlock
 * dispatches each block by type to the paragraph and table generators. When a header or footer
 * height is given, that area's blocks are placed inside a one-cell borderless table whose row
 * height is fixed. Exceptions are logged rather than thrown, so a partly built document can still
 * be returned.
 */
using System;
using System.Xml.Serialization;
using Syncfusion.DocIO.DLS;
using miviVel.ReportGenerator.Shared;
using Alsaren.miviVel.Report.Shared.Models;
using miviVel.ReportGenerator;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.IUS.Common.Log;
using Syncfusion.Drawing;

namespace miviVel.ReportGenerator
{
    public class ReportWordDocumentManager
    {
        #region API
        /// <summary>
        /// Returns null only when reportInfo is null; in every other case the document is returned,
        /// even if an exception stopped generation partway.
        /// </summary>
        public static IReportWordDocument GetGenerateWordDocument(ReportInfo reportInfo)
        {
            var reportWordDocument = new ReportWordDocument();
            try
            {
                if (reportInfo == null)
                    return null;
                
                // The rest of the method, and each AddBlock call, works on the object returned
                // here; AddBlock may lower its Template.HeaderHeight.
                reportInfo = reportInfo.Clone();

                var reportTemplate = reportInfo.Template;
                if (reportTemplate.InvertColor)
                {
                    reportWordDocument.Background.Type = BackgroundType.Color;
                    reportWordDocument.Background.Color = Syncfusion.Drawing.Color.Black;
                }
                
                // Any font the renderer cannot find is replaced by the single alternate name set
                // in OnSubstituteFont.
                reportWordDocument.FontSettings.SubstituteFont += OnSubstituteFont;
                
                var wSection = reportWordDocument.AddSection();
                SetPageSetting(reportTemplate, wSection);

                // Without a HeaderHeight, blocks go straight into the header and it grows with its
                // content; with one, they go into the single cell of a fixed-height table.
                if (reportTemplate.Header.Count > 0)
                {
                    if (reportTemplate.HeaderHeight == null)
                    {
                        foreach (var blockElement in reportTemplate.Header)
                        {
                            AddBlock(reportInfo, blockElement, wSection.HeadersFooters.Header, reportWordDocument);
                        }
                    }
                    else
                    {
                        var wTable = wSection.HeadersFooters.Header.AddTable();
                        InitTable(wTable);
                        var textBody = wTable.Rows[0].Cells[0];
                        foreach (var blockElement in reportTemplate.Header)
                        {
                            AddBlock(reportInfo, blockElement, textBody, reportWordDocument);
                        }
                        // The height is set only after the blocks are added, so it uses
                        // HeaderHeight as lowered by AddBlock for skipped tables; e.g.
                        // HeaderHeight 100 with a skipped table whose rows sum to 30 gives a row
                        // height of 65.
                        wTable.Rows[0].Height = (float)reportTemplate.HeaderHeight.Value - 5;
                    }
                }

                foreach (var element in reportTemplate.Blocks)
                {
                    AddBlock(reportInfo, element, wSection.Body, reportWordDocument);
                }

                if (reportTemplate.Footer.Count > 0)
                {
                    if (reportTemplate.FooterHeight == null)
                    {
                        foreach (var blockElement in reportTemplate.Footer)
                        {
                            AddBlock(reportInfo, blockElement, wSection.HeadersFooters.Footer, reportWordDocument);
                        }
                    }
                    else
                    {
                        var wTable = wSection.HeadersFooters.Footer.AddTable();
                        InitTable(wTable);
                        // Unlike the header, the height is set before the blocks are added;
                        // AddBlock only ever adjusts HeaderHeight, so this order gives the same
                        // footer height.
                        wTable.Rows[0].Height = (float)reportTemplate.FooterHeight.Value - 5;
                        var textBody = wTable.Rows[0].Cells[0];
                        foreach (var blockElement in reportTemplate.Footer)
                        {
                            AddBlock(reportInfo, blockElement, textBody, reportWordDocument);
                        }
                    }

                }

                var footerBlocks = reportTemplate.Footer.SelectMany(f => f.Elements);
                // Page numbering restarts at 1 in Arabic numerals only when at least one footer
                // block contains a PageNumberElement.
                if (footerBlocks.FirstOrDefault(e => e is PageNumberElement) is PageNumberElement)
                {
                    wSection.PageSetup.RestartPageNumbering = true;
                    wSection.PageSetup.PageStartingNumber = 1;
                    wSection.PageSetup.PageNumberStyle = Syncfusion.DocIO.DLS.PageNumberStyle.Arabic;
                }
                foreach (WSection section in reportWordDocument.Sections)
                {
                    // Each section ends with one more empty paragraph whose break mark has font
                    // size 0.
                    section.AddParagraph().BreakCharacterFormat.FontSize = 0;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Generate word document error {e}");
            }
            return reportWordDocument;
        }
        
        
        private static void OnSubstituteFont(object sender, SubstituteFontEventArgs args)
        {
            args.AlternateFontName = "Microsoft YaHei";
        }

        /// <summary>
        /// Reduces the table to one row and one cell, with no borders or padding. The Exactly
        /// height type keeps the row at its set height whatever its content.
        /// </summary>
        private static void InitTable(IWTable table)
        {
            table.ResetCells(1, 1);
            table.Rows[0].HeightType = TableRowHeightType.Exactly;
            table.TableFormat.Borders.BorderType = BorderStyle.None;
            table.TableFormat.Paddings.All = 0;
        }

        #endregion

        #region Single element

        /// <summary>
        /// Block types other than the four checked here are ignored without any output or error.
        /// </summary>
        public static void AddBlock(ReportInfo reportInfo, IBlockElement blockElement, WTextBody textBody, ReportWordDocument wordDocument)
        {
            if (blockElement is Paragraph paragraph)
            {
                ParagraphGenerater.Generate(reportInfo, paragraph, textBody);
            }
            else if (blockElement is RTTable rtTable)
            {
                if (rtTable.IsValidIn(reportInfo))
                {
                    TableGenerater.Generate(reportInfo, rtTable, textBody);
                }
                else
                {
                    // A table that is not valid for this report is skipped. If it sits in a
                    // fixed-height header, the sum of its row heights is taken off the template's
                    // HeaderHeight, so the header table set up afterwards is that much shorter.
                    if (reportInfo.Template.HeaderHeight != null && textBody.IsInHeader())
                    {
                        var template = reportInfo.Template;
                        var tableHeight = rtTable.RowDefinitions.Sum(x => x.Height);
                        template.HeaderHeight = template.HeaderHeight - tableHeight;
                    }
                }
            }else if (blockElement is InputImageList inputImageList)
            {
                TableGenerater.GenerateInputImageList(reportInfo, inputImageList, textBody);
            }else if (blockElement is AtlasElement atlasElement)
            {
                TableGenerater.GenerateAtlasElement(reportInfo, atlasElement, textBody, wordDocument);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Width and height are each capped at 3000; e.g. a 4000 by 2000 template page becomes 3000
        /// by 2000. Margins are passed in the order left, top, right, bottom.
        /// </summary>
        public static void SetPageSetting(IReportTemplateDocument reportTemplate, IWSection section)
        {
            var width = (float)reportTemplate.PageSize.Width;
            if (width > 3000) width = 3000;
            var height = (float)reportTemplate.PageSize.Height;
            if (height > 3000) height = 3000;
            section.PageSetup.PageSize = new SizeF(width, height);
            section.PageSetup.Margins = new MarginsF((float)reportTemplate.PagePadding.Left,
                (float)reportTemplate.PagePadding.Top,
                (float)reportTemplate.PagePadding.Right,
                (float)reportTemplate.PagePadding.Bottom);
        }

        #endregion
    }
}
