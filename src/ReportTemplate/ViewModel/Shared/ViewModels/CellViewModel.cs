/*
 * Presents one table cell element for editing: its blocks appear as child view models in Blocks
 * and its four borders as border view models. The constructor fills Blocks from the element's
 * existing blocks, then subscribes to the element's block-collection and background events so
 * later model changes show up in the view model. DoDispose removes both subscriptions. Edits such
 * as AddBlock or Background write to the element and set IsChanged. Blocks itself changes only in
 * Initialize and OnBlockCollectionChanged, never directly in AddBlock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class CellViewModel : ElementViewModel<ICell>
    {
        /// <summary>
        /// Handed to every child view model built by CreateElementViewModel; may be null, since the
        /// constructor defaults it.
        /// </summary>
        readonly ReportInfo _reportInfo;


        /// <summary>
        /// Each border stays null when the element has no border on that side (see
        /// InitializeBorders).
        /// </summary>
        public BorderViewModel TopBorder { get; private set; }
        public BorderViewModel LeftBorder { get; private set; }
        public BorderViewModel RightBorder { get; private set; }
        public BorderViewModel BottomBorder { get; private set; }
        public ObservableCollection<IBlockViewModel> Blocks { get; }

        /// <summary>
        /// The Equals check means assigning the current color neither sets IsChanged nor raises
        /// PropertyChanged.
        /// </summary>
        public RTColor Background { get => Element.Background; set {
                if (!Element.Background.Equals(value))
                {
                    IsChanged = true;
                    Element.Background = value;
                    OnPropertyChanged(()=>Background);
                }
            } }

        /// <summary>
        /// Kept only in the view model, not on the element, until CreateParagraphForDefaultText
        /// turns it into a paragraph and clears it.
        /// </summary>
        private string _defaultTextValue;

        public string DefaultTextValue { get {
                return _defaultTextValue;
            } set {
                if(_defaultTextValue != value)
                {
                    IsChanged = true;
                    _defaultTextValue = value;
                    OnPropertyChanged(()=> DefaultTextValue);
                }
            } }

        public CellViewModel(ICell element,ReportInfo reportInfo = null) : base(element)
        {
            _reportInfo = reportInfo;
            // Blocks must exist before Initialize, which adds to it, and before the collection
            // handler is attached.
            Blocks = new ObservableCollection<IBlockViewModel>();
            Initialize();
            InitializeBorders();
            Element.BlocksCollectionChanged += OnBlockCollectionChanged;
            Element.OnCellBackGroundChanged += OnCellBackGroundChanged;
        }

        /// <summary>
        /// The getter already returns the element's new color, so the setter's Equals check sees no
        /// change. That skips IsChanged, and the explicit notification below is what updates the
        /// view.
        /// </summary>
        private void OnCellBackGroundChanged(object sender, EventArgs e)
        {
            Background = Element.Background;
            OnPropertyChanged(()=>Background);
        }

        /// <summary>
        /// Gives all four sides the same brush, style and thickness; UpdateBoder skips any side
        /// that is missing or styled None.
        /// </summary>
        public void UpdateBorders(RTColor borderBrush, RTBorderStyle borderStyle, float thickness)
        {
            UpdateBoder(LeftBorder, borderBrush, borderStyle, thickness);
            UpdateBoder(TopBorder, borderBrush, borderStyle, thickness);
            UpdateBoder(RightBorder, borderBrush, borderStyle, thickness);
            UpdateBoder(BottomBorder, borderBrush, borderStyle, thickness);
        }

        /// <summary>
        /// Only the element's blocks are cleared; Blocks changes only if the element reports the
        /// removals through BlocksCollectionChanged.
        /// </summary>
        public override void Delete()
        {
            Element.ClearBlocks();
        }

        public Paragraph CreateParagraphForDefaultText()
        {
            var paragraph = ReportTemplateDocument.CreateElement<Paragraph>(Element);
            // A null or empty default text still yields an empty paragraph in the cell.
            if (!string.IsNullOrEmpty(DefaultTextValue))
            {
                StaticText text = new StaticText(paragraph)
                {
                    Text = DefaultTextValue
                };
                paragraph.AddElement(text);
            }
            AddBlock(paragraph);
            // Runs after the paragraph is added so the default text is consumed exactly once;
            // later calls produce empty paragraphs.
            DefaultTextValue = null;
            return paragraph;
        }

        public void AddBlock(IBlockElement block)
        {
            IsChanged = true;
            Element.AddBlock(block);
        }

        /// <summary>
        /// Inline elements of every paragraph and grid come first, then the block view models
        /// themselves. Example: a paragraph with two elements followed by an image list gives four
        /// items: the two elements, the paragraph, the image list.
        /// </summary>
        public IEnumerable<IElementViewModel> GetAllElements()
        {
            var elementViewModels = Blocks.SelectMany(GetElements).ToList();
            elementViewModels.AddRange(Blocks);
            return elementViewModels;
        }

        void Initialize()
        {
            foreach (var elementBlock in Element.Blocks)
            {
                // Any block whose view model is not an IBlockViewModel is left out of Blocks.
                if(CreateElementViewModel(elementBlock,this, _reportInfo) is IBlockViewModel viewModel)
                {
                    Blocks.Add(viewModel);
                }
            }
        }

        /// <summary>
        /// Any block type other than paragraph or grid contributes no inner elements.
        /// </summary>
        IEnumerable<IElementViewModel> GetElements(IBlockViewModel blockViewModel)
        {
            switch (blockViewModel)
            {
                case ParagraphViewModel paragraphViewModel:
                    return paragraphViewModel.Elements;
                case GridViewModel tableViewModel:
                    return tableViewModel.Elements;                
                default:
                    return new List<IElementViewModel>();
            }
        }

        protected override void DoDispose()
        {
            base.DoDispose();
            // Detaches both handlers attached in the constructor so the element no longer calls
            // into this view model.
            Element.BlocksCollectionChanged -= OnBlockCollectionChanged;
            this.Element.OnCellBackGroundChanged -= OnCellBackGroundChanged;
        }

        void InitializeBorders()
        {
            if (Element.Borders.Left != null)
            {
                LeftBorder = new BorderViewModel(Element.Borders.Left);
            }

            if (Element.Borders.Top != null)
            {
                TopBorder = new BorderViewModel(Element.Borders.Top);
            }

            if (Element.Borders.Right != null)
            {
                RightBorder = new BorderViewModel(Element.Borders.Right);
            }

            if (Element.Borders.Bottom != null)
            {
                BottomBorder = new BorderViewModel(Element.Borders.Bottom);
            }

        }

        /// <summary>
        /// IsChanged is set for every event, even one whose items match no case below.
        /// </summary>
        private void OnBlockCollectionChanged(object sender, CollectionChangedArgs<IBlockElement> e)
        {
            IsChanged = true;
            
            // Each added block is inserted at its own Index so Blocks follows the element's order;
            // block types not listed here are ignored.
            foreach (IBlockElement addedBlock in e.AddedItems)
            {
                switch (addedBlock)
                {
                    case Paragraph paragraph:
                        {
                            var paragraphViewModels = (ParagraphViewModel)CreateElementViewModel(paragraph, this, _reportInfo);
                            Blocks.Insert(addedBlock.Index, paragraphViewModels);
                            break;
                        }
                    case RTTable table:
                        {
                            var tableViewModel = (TableViewModel)CreateElementViewModel(table, this, _reportInfo);
                            Blocks.Insert(addedBlock.Index, tableViewModel);
                            break;
                        }
                    case RTGrid grid:
                        {
                            var gridViewModel = (GridViewModel)CreateElementViewModel(grid, this, _reportInfo);
                            Blocks.Insert(addedBlock.Index, gridViewModel);
                            break;
                        }
                    case InputImageList imageList:
                        {
                            var iamgeListViewModel = (InputImageListViewModel)CreateElementViewModel(imageList, this, _reportInfo);
                            Blocks.Insert(addedBlock.Index, iamgeListViewModel);
                            break;
                        }
                }
            }

            foreach (var removedBlock in e.RemovedItems)
            {
                // Removed blocks are matched by Id; an Id with no view model in Blocks is ignored.
                var viewModel =
                    Blocks.FirstOrDefault(b => b.Id == removedBlock.Id);
                if (viewModel != null)
                {
                    Blocks.Remove(viewModel);
                }
            }
        }

        private  void UpdateBoder(BorderViewModel border, RTColor borderBrush, RTBorderStyle borderStyle, float thickness)
        {
            // A missing side or one styled None stays as it is, so UpdateBorders never turns on a
            // hidden side.
            if(border == null || border.BorderStyle == RTBorderStyle.None) return;

            border.BorderStyle = borderStyle;
            border.BorderBrush = borderBrush;
            border.Thickness = thickness;
        }

    }
}
