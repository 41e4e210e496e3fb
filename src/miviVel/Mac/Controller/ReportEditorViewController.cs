/*
 * Builds the macOS editor for one exam's report. SetReportInfo loads the report data through the
 * report manager, fills the exam image table and the template combo box, and picks the template
 * whose name matches the report's. InitData turns that template's blocks into AppKit controls
 * stacked from the top of a scroll view; each control is tagged with its element id and prefilled
 * from the report's element values. SaveValues reads those controls back into the report, and
 * preview, template switching, saving and submitting all call it first. Image slots are filled
 * from the exam table's selection through InputImageView.SelectedView, and _examFileToken links
 * each shown image to its file token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using miviVel.Mac.Helpers;
using miviVel.Mac.MacControls;
using miviVel.ReportGenerator;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using IElement = Alsaren.miviVel.Report.Shared.Interfaces.IElement;
using ReportInfo = Alsaren.miviVel.Report.Shared.Models.ReportInfo;

namespace miviVel.Mac.Controller
{
    [Register("ReportEditorViewController")]
    public partial class ReportEditorViewController : NSViewController
    {
        /// <summary>
        /// Running distance in points from the top of the content view to the bottom of the last
        /// placed control. Each control's y is the view height minus this value, because a plain
        /// NSView's y axis grows upward. It is reset by InitData and grown by every block or
        /// element that gets laid out.
        /// </summary>
        private double                                                  _offset;
        /// <summary>
        /// True between ViewDidAppear and ViewDidDisappear. SetReportInfo rebuilds the controls
        /// only while this is set; otherwise the build waits for ViewDidAppear.
        /// </summary>
        private bool                                                    _isLoad;
        /// <summary>
        /// True when SetReportInfo got no existing ReportInfo. It is cleared after a save, and its
        /// inverse is passed to the uploader on submit.
        /// </summary>
        private bool                                                    _isSaveReportCache;
        private ExamRecord                                              _examRecord;
        /// <summary>
        /// The report being edited, taken from the report manager's data as NewReportInfo. Controls
        /// read their initial values from its ElementValues, and SaveValues writes them back there.
        /// </summary>
        private ReportInfo                                              _reportInfo;
        private NSView                                                  _contentView;
        private IReportTemplateDocument                                         _selectedReportTemplate;
        private readonly INewReportManager                              _reportManager;
        private readonly IPlatformManager                               _platformManager;
        /// <summary>
        /// Tag objects seen while building controls, keyed by tag id. SaveValues needs them to add
        /// a value for an id the report has no entry for yet, since ElementValues is keyed by the
        /// tag object. The first tag seen for an id is kept.
        /// </summary>
        private Dictionary<string, ElementTag>                          _reportElementTags;
        /// <summary>
        /// Maps an image's ExamDataId, which is also the image view's Identifier, to that image's
        /// file token. SaveValues uses it to turn displayed images back into FileImageValues. It is
        /// recreated on every InitData.
        /// </summary>
        private Dictionary<string, string>                              _examFileToken;
        /// <summary>
        /// Set through SetExamRecordRefreshAction and invoked only after a submit has uploaded the
        /// report and closed the window.
        /// </summary>
        private Action                                                  OnExamRecordRefresh;
        public IEnumerable<IReportTemplateDocument>                             ReportTemplates { get; private set; }

        #region Outlets
        [Outlet]
        private NSButton CloseButton { get; set; }

        [Outlet]
        private NSButton PreviewButton { get; set; }

        [Outlet]
        private NSScrollView ReportEditorView { get; set; }

        [Outlet]
        private NSTableView ReportImageTable { get; set; }

        [Outlet]
        private NSComboBox ReportTemplateSelect { get; set; }

        [Outlet]
        private NSButton SaveButton { get; set; }

        [Outlet]
        private NSTextField SelectTemplateLabel { get; set; }

        [Outlet]
        private NSButton SubmitButton { get; set; }
        #endregion

        #region Init
        // Called when created from unmanaged code
        public ReportEditorViewController(IntPtr handle) : base(handle)
        {
            _isLoad            = false;
            // Both managers are resolved once from the AppManager singleton. The template manager
            // is instead looked up on each SetReportInfo call.
            _reportManager     = AppManager.Instance.GetManager<INewReportManager>();
            _platformManager   = AppManager.Instance.GetManager<IPlatformManager>();
            _reportElementTags = new Dictionary<string, ElementTag>();
            _examFileToken     = new Dictionary<string, string>();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            // _isLoad is set before InitData so that a later SetReportInfo knows it may rebuild
            // the controls straight away.
            _isLoad = true;
            InitStyle();
            InitData();
        }

        public override void ViewDidDisappear()
        {
            _isLoad = false;
            base.ViewDidDisappear();
        }

        private void InitStyle()
        {
            // 标签文字
            SelectTemplateLabel.StringValue         = TranslateHelper.Translate("ReportTemplateSelect");

            // 按钮样式
            PreviewButton.WantsLayer                = true;
            // Layer is only usable because WantsLayer was set on the line above. All four buttons
            // get the same light-blue fill and 5-point corners.
            PreviewButton.Layer.BackgroundColor     = NSColor.FromRgb(122, 196, 254).CGColor;
            PreviewButton.Layer.CornerRadius        = 5;
            PreviewButton.Title                     = TranslateHelper.Translate("Preview");
            SaveButton.Title                        = TranslateHelper.Translate("Save");
            SaveButton.WantsLayer                   = true;
            SaveButton.Layer.BackgroundColor        = NSColor.FromRgb(122, 196, 254).CGColor;
            SaveButton.Layer.CornerRadius           = 5;
            SubmitButton.Title                      = TranslateHelper.Translate("Commit");
            SubmitButton.WantsLayer                 = true;
            SubmitButton.Layer.BackgroundColor      = NSColor.FromRgb(122, 196, 254).CGColor;
            SubmitButton.Layer.CornerRadius         = 5;
            CloseButton.Title                       = TranslateHelper.Translate("Close");
            CloseButton.WantsLayer                  = true;
            CloseButton.Layer.BackgroundColor       = NSColor.FromRgb(122, 196, 254).CGColor;
            CloseButton.Layer.CornerRadius          = 5;
            // 报告图片样式
            ReportImageTable.RowHeight              = 192;
        }

        private void InitData()
        {
            _offset                 = 0.0;
            // Tokens are rebuilt from scratch while the image views are regenerated, so stale
            // entries from a previous template do not survive.
            _examFileToken          = new Dictionary<string, string>();
            // The content view starts exactly as tall as the visible scroll area. InitializeBlocks
            // positions controls against that height and advances _offset as it goes.
            _contentView            = new NSView(new CGRect(0, 0, ReportEditorView.Frame.Width - 20, ReportEditorView.Frame.Height));
            InitializeBlocks(_selectedReportTemplate?.Blocks, _contentView);
            // When the controls overflow, every subview is shifted up by the overflow and the view
            // grows to fit. Example: view height 600, _offset 900 gives a shift of 300, so a
            // control at y 440 moves to 740 and the view becomes 920 tall.
            if (_contentView.Frame.Height < _offset)
            {
                foreach (var view in _contentView.Subviews)
                {
                    view.Frame          = new CGRect(view.Frame.X, view.Frame.Y + (_offset - _contentView.Frame.Height), view.Frame.Width, view.Frame.Height);
                }
                // The extra 20 points leave a margin below the last control.
                _contentView.SetFrameSize(new CGSize(ReportEditorView.Frame.Width, _offset + 20));
            }
            ReportEditorView.DocumentView   = _contentView;
            if (ReportEditorView.HasVerticalScroller)
            {
                ReportEditorView.VerticalScroller.FloatValue   = 0;
            }
            // Scrolling to maxY minus the visible height shows the top of the document. Example:
            // content 920 and view 600 scroll to y 320.
            ReportEditorView.ContentView.ScrollToPoint(new CGPoint(0, _contentView.Frame.GetMaxY() - ReportEditorView.Bounds.Height));
        }
        #endregion

        #region Public
        public void SetReportInfo(ExamRecord examRecord, ReportInfo reportInfo = null)
        {
            // With no ReportInfo passed, the manager builds a new report and the upload on submit
            // is told so through this flag.
            _isSaveReportCache  = reportInfo == null;
            _examRecord         = examRecord;
            // The manager owns the report data. _reportInfo below is whatever NewReportInfo it
            // exposes after this call.
            _reportManager.InitializeReportData(examRecord, reportInfo);
            var reportData      = _reportManager.ReportData;
            _reportInfo         = reportData.NewReportInfo;
            // The image table is filled before any controls are built, because
            // GetViewByFileImageValues copies images out of this table's rows when an image value
            // has no buffer.
            LoadImagesSection(reportData);
            var reportTemplateManager = AppManager.Instance.GetManager<IReportTemplateManager>();
            // Refresh runs before ReportTemplates is read, so the list and the combo box show the
            // manager's current templates.
            reportTemplateManager.Refresh();
            ReportTemplates     = reportTemplateManager.ReportTemplates.ToList();
            // Templates are matched by name only. The result is null when the report has no
            // template or no name matches.
            _selectedReportTemplate  =  ReportTemplates.FirstOrDefault(f => f.Name == _reportInfo?.Template?.Name);
            ReportTemplateSelect.RemoveAll();
            foreach (var reportTemplate in ReportTemplates)
            {
                ReportTemplateSelect.Add(new NSString(reportTemplate.Name));
            }
            // If no listed template matches, the report's own template is still used for layout,
            // but nothing is selected in the combo box.
            if (_selectedReportTemplate == null)
            {
                _selectedReportTemplate = _reportInfo?.Template;
            }
            else
            {
                ReportTemplateSelect.Select(new NSString(_selectedReportTemplate.Name));
            }
            // Before the view has appeared, the rebuild is left to ViewDidAppear, which calls
            // InitData itself.
            if (_isLoad)
            {
                InitData();
            }
            _reportManager.InitializeReportDataAsync(_examRecord.Id);
        }

        public void SetExamRecordRefreshAction(Action examRecordRefresh)
        {
            OnExamRecordRefresh = examRecordRefresh;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Adds controls for each block into contentView in list order. Paragraph elements go
        /// through GenerateElement. Table cells recurse into the same contentView, so their
        /// contents are stacked vertically rather than laid out as a grid. Other block kinds are
        /// skipped.
        /// </summary>
        private void InitializeBlocks(IReadOnlyList<IBlockElement> blocks, NSView contentView)
        {
            if (blocks == null)
            {
                return;
            }
            foreach (var block in blocks)
            {
                if (block is Paragraph paragraph)
                {
                    foreach (var element in paragraph.Elements)
                    {
                        contentView.AddSubview(GenerateElement(element, contentView));
                    }
                    continue;
                }
                if (block is RTTable table)
                {
                    // Cells are visited in the order the Cells collection enumerates them, and
                    // that order sets their vertical position.
                    foreach (var position in table.Cells)
                    {
                        InitializeBlocks(position.Value.Blocks, contentView);
                    }
                    continue;
                }
                if (block is InputImageList)
                {
                    // An image list slot takes 160 points: a 150-point view plus a 10-point gap.
                    _offset                    += 160.0;
                    // Image lists pass false as the last argument, while single InputImage
                    // elements pass true. SaveValues tells the two apart by IsSingleImage.
                    var inputImageView          = new InputImageView(20, ReportEditorView.Frame.Height - _offset, 560, 150, false);
                    inputImageView.Identifier   = block.Tag.Id;
                    object value                = null;
                    if (!string.IsNullOrWhiteSpace(block?.Tag?.Id))
                    {
                        // FirstOrDefault over the dictionary yields a default pair when the id is
                        // missing, so its null Value leaves value null.
                        value                   = _reportInfo.ElementValues.FirstOrDefault(t => t.Key.Id == block.Tag.Id).Value?.GetValue();
                        if (!_reportElementTags.ContainsKey(block.Tag.Id))
                        {
                            _reportElementTags.TryAdd(block.Tag.Id, block.Tag);
                        }
                    }
                    // Only a non-empty image list hides the hint text and shows the images, at a
                    // content height of 140.
                    if (value is IEnumerable<IImageElementValue> values && values.Count() > 0)
                    {
                        inputImageView.HintText.Hidden  = true;
                        inputImageView.DocumentView     = GetViewByFileImageValues(values, 140);
                    }
                    contentView.AddSubview(inputImageView);
                }
            }
        }

        /// <summary>
        /// Completion callback for UpdateRemoteImages. It builds the Word document from
        /// _reportInfo, writes it as preview.docx in the account folder and opens it. Only when the
        /// document is a ReportWordDocument does it restore the preview button.
        /// </summary>
        private void OnRemoteImagesCompleted()
        {
            var wordDocument  = ReportWordDocumentManager.GetGenerateWordDocument(_reportInfo);
            if (wordDocument == null)
            {
                return;
            }
            if (wordDocument is ReportWordDocument reportWordDocument)
            {
                // FileMode.Create overwrites any earlier preview, so there is only one preview
                // file per account folder.
                using (var fs = new FileStream($"{_platformManager.AccountIdFolder}/preview.docx", FileMode.Create, FileAccess.ReadWrite))
                {
                    reportWordDocument.Save(fs, Syncfusion.DocIO.FormatType.Docx);
                    reportWordDocument.Close();
                }
                // UseShellExecute hands the .docx path to the system, which opens it in the
                // default application for that file type.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo($"{_platformManager.AccountIdFolder}/preview.docx") { UseShellExecute = true });
                reportWordDocument.Dispose();
                // The button is updated through the main dispatcher because this callback is the
                // completion handler passed to UpdateRemoteImages, and AppKit views must be
                // changed on the main thread.
                _platformManager.MainDispatcher.Invoke(() => {
                    PreviewButton.Title = TranslateHelper.Translate("Preview");
                    PreviewButton.Enabled = true;
                });
            }
        }

        private static void SubstituteFont(object sender, Syncfusion.DocIO.DLS.SubstituteFontEventArgs args)
        {
            // Replace existing font with new font
            args.AlternateFontName = "Songti SC";
        }

        /// <summary>
        /// Binds the exam image table to the report data. Its delegate callback copies the selected
        /// row images into whichever InputImageView is currently SelectedView, replacing that
        /// view's previous content.
        /// </summary>
        private void LoadImagesSection(ReportData reportData)
        {
            var remoteExamTableDataSource     = new RemoteExamTableDataSource(reportData);
            ReportImageTable.DataSource       = remoteExamTableDataSource;
            ReportImageTable.Delegate         = new RemoteExamTableDelegate(() => {
                // Selection changes are ignored until some image slot has been selected as the
                // drop target.
                if (InputImageView.SelectedView == null)
                {
                    return;
                }
                NSView contentView;
                nuint[] selectedRows;
                // A single-image slot takes only the table's SelectedRow, while a list slot takes
                // every selected row. Each image gets a 300-point-wide column.
                if (InputImageView.SelectedView.IsSingleImage)
                {
                    contentView         = new NSView(new CGRect(0, 0, 300, InputImageView.SelectedView.Frame.Height - 10));
                    // SelectedRow is -1 when nothing is selected, which maps to an empty array.
                    selectedRows        = ReportImageTable.SelectedRow < 0 ? new nuint[0] : new nuint[] { (nuint)ReportImageTable.SelectedRow };
                }
                else
                {
                    // Example: three selected rows in a 150-point-tall slot give a 900×140 content
                    // view, holding three 295×135 images at x 0, 300 and 600.
                    contentView         = new NSView(new CGRect(0, 0, ReportImageTable.SelectedRows.Count * 300, InputImageView.SelectedView.Frame.Height - 10));
                    selectedRows        = ReportImageTable.SelectedRows.ToArray();
                }
                if (selectedRows != null && selectedRows.Length > 0)
                {
                    InputImageView.SelectedView.HintText.Hidden = true;
                    for (var index = 0; index < selectedRows.Length; index++)
                    {
                        // The row view's Identifier becomes the new image view's Identifier.
                        // SaveValues later reads it as the ExamDataId, and as the token when
                        // _examFileToken has no entry for it.
                        var view        = ReportImageTable.GetView(0, (int)selectedRows[index], true);
                        if (view.Subviews[0] is NSImageView imageView)
                        {
                            var newImageView    = new NSImageView(new CGRect(index * 300, 5, 295, InputImageView.SelectedView.Frame.Height - 15));
                            newImageView.Identifier     = view.Identifier;
                            newImageView.WantsLayer     = true;
                            newImageView.Layer.BackgroundColor  = NSColor.Black.CGColor;
                            newImageView.ImageScaling   = NSImageScale.ProportionallyUpOrDown;
                            // The image is copied, so the slot and the table row do not share one
                            // NSImage instance.
                            newImageView.Image          = imageView.Image.Copy() as NSImage;
                            contentView.AddSubview(newImageView);
                        }
                    }
                }
                else
                {
                    // With nothing selected, the hint is shown again and the slot gets an empty
                    // content view.
                    InputImageView.SelectedView.HintText.Hidden = false;
                }
                InputImageView.SelectedView.DocumentView        = contentView;
            }, remoteExamTableDataSource, true);
        }

        /// <summary>
        /// Builds one control for a paragraph element, placed at height minus _offset after _offset
        /// has been advanced by the element's slot. The control's Identifier is the element's tag
        /// id, which lets SaveValues map it back. The element's current value prefills the control.
        /// </summary>
        private NSView GenerateElement(IElement element, NSView contentView)
        {
            object value = null;
            if (!string.IsNullOrWhiteSpace(element?.Tag?.Id))
            {
                value = _reportInfo.ElementValues.FirstOrDefault(t => t.Key.Id == element.Tag.Id).Value?.GetValue();
                if (!_reportElementTags.ContainsKey(element.Tag.Id))
                {
                    _reportElementTags.TryAdd(element.Tag.Id, element.Tag);
                }
            }
            // The height is read once so every branch positions against the same top edge.
            var height                  = ReportEditorView.Frame.Height;
            // A single image slot uses 160 points and shows only a FileImageValue, at a content
            // height of 145.
            if (element is InputImage inputImage)
            {
                _offset                += 160.0;
                var inputImageView      = new InputImageView(20, ReportEditorView.Frame.Height - _offset, 560, 150, true);
                inputImageView.Identifier = inputImage.Tag.Id;
                if (value is FileImageValue fileImage)
                {
                    inputImageView.HintText.Hidden  = true;
                    inputImageView.DocumentView     = GetViewByFileImageValues(new List<FileImageValue>() { fileImage }, 145);
                }
                return inputImageView;
            }
            // Static text gets no Identifier, so SaveValues skips it.
            if (element is StaticText text)
            {
                _offset                += 30.0;
                return new NSTextField(new CGRect(20, height - _offset, 560, 20)) { Editable = false, Bordered = false, DrawsBackground = false, StringValue = text.Text?.Trim() };
            }
            if (element is InputText inputText)
            {
                if (inputText.TextWrap)
                {
                    // A wrapping text box is an 80-point scroll view holding a resizable
                    // NSTextView. The extra 10 points after it form the gap to the next control.
                    _offset            += 80.0;
                    var scrollView      = new NSScrollView(new CGRect(20, height - _offset, 560, 80));
                    scrollView.Identifier     = inputText.Tag.Id;
                    scrollView.HasVerticalScroller      = true;
                    scrollView.AutomaticallyAdjustsContentInsets    = false;
                    scrollView.BorderType               = NSBorderType.BezelBorder;
                    var innerView       = new NSTextView(new CGRect(0, 0, 540, 78));
                    innerView.TextContainer.WidthTracksTextView  = true;
                    innerView.VerticallyResizable       = true;
                    innerView.HorizontallyResizable     = true;
                    innerView.AutoresizingMask          = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
                    innerView.MinSize                   = new CGSize(0, 0);
                    innerView.MaxSize                   = new CGSize(float.MaxValue, float.MaxValue);
                    innerView.Editable          = !inputText.IsReadOnly;
                    innerView.Value             = value?.ToString() ?? string.Empty;
                    scrollView.DocumentView     = innerView;
                    _offset            += 10.0;
                    return scrollView;
                }
                else
                {
                    // A single-line field is placed after advancing 20 points, and the following
                    // 10 points form the gap. The y is taken before the gap is added.
                    _offset            += 20.0;
                    var textField       = new NSTextField(new CGRect(20, height - _offset, 560, 22)) { Identifier = inputText.Tag.Id, StringValue = value?.ToString() ?? string.Empty, Editable = !inputText.IsReadOnly };
                    _offset            += 10.0;
                    return textField;
                }
            }
            if (element is SingleSelected selected)
            {
                _offset                += 20.0;
                // Single choices use a non-editable combo box whose items come from the element,
                // in order.
                var singleSelected      =  new NSComboBox(new CGRect(20, height - _offset, 560, 25)) { Identifier = selected.Tag.Id, Editable = false};
                foreach (var item in selected.Items)
                {
                    singleSelected.Add(new NSString(item));
                }
                // A stored value is selected by its text. A blank value leaves nothing selected.
                if (!string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    singleSelected.Select(new NSString(value.ToString()));
                }
                _offset            += 10.0;
                return singleSelected;
            }
            if (element is MultiSelected multiSelected)
            {
                // A multi-choice list is an 80-point scroll view around a header-less table that
                // allows multiple selection.
                _offset                += 80.0;
                var scrollView          = new NSScrollView(new CGRect(20, height - _offset, 560, 80));
                scrollView.Identifier   = multiSelected.Tag.Id;
                scrollView.HasVerticalScroller      = true;
                scrollView.AutomaticallyAdjustsContentInsets = false;
                scrollView.BorderType               = NSBorderType.BezelBorder;
                var innerView           = new NSTableView(new CGRect(0, 0, 540, 70));
                innerView.HeaderView    = null;
                innerView.AllowsMultipleSelection   = true;
                // A random GUID gives the single column an identifier that is unique to this
                // table.
                var multiselectedColumn = new NSTableColumn(Guid.NewGuid().ToString());
                multiselectedColumn.MinWidth        = 530;
                innerView.AddColumn(multiselectedColumn);

                var multiSelectedDataSource         = new MultiSelectedDataSource(multiSelected.Items);
                innerView.DataSource                = multiSelectedDataSource;
                innerView.Delegate                  = new MultiSelectedDelegate(multiSelectedDataSource);
                // Only a list of TextElementValue is restored. Each item whose text equals any
                // stored value has its row index selected.
                if (value is IEnumerable<TextElementValue> innerValue)
                {
                    var indexes                     = new List<nuint>();
                    for (var index = 0; index < multiSelected.Items.Count; index++)
                    {
                        if (innerValue.Any(t => t.Value == multiSelected.Items[index]))
                        {
                            indexes.Add((nuint)index);
                        }
                    }
                    var indexSet                    = NSIndexSet.FromArray(indexes.ToArray());
                    innerView.SelectRows(indexSet, false);
                }
                scrollView.DocumentView = innerView;
                _offset                += 10.0;
                return scrollView;
            }
            if (element is DateTimeElement time)
            {
                _offset                += 30.0;
                DateTime? defaultDate   = null;
                // A real-time date starts at the current time, but a stored DateTime value
                // overrides it.
                if (time.IsRealTime)
                {
                    defaultDate         = DateTime.Now;
                }
                if (value is DateTime result)
                {
                    defaultDate         = result;
                }
                return new DateSelect(contentView, defaultDate, new CGRect(20, height - _offset, 560, 25)) { Identifier = time.Tag.Id, Editable = !time.IsReadOnly };
            }
            // Unknown element kinds produce an empty view that does not advance _offset.
            return new NSView();
        }

        /// <summary>
        /// Lays the images out side by side, each in a 300-point column, and records each one's
        /// file token in _examFileToken. An image with bytes is decoded directly. One without bytes
        /// is copied from the exam table row whose view Identifier equals its ExamDataId.
        /// </summary>
        private NSView GetViewByFileImageValues(IEnumerable<IImageElementValue> fileImages, double viewHeight)
        {
            // Returns an empty view when there are no images or when viewHeight is below 1.
            if (fileImages == null || !fileImages.Any() || viewHeight < 1)
            {
                return new NSView();
            }
            var tempFileImages      = fileImages.ToArray();
            // Example: two images at height 140 give a 600×140 view, with 295×125 images at x 0
            // and 300 and y 5.
            var view                = new NSView(new CGRect(0, 0, tempFileImages.Length * 300, viewHeight));
            for (var index = 0; index < tempFileImages.Length; index++)
            {
                // Entries that are not FileImageValue leave their 300-point column empty.
                var image           = tempFileImages[index] as FileImageValue;
                if (image != null)
                {
                    if (image.ImageBuffer != null && image.ImageBuffer.Size > 0)
                    {
                        var imageView   = new NSImageView(new CGRect(index * 300, 5, 295, viewHeight - 15));
                        imageView.Identifier                = image.ExamDataId;
                        imageView.WantsLayer                = true;
                        imageView.Layer.BackgroundColor     = NSColor.Black.CGColor;
                        imageView.ImageScaling              = NSImageScale.ProportionallyUpOrDown;
                        imageView.Image                     = new NSImage(NSData.FromArray(image.ImageBuffer.GetBytes()));
                        view.AddSubview(imageView);
                        // A repeated ExamDataId keeps the token of the last image that has it.
                        if (_examFileToken.ContainsKey(image.ExamDataId))
                        {
                            _examFileToken[image.ExamDataId] = image.Value;
                        }
                        else
                        {
                            _examFileToken.TryAdd(image.ExamDataId, image.Value);
                        }
                    }
                    else
                    {
                        // Searches the table rows for the matching identifier and stops at the
                        // first match. If no row matches, that column stays empty and no token is
                        // recorded.
                        for (var innerIndex = 0; innerIndex < ReportImageTable.RowCount; innerIndex++)
                        {
                            var key     = ReportImageTable.GetView(0, innerIndex, true)?.Identifier;
                            if (ReportImageTable.GetView(0, innerIndex, true)?.Subviews[0] is NSImageView innerImageView && key == image.ExamDataId)
                            {
                                var imageView   = new NSImageView(new CGRect(index * 300, 5, 295, viewHeight - 15));
                                imageView.Identifier                = key;
                                imageView.WantsLayer                = true;
                                imageView.Layer.BackgroundColor     = NSColor.Black.CGColor;
                                imageView.ImageScaling              = NSImageScale.ProportionallyUpOrDown;
                                imageView.Image                     = innerImageView.Image.Copy() as NSImage;
                                view.AddSubview(imageView);
                                if (_examFileToken.ContainsKey(key))
                                {
                                    _examFileToken[key] = image.Value;
                                    break;
                                }
                                else 
                                {
                                    _examFileToken.TryAdd(key, image.Value);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return view;
        }

        /// <summary>
        /// Copies every identified direct subview of the editor's document view into
        /// _reportInfo.ElementValues, choosing the value type by control type. Table cell contents
        /// are direct subviews too, because InitializeBlocks flattens them.
        /// </summary>
        private void SaveValues()
        {
            if (ReportEditorView.DocumentView is NSView contentView)
            {
                foreach (var view in contentView.Subviews)
                {
                    // Controls without an Identifier, such as static text and empty placeholder
                    // views, hold no report value.
                    if (view.Identifier == null)
                    {
                        continue;
                    }
                    // This is the existing entry's value object, or null when the report has no
                    // entry for this id.
                    var value                   = _reportInfo.ElementValues.FirstOrDefault(t => t.Key.Id == view.Identifier).Value;
                    IElementValue elementValue  = null;
                    // NSComboBox is a subclass of NSTextField, so combo boxes also match here, and
                    // their StringValue becomes the text value.
                    if (view is NSTextField stringTextField)
                    {
                        elementValue            = new TextElementValue(stringTextField.StringValue);
                    }
                    else if (view is NSComboBox selectTextField)
                    {
                        elementValue            = new TextElementValue(selectTextField.StringValue);
                    }
                    else if (view is DateSelect dateSelect)
                    {
                        elementValue            = new DateTimeElementValue(dateSelect.Value);
                    }
                    else if (view is InputImageView inputImageView)
                    {
                        if (inputImageView.IsSingleImage)
                        {
                            if (inputImageView.ContentView.Subviews != null && inputImageView.ContentView.Subviews.Length != 0)
                            {
                                // The first image inside the slot's content supplies the key. Its
                                // token comes from _examFileToken, and the key itself is used when
                                // no token is found or the token is blank.
                                var key         = inputImageView.ContentView.Subviews[0].Subviews.FirstOrDefault()?.Identifier;
                                var fileToken   = string.Empty;
                                if (!string.IsNullOrWhiteSpace(key) && _examFileToken.ContainsKey(key))
                                {
                                    _examFileToken.TryGetValue(key, out fileToken);
                                }
                                if (string.IsNullOrWhiteSpace(fileToken))
                                {
                                    fileToken   = key;
                                }
                                // An empty single-image slot produces no value, so whatever is
                                // stored for it stays unchanged.
                                elementValue    = new FileImageValue(fileToken) { ExamDataId = key };
                            }
                        }
                        else
                        {
                            var fileImages = new List<FileImageValue>();
                            if (inputImageView.ContentView.Subviews != null && inputImageView.ContentView.Subviews.Length != 0)
                            {
                                foreach (var subView in inputImageView.ContentView.Subviews[0].Subviews)
                                {
                                    // List slots map every image the same way, and an empty slot
                                    // yields an empty image list instead of no value.
                                    fileImages.Add(new FileImageValue(_examFileToken.ContainsKey(subView.Identifier) ? _examFileToken[subView.Identifier] : subView.Identifier) { ExamDataId = subView.Identifier });
                                }
                            }
                            elementValue        = new ImageListElementValue(fileImages);
                        }
                    }
                    else if (view is NSScrollView scrollTextField)
                    {
                        if (scrollTextField.DocumentView is NSTableView innerSelectTextField)
                        {
                            var strings         = new List<TextElementValue>();
                            // Each selected row's view Identifier becomes one entry of the string
                            // list.
                            foreach (var index in innerSelectTextField.SelectedRows)
                            {
                                strings.Add(new TextElementValue(innerSelectTextField.GetView(0, (int)index, true)?.Identifier));
                            }
                            elementValue        = new StringListElementValue(strings);
                        }
                        else if (scrollTextField.DocumentView is NSTextView innerTextView)
                        {
                            elementValue        = new TextElementValue(innerTextView.Value);
                        }
                    }
                    if (elementValue != null)
                    {
                        // A new value is added only when a tag for this id was recorded during
                        // building. Otherwise the existing value object is updated in place.
                        if (value == null)
                        {
                            if (_reportElementTags.ContainsKey(view.Identifier))
                            {
                                _reportInfo.ElementValues.Add(_reportElementTags[view.Identifier], elementValue);
                            }
                        }
                        else
                        {
                            value.SetValue(elementValue.GetValue());
                        }
                    }
                }
            }
        }
        #endregion

        #region Actions
        [Action("OnCloseButtonClick:")]
        private void OnCloseButtonClick(NSButton sender)
        {
            // Both View and Window may be null, and closing then does nothing.
            View?.Window?.Close();
        }

        [Action("OnPreviewButtonClick:")]
        private void OnPreviewButtonClick(NSButton sender)
        {
            try
            {
                // The button stays disabled and shows "Loading" until OnRemoteImagesCompleted
                // restores it on the main thread.
                sender.Enabled = false;
                sender.Title = TranslateHelper.Translate("Loading");
                SaveValues();
                _reportManager.InitializeReportInfoImages(_reportInfo);
                // UpdateRemoteImages receives OnRemoteImagesCompleted as its completion callback.
                // Exceptions thrown while this handler runs are only logged.
                _reportManager.UpdateRemoteImages(_reportInfo, OnRemoteImagesCompleted);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"OnPreviewButtonClick exception: {ex}");
            }
        }

        [Action("OnReportTemplateSelected:")]
        private void OnReportTemplateSelected(NSComboBox sender)
        {
            // Values are saved before switching, so entries typed under the old template remain in
            // _reportInfo for ids that the new template shares.
            SaveValues();
            // A name with no match sets the template to null, and InitData then builds an empty
            // editor.
            _selectedReportTemplate = ReportTemplates.FirstOrDefault(f => f.Name == sender.StringValue);
            _reportInfo.Template = _selectedReportTemplate;
            InitData();
        }

        [Action("OnSaveButtonClick:")]
        private void OnSaveButtonClick(NSButton sender)
        {
            SaveValues();
            _reportInfo.Template = _selectedReportTemplate;
            _reportManager.SaveReport(_reportInfo);
            MacHelper.AlertWithTranslate("SaveSuccess");
            // The flag is cleared so that a later submit passes true to the uploader.
            _isSaveReportCache = false;
            View?.Window?.Close();
        }

        [Action("OnSubmitButtonClick:")]
        private void OnSubmitButtonClick(NSButton sender)
        {
            try
            {
                SaveValues();
                // The image check applies only when the report has a ReportImages entry. A
                // non-null entry counts as having images, unless it is an image list with no
                // items.
                if (_reportInfo.ElementValues.ContainsKey(ElementTag.ReportImages))
                {
                    var result      = _reportInfo.ElementValues[ElementTag.ReportImages];
                    var isHasImage  = result != null;
                    if (result != null && result is ImageListElementValue images)
                    {
                        isHasImage  = images.Value.Any();
                    }
                    // Without images, the user must confirm before the submit continues.
                    // Cancelling returns with nothing uploaded.
                    if (!isHasImage && !MacHelper.Confirm(TranslateHelper.Translate("ContinueWithoutImageConfirmation")))
                    {
                        return;
                    }
                }
                // Preview images are regenerated from the current values on every submit. They are
                // left empty when the platform has no generator.
                _reportInfo.PreviewImages.Clear();
                if (_platformManager.ReportPreviewImagesGenerater != null)
                {
                    var images      = _platformManager.ReportPreviewImagesGenerater.GenerateReportPreviewImages(_reportInfo);
                    _reportInfo.PreviewImages.AddRange(images);
                }
                // The manager's ReportData is uploaded, with the inverse of _isSaveReportCache as
                // the second argument.
                _reportManager.ReportUploader.Upload(_reportManager.ReportData, !_isSaveReportCache);
                // After the upload call, the exam's local reports are deleted, the window closes
                // and the exam list refresh runs.
                _reportManager.DeleteLocalReports(_examRecord.Id);
                View?.Window?.Close();
                OnExamRecordRefresh.Invoke();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"OnUploadExecute exception: {ex}");
            }
        }
        #endregion

        /// <summary>
        /// Disposes each designer outlet that is set and clears its reference.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (CloseButton != null)
            {
                CloseButton.Dispose();
                CloseButton = null;
            }
            if (ReportEditorView != null)
            {
                ReportEditorView.Dispose();
                ReportEditorView = null;
            }
            if (PreviewButton != null)
            {
                PreviewButton.Dispose();
                PreviewButton = null;
            }
            if (ReportImageTable != null)
            {
                ReportImageTable.Dispose();
                ReportImageTable = null;
            }
            if (ReportTemplateSelect != null)
            {
                ReportTemplateSelect.Dispose();
                ReportTemplateSelect = null;
            }
            if (SaveButton != null)
            {
                SaveButton.Dispose();
                SaveButton = null;
            }
            if (SelectTemplateLabel != null)
            {
                SelectTemplateLabel.Dispose();
                SelectTemplateLabel = null;
            }
            if (SubmitButton != null)
            {
                SubmitButton.Dispose();
                SubmitButton = null;
            }
        }
    }
}
