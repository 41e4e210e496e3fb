/*
 * Renders one template Paragraph into a DocIO text body. Generate appends a Word paragraph and
 * sets its alignment and fixed spacing. It then passes each template element to AddElement, which
 * picks a rendering by the element's runtime type: text, selectors, date/time, spaces, lines, page
 * numbers or images. Bound values are looked up in reportInfo.ElementValues by the element's Tag,
 * and measure values in MeasureElementValues by fetus tag and MeasureTag. SetCharacterFormat and
 * SetTextElementValue are shared by the text branches: the first applies font, styles and colour,
 * inverted when the template document's InvertColor is true, and the second pads text to a fixed
 * width. Report comments and input images can add further paragraphs or a table to the body, so
 * output does not always stay in the first paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Drawing;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Utilities;

namespace miviVel.ReportGenerator
{
    public static class ParagraphGenerater
    {

        public static void Generate(ReportInfo reportInfo, Paragraph paragraph, WTextBody wordTextBody)
        {
            // AddParagraph appends at the end of the body, so paragraphs appear in the order
            // Generate is called.
            IWParagraph wordParagraph = wordTextBody.AddParagraph();
            SetParagraphFormat(paragraph, wordParagraph);
            // Spacing is set before the elements are added so that element branches can override
            // it. The line branch replaces LineSpacing, and the static image branch replaces
            // BeforeSpacing.
            SetParagraphSpacing(wordParagraph);
            foreach (IElement element in paragraph.Elements)
            {
                AddElement(element, wordParagraph, reportInfo, wordTextBody);
            }
        }

        private static void SetParagraphFormat(Paragraph paragraph, IWParagraph wordParagraph)
        {
            // Alignments not listed here keep DocIO's default.
            switch (paragraph.HorizontalAlignment)
            {
                case HorizontalLayout.Left:
                    wordParagraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                    break;
                case HorizontalLayout.Center:
                    wordParagraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                    break;
                case HorizontalLayout.Right:
                    wordParagraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    break;
                case HorizontalLayout.Stretch:
                    wordParagraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left; //拉伸时默认采用左对齐
                    break;
            }
        }

        /// <summary>
        /// Each branch tests one element type with "as" and returns after handling it, so the first
        /// matching type decides. An element of any other type adds nothing.
        /// </summary>
        private static void AddElement(IElement element, IWParagraph wordparagraph, ReportInfo reportInfo, WTextBody textBody)
        {
            var staticText = element as StaticText;
            if (staticText != null)
            {
                // The empty range is appended first so that formatting can be applied to it.
                // SetTextElementValue then finds this paragraph through the range's Owner to
                // append padding.
                IWTextRange wText = wordparagraph.AppendText(string.Empty);
                SetCharacterFormat(wText, staticText);
                SetTextElementValue(staticText, wText, staticText.Text);
                return;
            }

            var inputText = element as InputText;
            if (inputText != null)
            {
                AddInputTextRange(wordparagraph, reportInfo, inputText, textBody);
                return;
            }

            var singleSelected = element as SingleSelected;
            if (singleSelected != null)
            {
                // OnlyShowSelectedItem writes the chosen value as plain text. Any other style
                // draws one checkbox per item and ticks those found in selectedItems.
                if (singleSelected.DisplayStyle == SelectorDisplayStyle.OnlyShowSelectedItem)
                {
                    AddInputTextRange(wordparagraph, reportInfo, singleSelected, textBody);
                }
                else
                {
                    var selectedItems = new List<string>();
                    if (reportInfo.ElementValues.ContainsKey(singleSelected.Tag))
                    {
                        // A single selection is read only as a TextElementValue. Any other value
                        // type, or a missing tag, leaves every box unticked.
                        var selStr = reportInfo.ElementValues[singleSelected.Tag] as TextElementValue;
                        if (selStr != null)
                            selectedItems.Add(selStr.Value);
                    }
                    AddCheckBox(wordparagraph, singleSelected, singleSelected.Items, selectedItems);
                }
                return;
            }


            var multiSelected = element as MultiSelected;
            if (multiSelected != null)
            {
                if (multiSelected.DisplayStyle == SelectorDisplayStyle.OnlyShowSelectedItem)
                {
                    AddInputTextRange(wordparagraph, reportInfo, multiSelected, textBody);
                }
                else
                {
                    var selectedItems = new List<string>();
                    if (reportInfo.ElementValues.ContainsKey(multiSelected.Tag))
                    {
                        // A multi selection is read as a StringListElementValue, and each entry's
                        // Value is compared against the item strings.
                        var selStrs = reportInfo.ElementValues[multiSelected.Tag] as StringListElementValue;
                        if (selStrs != null)
                            selectedItems.AddRange(selStrs.Value.Select(v => v.Value));
                    }
                    AddCheckBox(wordparagraph, multiSelected, multiSelected.Items, selectedItems);
                }
                return;
            }


            var dateTimeElement = element as DateTimeElement;
            if (dateTimeElement != null)
            {
                var dateTimeTextRange = wordparagraph.AppendText(string.Empty);
                string dateTimeStr = string.Empty;

                // The text stays empty when the element has no tag, no value is stored, the value
                // has another type, or the DateTime itself is null. Otherwise it is formatted with
                // the element's DateTimeFormat.
                if (dateTimeElement.Tag != null && reportInfo.ElementValues.ContainsKey(dateTimeElement.Tag))
                {
                    var dateTimeElementValue = reportInfo.ElementValues[dateTimeElement.Tag] as DateTimeElementValue;
                    if (dateTimeElementValue != null)
                    {
                        if (dateTimeElementValue.Value != null)
                            dateTimeStr = dateTimeElementValue.Value.Value.ToString(dateTimeElement.DateTimeFormat);
                    }
                }
                SetCharacterFormat(dateTimeTextRange, dateTimeElement);
                dateTimeTextRange.Text = dateTimeStr;
                return;
            }


            var space = element as Space;
            if (space != null)
            {
                IWTextRange wText = wordparagraph.AppendText(string.Empty);
                // One space is added per unit, so a count of 4 gives four spaces and 0 gives an
                // empty range. The spaces always use 宋体 at 10.5 pt, whatever font surrounds them.
                for (int i = 0; i < space.SpaceUnitCount; i++)
                {
                    wText.Text += " ";
                }
                wText.CharacterFormat.FontName = "宋体";
                wText.CharacterFormat.FontSize = 10.5f;
                return;
            }
            var line = element as Line;
            if (line != null)
            {
                var lineShape = wordparagraph.AppendShape(Syncfusion.DocIO.DLS.AutoShapeType.Line, (float)line.Width, 0);
                // With InvertColor set, each channel becomes 255 minus its value, so a black
                // stroke (0,0,0) is drawn white (255,255,255). The shape is created with height 0
                // and the element's width.
                lineShape.LineFormat.Color = line.GetReportTemplateDocument().InvertColor == true ? Color.FromArgb(255 - line.Stroke.R, 255 - line.Stroke.G, 255 - line.Stroke.B) : Color.FromArgb(line.Stroke.R, line.Stroke.G, line.Stroke.B);
                lineShape.LineFormat.Weight = (float)line.Thickness;
                SetLineDashStyle(line, lineShape);

                var parentParagraph = line.Parent as Paragraph;

                // The spacing change applies only when every element in the template paragraph is
                // a line. For a thickness of 2, LineSpacing becomes 8 and the shape sits at 4,
                // half of that.
                if (parentParagraph.Elements.All(a => a is Line))
                {
                    //word默认高度为16.5，但一条线可能会有5的高度，为了上下都能显示因此要设置上下距离 一般多条线的更改会造成多条对象 一起移动
                    wordparagraph.ParagraphFormat.LineSpacing = 6 + (float)line.Thickness;
                    lineShape.VerticalPosition = wordparagraph.ParagraphFormat.LineSpacing / 2;
                }
                return;
            }


            var pageNumberElement = element as PageNumberElement;
            if (pageNumberElement != null)
            {
                // The page field always appears. NumberAndTotalNumber adds "/" and the total-pages
                // field, giving text such as "3/10", all in the element's character format.
                SetCharacterFormat(wordparagraph.AppendField("PG", FieldType.FieldPage), pageNumberElement);
                if (pageNumberElement.PageNumberStyle == Alsaren.miviVel.Report.Shared.Interfaces.PageNumberStyle.NumberAndTotalNumber)
                {
                    SetCharacterFormat(wordparagraph.AppendText("/"), pageNumberElement);
                    SetCharacterFormat(wordparagraph.AppendField("NP", FieldType.FieldNumPages), pageNumberElement);
                }
                return;
            }

            var staticImage = element as StaticImage;
            if (staticImage != null)
            {
                if (staticImage.Source != null)
                {
                    // The value 2 replaces the 5 set by SetParagraphSpacing, but only when an
                    // image source exists.
                    wordparagraph.ParagraphFormat.BeforeSpacing = 2f;
                    var picture = wordparagraph.AppendPicture(staticImage.Source);

                    // Adds the top and bottom border thickness of every RTCell ancestor. For
                    // example, one enclosing cell with 1 pt borders gives 2.
                    var borderWidth = staticImage.GetLogicalAncestry().OfType<RTCell>().Sum(x => x.Borders.Top.Thickness + x.Borders.Bottom.Thickness);
                    var doc = element.GetReportTemplateDocument();
                    var totalWidth = doc.GetPageClientWidth();
                    // Height is capped at the page client height less 10 and the border sum. For
                    // example, a client height of 700 with 2 of borders gives a cap of 688. Width
                    // is capped at the full client width, and each dimension is capped on its own.
                    var totalHeight = doc.GetPageClientHeight() - 10 - borderWidth;

                    picture.Height = (float)Math.Min(staticImage.Height, totalHeight);
                    picture.Width = (float)Math.Min(staticImage.Width, totalWidth);

                    SetPictureAlignment(staticImage, picture);
                }
                return;
            }


            var inputImage = element as InputImage;
            if (inputImage != null)
            {
                if (inputImage.Tag != null && reportInfo.ElementValues.ContainsKey(inputImage.Tag))
                {
                    // The image table is inserted into the paragraph's owning body. If the owner
                    // is not a WTextBody, nothing is rendered for this element.
                    var parent = wordparagraph.Owner as WTextBody;
                    if (parent == null)
                        return;
                    // When the image is the paragraph's only element, the paragraph is removed and
                    // a table put in its place; otherwise the paragraph is kept and the table follows it.
                    var templateParagraph = inputImage.Parent as Paragraph;
                    if (templateParagraph == null || templateParagraph.Elements.All(a => ReferenceEquals(a, inputImage)))
                        parent.ChildEntities.Remove(wordparagraph);

                    // The paragraph's alignment is copied onto the element so the image
                    // table lines up the same way.
                    SetImageTableAlignment(wordparagraph.ParagraphFormat.HorizontalAlignment, inputImage);

                    // The table is created before any values are added. Its top padding of 2
                    // applies to the whole image table.
                    var table = TableGenerater.AddImageListTable(inputImage, parent, 1);
                    table.TableFormat.Paddings.Top = 2;
                    double cellWidth = inputImage.Width;
                    double cellHeight = inputImage.Height;
                    // The cell size starts from the element's width and height.
                    // InflateImageListTable may change both through ref before they size the image
                    // cells.
                    TableGenerater.InflateImageListTable(inputImage, table, ref cellWidth, ref cellHeight);
                    // The stored value is wrapped in a one-element array. If it is not an
                    // IImageElementValue, that single entry is null.
                    var imageValues = new IImageElementValue[] { reportInfo.ElementValues[inputImage.Tag] as IImageElementValue };
                    TableGenerater.AddImageListValues(table, imageValues, cellWidth, cellHeight, inputImage.TransparentBackground);
                }
            }
        }

        private static void SetParagraphSpacing(IWParagraph wordparagraph)
        {
            // These fixed values apply to every generated paragraph: a left indent of 2, a line
            // spacing of 15 and a before-spacing of 5.
            wordparagraph.ParagraphFormat.LeftIndent = 2;
            wordparagraph.ParagraphFormat.LineSpacing = 15;
            wordparagraph.ParagraphFormat.BeforeSpacing = 5;
        }

        private static void AddCheckBox(IWParagraph wordparagraph, ITextElement textElement, List<string> items, List<string> selectedItems)
        {
            // Each item adds a checkbox control, then its label text with the element's
            // formatting, then a separating space. Items appear in list order.
            foreach (string item in items)
            {
                var checkBox = wordparagraph.AppendInlineContentControl(Syncfusion.DocIO.DLS.ContentControlType.CheckBox) as InlineContentControl;
                // A control that is not an InlineContentControl stops the loop, so that item and
                // all later items are left out.
                if (checkBox == null)
                    return;
                //字体样式设置
                IWTextRange textRangeSourceString = wordparagraph.AppendText(item);
                SetCharacterFormat(textRangeSourceString, textElement);
                checkBox.ParagraphItems.Add(textRangeSourceString);
                SetCheckBoxFormart(checkBox);
                // The control's first paragraph item is given the element's font size. Its
                // existing text colour is kept, but inverted when the document's InvertColor is
                // set.
                var wTextRange = checkBox.ParagraphItems.FirstItem as WTextRange;
                if (wTextRange != null)
                {
                    wTextRange.CharacterFormat.FontSize = (float)textElement.FontSize;
                    wTextRange.CharacterFormat.TextColor =
                        textElement.GetReportTemplateDocument().InvertColor == true ? Color.FromArgb(
                            255 - wTextRange.CharacterFormat.TextColor.R, 255 - wTextRange.CharacterFormat.TextColor.G, 255 - wTextRange.CharacterFormat.TextColor.B) : Color.FromArgb(wTextRange.CharacterFormat.TextColor.R, wTextRange.CharacterFormat.TextColor.G, wTextRange.CharacterFormat.TextColor.B);
                }
                // The match is an exact, case-sensitive string comparison between the item and
                // each selected value.
                if (selectedItems.Contains(item))
                {
                    checkBox.ContentControlProperties.IsChecked = true;
                }
                wordparagraph.AppendText(" ");
            }
        }

        private static void SetCheckBoxFormart(InlineContentControl checkBox)
        {
            CheckBoxState state = new CheckBoxState();
            state.Font = "Wingdings";
            // The ticked state is drawn with this character in the Wingdings font, in place of the
            // control's default checked symbol.
            state.Value = "þ";
            checkBox.ContentControlProperties.CheckedState = state;
        }

        /// <summary>
        /// Stretch, and any other unlisted layout, leaves the picture's alignment unchanged in that
        /// direction.
        /// </summary>
        private static void SetPictureAlignment(IImage image, IWPicture staticPicture)
        {
            switch (image.HorizontalAlignment)
            {
                case HorizontalLayout.Left:
                    staticPicture.HorizontalAlignment = Syncfusion.DocIO.ShapeHorizontalAlignment.Left;
                    break;
                case HorizontalLayout.Center:
                    staticPicture.HorizontalAlignment = Syncfusion.DocIO.ShapeHorizontalAlignment.Center;
                    break;
                case HorizontalLayout.Right:
                    staticPicture.HorizontalAlignment = Syncfusion.DocIO.ShapeHorizontalAlignment.Right;
                    break;
            }
            switch (image.VerticalAlignment)
            {
                case VerticalLayout.Top:
                    staticPicture.VerticalAlignment = Syncfusion.DocIO.ShapeVerticalAlignment.Top;
                    break;
                case VerticalLayout.Center:
                    staticPicture.VerticalAlignment = Syncfusion.DocIO.ShapeVerticalAlignment.Center;
                    break;
                case VerticalLayout.Bottom:
                    staticPicture.VerticalAlignment = Syncfusion.DocIO.ShapeVerticalAlignment.Bottom;
                    break;
            }
        }

        /// <summary>
        /// Maps the Word paragraph alignment back onto the template element, and this changes the
        /// element itself. Justify counts as Left, and any other Word alignment leaves the
        /// element's layout as it was.
        /// </summary>
        private static void SetImageTableAlignment(HorizontalAlignment horizontalAlignment, IElement element)
        {
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Justify:
                case HorizontalAlignment.Left:
                    element.HorizontalAlignment = HorizontalLayout.Left;
                    break;
                case HorizontalAlignment.Center:
                    element.HorizontalAlignment = HorizontalLayout.Center;
                    break;
                case HorizontalAlignment.Right:
                    element.HorizontalAlignment = HorizontalLayout.Right;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Border styles without a case here keep the shape's default dash style.
        /// </summary>
        private static void SetLineDashStyle(Line line, Syncfusion.DocIO.DLS.Shape lineShape)
        {
            switch (line.BorderStyle)
            {
                case RTBorderStyle.Solid:
                    lineShape.LineFormat.DashStyle = LineDashing.Solid;
                    break;
                case RTBorderStyle.Dash:
                    lineShape.LineFormat.DashStyle = LineDashing.Dash;
                    break;
                case RTBorderStyle.Dot:
                    lineShape.LineFormat.DashStyle = LineDashing.Dot;
                    break;
                case RTBorderStyle.DashDot:
                    lineShape.LineFormat.DashStyle = LineDashing.DashDot;
                    break;
                case RTBorderStyle.DashDotDot:
                    lineShape.LineFormat.DashStyle = LineDashing.DashDotDot;
                    break;
            }
        }


        /// <summary>
        /// Resolves the text for a bound element, in this order: a report-comments value, a string
        /// list joined with ";", any other value's GetValue text, and finally a measure value for
        /// the element's fetus tag. A comments value is written as one paragraph per entry, with
        /// titles in bold and underlined. This path returns early and skips the hospital-name check
        /// and the final formatting below.
        /// </summary>
        private static void AddInputTextRange(IWParagraph wordparagraph, ReportInfo reportInfo, ITextElement textElement, WTextBody textBody)
        {
            var sourceTextRange = wordparagraph.AppendText(string.Empty);
            var sourceTextElementValue = string.Empty;

            if (textElement.Tag != null && reportInfo.ElementValues.ContainsKey(textElement.Tag))
            {
                var commentsValue = reportInfo.ElementValues[textElement.Tag] as ReportCommentsElementValue;

                if (commentsValue != null)
                {
                    var commentsAndTitleValue = commentsValue.Value.ToList();
                    for (int i = 0; i < commentsAndTitleValue.Count; i++)
                    {
                        var commentAndTitleValue = commentsAndTitleValue[i];
                        sourceTextElementValue = commentAndTitleValue.Value;
                        // The first entry reuses the range already appended to the current
                        // paragraph. Later entries each start a new paragraph.
                        if (i == 0)
                        {
                            if (commentAndTitleValue.IsTitie)
                            {
                                sourceTextRange.CharacterFormat.Bold = true;
                                sourceTextRange.CharacterFormat.UnderlineStyle = Syncfusion.Drawing.UnderlineStyle.Single;
                            }
                        }
                        else
                        {
                            // New paragraphs are appended at the end of the body. They do not get
                            // the alignment or spacing that Generate applied to the first
                            // paragraph.
                            wordparagraph = textBody.AddParagraph();
                            sourceTextRange = wordparagraph.AppendText(string.Empty);
                            if (commentAndTitleValue.IsTitie)
                            {
                                sourceTextRange.CharacterFormat.Bold = true;
                                sourceTextRange.CharacterFormat.UnderlineStyle = Syncfusion.Drawing.UnderlineStyle.Single;
                            }
                        }
                        // Formatting comes after the title styling. SetFontStyles only switches
                        // styles on, so Bold stays, but an Underline font style replaces Single
                        // with Words.
                        SetCharacterFormat(sourceTextRange, textElement);
                        SetTextElementValue(textElement, sourceTextRange, sourceTextElementValue);
                    }
                    return;
                }
                var stringListElementValue = reportInfo.ElementValues[textElement.Tag] as StringListElementValue;
                if (stringListElementValue != null)
                {
                    // For example, entries "A" and "B" become "A;B".
                    sourceTextElementValue = string.Join(";", stringListElementValue.Value.Select(v => v.Value));
                }
                else if (reportInfo.ElementValues[textElement.Tag].GetValue() != null)
                {
                    sourceTextElementValue = reportInfo.ElementValues[textElement.Tag]?.GetValue().ToString();
                }
            }
            else if (textElement.MeasureTag != null)
            {
                var fetusTag = textElement.GetFetusTag();
                // A fetus tag without measure values leaves the text empty.
                if (reportInfo.MeasureElementValues.TryGetValue(fetusTag, out var fetusMeasureElementValues) &&
                    fetusMeasureElementValues.ContainsKey(textElement.MeasureTag))
                    sourceTextElementValue = fetusMeasureElementValues[textElement.MeasureTag]?.GetValue()?.ToString() ?? "";
            }

            // The hospital name is written without padding. Every other element goes through
            // SetTextElementValue and may get trailing fill characters.
            if (ElementTag.HospitalName.Equals(textElement.Tag))
            {
                sourceTextRange.Text = sourceTextElementValue;
            }
            else
            {
                SetTextElementValue(textElement, sourceTextRange, sourceTextElementValue);
            }
            // Formatting is applied after the text is set. The padding run added by
            // SetTextElementValue keeps its own 宋体 10.5 pt format.
            SetCharacterFormat(sourceTextRange, textElement);
        }

        private static void SetCharacterFormat(IWTextRange wTextRange, ITextElement textElement)
        {
            wTextRange.CharacterFormat.FontName = textElement.FontName;
            wTextRange.CharacterFormat.FontSize = (float)textElement.FontSize;
            SetFontStyles(wTextRange, textElement);
            // The colour is inverted per channel when InvertColor is true, so (30,30,30) becomes
            // (225,225,225).
            wTextRange.CharacterFormat.TextColor = textElement.GetReportTemplateDocument().InvertColor == true ? Color.FromArgb(
                    255 - textElement.FontColor.R, 255 - textElement.FontColor.G, 255 - textElement.FontColor.B) : Color.FromArgb(textElement.FontColor.R, textElement.FontColor.G, textElement.FontColor.B);

        }

        /// <summary>
        /// The target length comes from LineWidth / 5.2, rounded half away from zero, when
        /// LineWidth is positive, and from LineLength otherwise. For example, 52 gives 10 and 54.6
        /// gives 10.5, which rounds to 11. If the text is shorter than the target, the difference
        /// is appended as a separate run. For example, "abc" with a target of 10 gets 7 fill
        /// characters. Text at or over the target is left unpadded.
        /// </summary>
        private static void SetTextElementValue(ITextElement textElement, IWTextRange wtext, string textElementValue)
        {
            wtext.Text = textElementValue;
            var lineLengthCount = 0;
            if (textElement.LineWidth > 0)
                lineLengthCount = (int)Math.Round(textElement.LineWidth / 5.2, 0, MidpointRounding.AwayFromZero);
            else
                lineLengthCount = textElement.LineLength;

            if (lineLengthCount > textElementValue.Length)
            {
                var endTemp = string.Empty;
                for (int i = 0; i < lineLengthCount - wtext.Text.Length; i++)
                {
                    endTemp += "\u0000"; //汉字是2个空格,而UTF8是3个空格，因此用 \0
                }
                // The padding run is added only when the range's owner is a WParagraph. Otherwise
                // the text is set without padding.
                var paragraph = wtext.Owner as WParagraph;
                if (paragraph != null)
                {
                    var wordEnd = paragraph.AppendText(endTemp);
                    wordEnd.CharacterFormat.FontName = "宋体";
                    wordEnd.CharacterFormat.FontSize = 10.5f;
                }
            }
        }

        private static void SetFontStyles(IWTextRange wTextRange, ITextElement textElement)
        {
            // Styles are only ever switched on, never off. Underline uses the Words style, which
            // underlines words but not the spaces between them.
            foreach (RTFontStyle fontStyle in textElement.FontStyles)
            {
                switch (fontStyle)
                {
                    case RTFontStyle.Bold:
                        wTextRange.CharacterFormat.Bold = true;
                        break;
                    case RTFontStyle.Italic:
                        wTextRange.CharacterFormat.Italic = true;
                        break;
                    case RTFontStyle.Underline:
                        wTextRange.CharacterFormat.UnderlineStyle = Syncfusion.Drawing.UnderlineStyle.Words;
                        break;
                    case RTFontStyle.Strikeout:
                        wTextRange.CharacterFormat.Strikeout = true;
                        break;
                }
            }
        }
    }
}
