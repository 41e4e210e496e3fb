/*
 * Wraps a report element model in a bindable view model and builds view models for its child
 * elements. Most property setters write straight through to Element and, only when the value
 * differs, set IsChanged and raise a property notification. The Tag and IsSelected setters also
 * call virtual hooks first. CreateElementViewModel maps a model type to its view model and links
 * it to a parent, so GetParent can walk up the tree. For input elements it pairs the view model
 * with a value from ReportInfo through GetElementValue, which may add or replace entries in
 * ReportInfo.ElementValues. Delete detaches the element from its paragraph, cell or document
 * section and clears the document's current element.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class ElementViewModel<T> : Alsaren.IUS.Common.Client.ViewModels.ViewModel, IElementViewModel where T : class, IElement
    {
        /// <summary>
        /// Id is read from the wrapped element, so it always matches the model; Delete uses the
        /// element's Id to find it in the document's sections.
        /// </summary>
        public string Id => Element.Id;

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Equal values return early, so no hook or notification fires when a binding
                // pushes back the value it already has.
                if (_isSelected != value)
                {
                    _isSelected = value;

                    // The hook runs before the notification, so a subclass override can update its
                    // own state before listeners read IsSelected.
                    OnIsSelectedChanged();

                    OnPropertyChanged(() => IsSelected);
                }
            }
        }


        /// <summary>
        /// Dirty flag set by the element setters here and in the derived view models; its setter
        /// raises no property notification.
        /// </summary>
        public bool IsChanged
        {
            get { return _isChanged; }
            set
            {
                if (_isChanged != value)
                {
                    _isChanged = value;
                }
            }
        }

        public ElementTag Tag
        {
            get { return Element.Tag; }
            set
            {
                // The static Equals(object, object) is used so that a null Tag on either side
                // compares without throwing.
                if (!Equals(Element.Tag, value))
                {
                    // The dirty flag and the model are updated before OnElementTagChanged, so the
                    // hook sees the new Tag.
                    IsChanged = true;
                    Element.Tag = value;
                    OnElementTagChanged();
                    OnPropertyChanged(() => Tag);
                }
            }
        }

        public MeasureTag MeasureTag
        {
            get { return Element.MeasureTag; }
            set
            {
                if (!Equals(Element.MeasureTag, value))
                {
                    IsChanged = true;
                    Element.MeasureTag = value;
                    OnPropertyChanged(() => MeasureTag);
                }
            }
        }

        public T Element { get; }

        /// <summary>
        /// Set by the object initializers in CreateElementViewModel; this is the link GetParent
        /// follows upward.
        /// </summary>
        public IElementViewModel Parent { get; set; }


        public int Index
        {
            get { return Element.Index; }
            set
            {
                if (Element.Index != value)
                {
                    IsChanged = true;
                    Element.Index = value;
                    OnPropertyChanged(() => Index);
                }
            }
        }

        public HorizontalLayout HorizontalAlignment
        {
            get { return Element.HorizontalAlignment; }
            set
            {
                if (Element.HorizontalAlignment != value)
                {
                    IsChanged = true;
                    Element.HorizontalAlignment = value;
                    OnPropertyChanged(() => HorizontalAlignment);
                }
            }
        }

        public VerticalLayout VerticalAlignment
        {
            get { return Element.VerticalAlignment; }
            set
            {
                if (Element.VerticalAlignment != value)
                {
                    IsChanged = true;
                    Element.VerticalAlignment = value;
                    OnPropertyChanged(() => VerticalAlignment);
                }
            }
        }

        public RTThickness Margin
        {
            get { return Element.Margin; }
            set
            {
                if (!Margin.Equals(value))
                {
                    IsChanged = true;
                    Element.Margin = value;
                }
            }
        }

        private bool _isChanged;

        /// <summary>
        /// Off by default; InputImageListViewModel turns it on in its constructor.
        /// </summary>
        public bool IsElementTagRequired { get; set; }

        protected ElementViewModel(T element)
        {
            Element = element;
        }

        /// <summary>
        /// With no parent model the call does nothing; otherwise the element is removed from
        /// whichever parent kind matches and the document's current element is cleared.
        /// </summary>
        public virtual void Delete()
        {
            if (Element.Parent == null)
            {
                return;
            }

            // Fetched while the element is still attached, before any of the removals below.
            var template = Element.GetReportTemplateDocument();

            var paragraph = Element.Parent as Paragraph;

            if (paragraph != null)
            {
                paragraph.RemoveElement(Element);
                template.RaiseCurrentElementChanged(null);
            }

            var cell = Element.Parent as ICell;

            if (cell != null)
            {
                cell.RemoveBlock(Element as IBlockElement);
                template.RaiseCurrentElementChanged(null);
            }

            var reportTemplate = Element.Parent as IReportTemplateDocument;
            
            if (reportTemplate != null)
            {
                // At document level the element may sit in the body, footer or header. These are
                // searched by Id in that order, and only the first section that contains it is
                // changed; if none contains it, nothing is removed.
                if (template.Blocks.Any(b => b.Id == Element.Id))
                {
                    template.RemoveBlock(Element as IBlockElement);
                    template.RaiseCurrentElementChanged(null);
                }
                else if (template.Footer.Any(b => b.Id == Element.Id))
                {
                    template.RemoveFooterBlock(Element as IBlockElement);
                    template.RaiseCurrentElementChanged(null);
                }
                else if (template.Header.Any(b => b.Id == Element.Id))
                {
                    template.RemoveHeaderBlock(Element as IBlockElement);
                    template.RaiseCurrentElementChanged(null);
                }
            }
        }

        public IElement GetElement()
        {
            return Element;
        }

        /// <summary>
        /// Skips this view model itself and returns the nearest ancestor of type T1, or null once
        /// the root is passed. For a cell whose Parent is a GridViewModel,
        /// GetParent&lt;GridViewModel&gt;() returns that grid at once; any other type is asked of
        /// the grid in turn.
        /// </summary>
        public T1 GetParent<T1>() where T1 : class, IElementViewModel
        {
            return (Parent as T1) ?? Parent?.GetParent<T1>();
        }

        protected virtual void OnElementTagChanged()
        {
        }

        /// <summary>
        /// Tests the element's runtime type against each known model type in turn, and the first
        /// match wins. Every result gets parent as its Parent. An unrecognised type yields null,
        /// which callers such as GridViewModel filter out.
        /// </summary>
        protected IElementViewModel CreateElementViewModel(IElement element, IElementViewModel parent,
            ReportInfo reportInfo = null)
        {
            var space = element as Space;

            if (space != null)
            {
                return new SpaceViewModel(space) {Parent = parent};
            }

            var line = element as Line;

            if (line != null)
            {
                return new LineViewModel(line) {Parent = parent};
            }

            var staticImage = element as StaticImage;

            if (staticImage != null)
            {
                return new StaticImageViewModel(staticImage) {Parent = parent};
            }

            var inputImage = element as InputImage;

            if (inputImage != null)
            {
                // The value is cast to the type this view model takes; a value of another type
                // gives null, as does a missing ReportInfo or Tag.
                var elementValue = GetElementValue(reportInfo, element.Tag, inputImage) as FileImageValue;

                return new InputImageViewModel(inputImage, elementValue) {Parent = parent};
            }

            var inputImageList = element as InputImageList;

            if (inputImageList != null)
            {
                var elementValue = GetElementValue(reportInfo, element.Tag, inputImageList) as ImageListElementValue;

                // Input image lists, tables and cells go through virtual factory methods, so
                // subclasses can return derived view models.
                return CreateInputImageListElement(inputImageList, elementValue, parent);
            }

            var atlas = element as AtlasElement;

            if (atlas != null)
            {
                var ev = GetElementValue(reportInfo, element.Tag, atlas) as ImageListElementValue;

                return new AtlasViewModel(atlas, ev) {Parent = parent};
            }

            var staticText = element as StaticText;

            if (staticText != null)
            {
                return new StaticTextViewModel(staticText) {Parent = parent};
            }

            var inputText = element as InputText;

            if (inputText != null)
            {
                var elementValue = GetElementValue(reportInfo, element.Tag, inputText);

                // A diagnostic-entry tag selects the term view model only when ReportInfo is
                // present; otherwise the plain input-text view model is used.
                if (reportInfo != null && element.Tag?.ElementTagType == ElementTagType.DiagnosticEntry)
                {
                    return new TermTextViewModel(inputText, elementValue) {Parent = parent};
                }
                else
                {
                    return new InputTextViewModel(inputText, elementValue) {Parent = parent};
                }
            }

            var singleSelected = element as SingleSelected;

            if (singleSelected != null)
            {
                var elementValue = GetElementValue(reportInfo, element.Tag, singleSelected);

                return new SingleSelectedViewModel(singleSelected, elementValue) {Parent = parent};
            }

            var multiSelected = element as MultiSelected;

            if (multiSelected != null)
            {
                var elementValue = GetElementValue(reportInfo, element.Tag, multiSelected);

                return new MultiSelectedViewModel(multiSelected, elementValue) {Parent = parent};
            }

            var paragraph = element as Paragraph;

            if (paragraph != null)
            {
                return new ParagraphViewModel(paragraph, reportInfo) {Parent = parent};
            }

            var table = element as RTTable;

            if (table != null)
            {
                return CreateTableElement(table, reportInfo, parent);
            }

            var grid = element as RTGrid;

            if (grid != null)
            {
                return new GridViewModel(grid, reportInfo) {Parent = parent};
            }

            var cell = element as RTCell;

            if (cell != null)
            {
                return CreateCellElement(cell, reportInfo, parent);
            }

            var dateTimeElement = element as DateTimeElement;

            if (dateTimeElement != null)
            {
                var elementValue = GetElementValue(reportInfo, element.Tag, dateTimeElement);

                return new DateTimeViewModel(dateTimeElement, elementValue) {Parent = parent};
            }

            var pageNumberElement = element as PageNumberElement;

            if (pageNumberElement != null)
            {
                return new PageNumberElementViewModel(pageNumberElement) {Parent = parent};
            }

          
            // Element types not listed above produce no view model.
            return null;
        }

        protected virtual void OnIsSelectedChanged()
        {
        }

        protected virtual InputImageListViewModel CreateInputImageListElement(InputImageList element,
            ImageListElementValue elementValue,
            IElementViewModel parent)
        {
            return new InputImageListViewModel(element, elementValue) {Parent = parent};
        }
        

        protected virtual TableViewModel CreateTableElement(RTTable rtTable, ReportInfo reportInfo,
            IElementViewModel parent)
        {
            return new TableViewModel(rtTable, reportInfo) {Parent = parent};
        }

        protected virtual CellViewModel CreateCellElement(RTCell rtCell, ReportInfo reportInfo,
            IElementViewModel parent)
        {
            return new CellViewModel(rtCell, reportInfo) {Parent = parent};
        }

        /// <summary>
        /// Returns the value stored in reportInfo for the tag and repairs the store as it goes;
        /// with no reportInfo or no tag it returns null and changes nothing.
        /// </summary>
        private IElementValue GetElementValue(ReportInfo reportInfo, ElementTag elementTag, IElement element)
        {
            IElementValue value = null;

            if (reportInfo != null && elementTag != null)
            {
                if (reportInfo.ElementValues.ContainsKey(elementTag))
                {
                    value = reportInfo.ElementValues[elementTag];
                    var e = element as IInputElement;

                    if (e != null)
                    {
                        // The default is built on every call but kept only when the stored value
                        // is null or has another ValueType. For example, a stored value whose
                        // ValueType differs from the element's default is replaced both in the
                        // result and in ElementValues.
                        var newValue = e.GetDefaultValue();

                        if (value == null || value.ValueType != newValue.ValueType)
                        {
                            value = newValue;
                            reportInfo.ElementValues[elementTag] = newValue;
                        }
                    }
                }
                else //add missing element value
                {
                    // A missing entry is added only for input elements; for other elements the
                    // result stays null and the dictionary is left unchanged.
                    var e = element as IInputElement;

                    if (e != null)
                    {
                        value = e.GetDefaultValue();

                        reportInfo.ElementValues.Add(elementTag, value);
                    }
                }
            }

            return value;
        }
    }
}
