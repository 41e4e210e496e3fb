/*
 * Holds a report template as three ordered lists of block elements (header, body and footer), plus
 * page geometry, tags and default font settings. Each list is a NotificationList whose change
 * callback re-raises a matching document-level event, so listeners see additions and removals
 * through BlocksCollectionChanged, HeadersCollectionChanged and FootersCollectionChanged. The Add,
 * Insert and Remove methods keep each block's Index in step with its position in its list. New
 * elements come from the static CreateElement factory, which gives text-like elements a font name
 * set when a document is constructed. Clone copies the settings and clones each block under the
 * new document.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class ReportTemplateDocument : IReportTemplateDocument, Alsaren.IUS.Common.Interfaces.IFileStorage
    {
        public string Id { get; set; }


        public DateTime UpdateTime { get; set; }

        public bool IsCustom { get; set; }

        public string Author { get; set; }

        public string Name { get; set; }

        public RTThickness PagePadding { get; set; }

        public RTPageSize PageSize { get; set; }

        public double? HeaderHeight { get; set; }

        public double? FooterHeight { get; set; }

        public double HeaderDistance { get; set; }

        public double FooterDistance { get; set; }

        /// <summary>
        /// Keyed by ElementTag.Id; AddTag keeps the first tag stored for an Id and ignores later
        /// ones.
        /// </summary>
        public Dictionary<string, ElementTag> Tags { get; }

        /// <summary>
        /// Each read builds a new List snapshot of the private list, so callers cannot add or
        /// remove through it, and Clone can loop over it while adding to the copy's own lists.
        /// </summary>
        public IReadOnlyList<IBlockElement> Blocks
        {
            get { return _blocks.ToList(); }
        }
        public IReadOnlyList<IBlockElement> Header
        {
            get { return _headers.ToList(); }
        }

        public IReadOnlyList<IBlockElement> Footer
        {
            get { return _footers.ToList(); }
        }

        /// <summary>
        /// These three events fire only through the public Raise methods below; the PageSize and
        /// height properties are plain auto-properties and raise nothing when set.
        /// </summary>
        public event EventHandler<IElement> CurrentElementChanged;
        public event EventHandler PageSizeChanged;
        public event EventHandler HeightChanged;

        public double BaseFontSize { get; set; }

        /// <summary>
        /// Backing lists for Blocks, Header and Footer; each is created with a handler that
        /// forwards its changes as the matching document event.
        /// </summary>
        private readonly NotificationList<IBlockElement> _blocks;
        private readonly NotificationList<IBlockElement> _headers;
        private readonly NotificationList<IBlockElement> _footers;

        public event EventHandler<CollectionChangedArgs<IBlockElement>> BlocksCollectionChanged;
        public event EventHandler<CollectionChangedArgs<IBlockElement>> HeadersCollectionChanged;
        public event EventHandler<CollectionChangedArgs<IBlockElement>> FootersCollectionChanged;

        public bool InvertColor { get; set; }


        public ReportTemplateDocument()
        {
            // The field is static, so each new document sets the default font for all later
            // CreateElement calls, based on the current language.
            _fontName = TranslateHelper.CurrentLanguage == "Chinese" ? "宋体" : "Arial";
            Id = Guid.NewGuid().ToString();
            PageSize = RTPageSize.A4;
            PagePadding = new RTThickness(56.83);

            // A null height counts as zero in GetPageClientHeight, so by default only the 34-unit
            // distances and the padding decide the top and bottom margins.
            FooterHeight = HeaderHeight = null;
            Tags = new Dictionary<string, ElementTag>();

            //Blocks
            _blocks = new NotificationList<IBlockElement>(OnBlocksCollectionChanged);
            _headers = new NotificationList<IBlockElement>(OnHeadersCollectionChanged);
            _footers = new NotificationList<IBlockElement>(OnFootersCollectionChanged);
            BaseFontSize = 9;
            HeaderDistance = FooterDistance = 34;
        }

        /// <summary>
        /// Takes tags from the flat list built by GetAllElements and skips elements without one; a
        /// tag used by several elements appears once per element.
        /// </summary>
        public IEnumerable<ElementTag> GetAllTags()
        {
            return GetAllElements().Select(e => e.Tag).Where(t => t != null);
        }

        /// <summary>
        /// Results are in header, body, footer order; each section goes through
        /// GetElementsFromBlocks, so its contents follow that method's per-block rules.
        /// </summary>
        public IEnumerable<IElement> GetAllElements()
        {
            var elements = GetElementsFromBlocks(Header).ToList();
            elements.AddRange(GetElementsFromBlocks(Blocks));
            elements.AddRange(GetElementsFromBlocks(Footer));
            return elements;
        }

        public static IReportTemplateDocument Load(Stream stream, IReportTemplateSerializer reportTemplateSerializer)
        {
            return null;
        }
        /// <summary>
        /// Reading is left entirely to the serializer; the document adds no checks of its own.
        /// </summary>
        public static IReportTemplateDocument Load(string filePath, IReportTemplateSerializer reportTemplateSerializer)
        {
            return reportTemplateSerializer.DeSerialize(filePath);

        }
        public void Save(string filePath, IReportTemplateSerializer reportTemplateSerializer)
        {
            reportTemplateSerializer.Serialize(filePath, this);
        }

        public void Save(Stream stream, IReportTemplateSerializer reportTemplateSerializer)
        {
        }
        /// <summary>
        /// 增加一个blcok
        /// </summary>
        /// <param name="block"></param>
        public void AddBlock(IBlockElement block)
        {
            // The new Index is the count before adding, e.g. a list of 3 blocks gives Index 3,
            // which is the block's position after Add.
            int count = _blocks.Count;
            block.Index = count;
            _blocks.Add(block);
        }
        /// <summary>
        /// 删除block
        /// </summary>
        /// <param name="block"></param>
        public void RemoveBlock(IBlockElement block)
        {
            if (_blocks.Contains(block))
            {
                _blocks.Remove(block);
            }
            // Every block at or above the removed Index shifts down by one, e.g. removing Index 1
            // from 0,1,2,3 renumbers the rest to 0,1,2.
            foreach (var b in _blocks.Where(b => b.Index >= block.Index))
            {
                b.Index = b.Index - 1;
            }
        }

        public void InsertBlock(IBlockElement block, int index)
        {
            // Any exception is logged and not rethrown, so the caller receives no error.
            try
            {
                // Indices at or above the target shift up first so the new block can take that
                // index without a duplicate, e.g. inserting at 1 into 0,1,2 gives 0,2,3 and the
                // new block 1.
                foreach (var b in _blocks.Where(b => b.Index >= index))
                {
                    b.Index = b.Index + 1;
                }
                block.Index = index;
                _blocks.Insert(index, block);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Insert block error {ex}");
            }
        }

        /// <summary>
        /// Same Index rule as AddBlock, applied to the footer list.
        /// </summary>
        public void AddFooterBlock(IBlockElement block)
        {
            int count = _footers.Count;
            block.Index = count;
            _footers.Add(block);
        }

        /// <summary>
        /// Same renumbering as RemoveBlock, applied to the footer list.
        /// </summary>
        public void RemoveFooterBlock(IBlockElement block)
        {
            if (_footers.Contains(block))
            {
                _footers.Remove(block);
            }
            foreach (var b in _footers.Where(b => b.Index >= block.Index))
            {
                b.Index = b.Index - 1;
            }
        }

        /// <summary>
        /// Same shift-then-insert steps and error logging as InsertBlock, applied to the footer
        /// list.
        /// </summary>
        public void InsertFooterBlock(IBlockElement block, int index)
        {
            try
            {
                foreach (var b in _footers.Where(b => b.Index >= index))
                {
                    b.Index = b.Index + 1;
                }
                block.Index = index;
                _footers.Insert(index, block);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Insert footer block error {ex}");
            }
        }

        /// <summary>
        /// Usable width is the page width less the left and right padding, e.g. 600 with padding 50
        /// and 50 gives 500.
        /// </summary>
        public double GetPageClientWidth()
        {
            return PageSize.Width - PagePadding.Left - PagePadding.Right;
        }

        /// <summary>
        /// Each margin is the larger of the padding and the header or footer height plus its
        /// distance. E.g. with top padding 56.83, header height 30 and distance 34, the top is 64.
        /// With a null footer the bottom is max(56.83, 34) = 56.83, so a height of 842 leaves 842 −
        /// 64 − 56.83 = 721.17.
        /// </summary>
        public double GetPageClientHeight()
        {
            var headerHeight = HeaderHeight ?? 0;
            var topPadding = Math.Max(PagePadding.Top, (headerHeight + HeaderDistance));
            var footerHeight = FooterHeight ?? 0;
            var bottomPadding = Math.Max(PagePadding.Bottom, (footerHeight + FooterDistance));
            return PageSize.Height - topPadding - bottomPadding;
        }

        public void AddHeaderBlock(IBlockElement block)
        {
            int count = _headers.Count;
            block.Index = count;
            _headers.Add(block);
        }

        public void RemoveHeaderBlock(IBlockElement block)
        {
            if (_headers.Contains(block))
            {
                _headers.Remove(block);
            }
            foreach (var b in _headers.Where(b => b.Index >= block.Index))
            {
                b.Index = b.Index - 1;
            }
        }

        public void InsertHeaderBlock(IBlockElement block, int index)
        {
            try
            {
                foreach (var b in _headers.Where(b => b.Index >= index))
                {
                    b.Index = b.Index + 1;
                }
                block.Index = index;
                _headers.Insert(index, block);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Insert header block error {ex}");
            }
        }

        /// <summary>
        /// The first tag stored for an Id wins; a later tag with the same Id is ignored and does
        /// not replace it.
        /// </summary>
        public void AddTag(ElementTag tag)
        {
            if (Tags.ContainsKey(tag.Id)) return; Tags.Add(tag.Id, tag);
        }

        public void RemoveTag(ElementTag tag)
        {
            if (Tags.ContainsKey(tag.Id))
                Tags.Remove(tag.Id);
        }

        /// <summary>
        /// Matches T against each supported element type and calls its constructor. Depending on
        /// the type, parent is passed as is or cast to IElement or IGrid; an explicit cast throws
        /// InvalidCastException when a non-null parent lacks that interface. Text, selection,
        /// date-time and page-number elements also get the shared default font. Any other T returns
        /// null.
        /// </summary>
        public static T CreateElement<T>(IReportElement parent) where T : Element
        {

            if (typeof(T) == typeof(Space))
            {
                return new Space((IElement)parent) as T;
            }
            if (typeof(T) == typeof(Line))
            {
                return new Line((IElement)parent) as T;
            }
            if (typeof(T) == typeof(StaticImage))
            {
                return new StaticImage((IElement)parent) as T;
            }
            if (typeof(T) == typeof(InputImage))
            {
                return new InputImage((IElement)parent) as T;
            }
            if (typeof(T) == typeof(InputImageList))
            {
                return new InputImageList(parent) as T;
            }
            if (typeof(T) == typeof(AtlasElement))
            {
                return new AtlasElement(parent) as T;
            }
            if (typeof(T) == typeof(StaticText))
            {
                return new StaticText((IElement)parent) { FontName = _fontName } as T;
            }
            if (typeof(T) == typeof(InputText))
            {
                return new InputText((IElement)parent) { FontName = _fontName } as T;
            }
            if (typeof(T) == typeof(SingleSelected))
            {
                return new SingleSelected((IElement)parent) { FontName = _fontName } as T;
            }
            if (typeof(T) == typeof(MultiSelected))
            {
                return new MultiSelected((IElement)parent) { FontName = _fontName } as T;
            }
            if (typeof(T) == typeof(Paragraph))
            {
                return new Paragraph(parent) as T;
            }
            if (typeof(T) == typeof(RTGrid))
            {
                return new RTGrid(parent) as T;
            }
            if (typeof(T) == typeof(RTCell))
            {
                return new RTCell((IGrid)parent) as T;
            }

            if (typeof(T) == typeof(RTTable))
            {
                return new RTTable(parent) as T;
            }
            if (typeof(T) == typeof(DateTimeElement))
            {
                return new DateTimeElement((IElement)parent) { FontName = _fontName } as T;
            }
            if (typeof(T) == typeof(PageNumberElement))
            {
                return new PageNumberElement((IElement)parent) { FontName = _fontName } as T;
            }

            return null;
        }

        /// <summary>
        /// Each Raise method invokes its event only when a handler is attached, and always passes
        /// this document as the sender.
        /// </summary>
        public void RaiseCurrentElementChanged(IElement element)
        {
            CurrentElementChanged?.Invoke(this, element);
        }

        public void RaisePageSizeChanged()
        {
            PageSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseHeightChanged()
        {
            HeightChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by every document and every CreateElement call; it is written by each
        /// constructor.
        /// </summary>
        private static string _fontName;

        /// <summary>
        /// Deep copy except tags, which share the same ElementTag instances.
        /// </summary>
        public ReportTemplateDocument Clone()
        {
            // Starting from a new document gives the copy its own lists and tag dictionary; the Id
            // is then copied, so the original and the clone carry the same Id.
            var result = new ReportTemplateDocument();
            result.Id = Id;
            result.Author = Author;
            result.Name = Name;
            result.IsCustom = IsCustom;
            result.UpdateTime = UpdateTime;
            // Padding is rebuilt from its four sides so the copy holds its own RTThickness
            // instance, while PageSize is assigned directly.
            result.PagePadding = new RTThickness(PagePadding.Left, PagePadding.Top, PagePadding.Right, PagePadding.Bottom);
            result.PageSize = PageSize;
            result.BaseFontSize = BaseFontSize;
            result.HeaderHeight = HeaderHeight;
            result.FooterHeight = FooterHeight;
            result.HeaderDistance = HeaderDistance;
            result.FooterDistance = FooterDistance;
            result.InvertColor = InvertColor;

            // Only the dictionary is new; both documents hold the same ElementTag instances.
            foreach (var tag in Tags)
            {
                result.Tags.Add(tag.Key, tag.Value);
            }

            // Each block is cloned, given the copy as its parent and added through AddBlock, which
            // renumbers Index from 0 in list order. A clone that is not an IBlockElement is
            // dropped.
            foreach (var block in Blocks)
            {
                var element = block.Clone() as IBlockElement;
                if (element != null)
                {
                    element.Parent = result;
                    result.AddBlock(element);
                }
            }
            foreach (var header in Header)
            {
                var element = header.Clone() as IBlockElement;
                if (element != null)
                {
                    element.Parent = result;
                    result.AddHeaderBlock(element);
                }
            }
            foreach (var footer in Footer)
            {
                var element = footer.Clone() as IBlockElement;
                if (element != null)
                {
                    element.Parent = result;
                    result.AddFooterBlock(element);
                }
            }
            return result;
        }

        /// <summary>
        /// Each of the three handlers wraps the list's removed and added items in a new args
        /// object, so subscribers see this document as the sender rather than the list.
        /// </summary>
        private void OnFootersCollectionChanged(object sender, CollectionChangedArgs<IBlockElement> e)
        {
            FootersCollectionChanged?.Invoke(this, new CollectionChangedArgs<IBlockElement>(e.RemovedItems, e.AddedItems));
        }

        private void OnHeadersCollectionChanged(object sender, CollectionChangedArgs<IBlockElement> e)
        {
            HeadersCollectionChanged?.Invoke(this, new CollectionChangedArgs<IBlockElement>(e.RemovedItems, e.AddedItems));
        }

        private void OnBlocksCollectionChanged(object sender, CollectionChangedArgs<IBlockElement> e)
        {
            BlocksCollectionChanged?.Invoke(this, new CollectionChangedArgs<IBlockElement>(e.RemovedItems, e.AddedItems));
        }

        /// <summary>
        /// Paragraphs and grids add their Elements collections rather than themselves, image lists
        /// and atlases add themselves, and any other block type adds nothing.
        /// </summary>
        private IEnumerable<IElement> GetElementsFromBlocks(IEnumerable<IBlockElement> blockElements)
        {
            var elements = new List<IElement>();
            foreach (IBlockElement block in blockElements)
            {
                var paragraph = block as Paragraph;
                if (paragraph != null)
                    elements.AddRange(paragraph.Elements);
                var grid = block as RTGrid;
                if (grid != null)
                    elements.AddRange(grid.Elements);
                if (block is InputImageList || block is AtlasElement)
                {
                    elements.Add((IElement)block);
                }
            }
            return elements;
        }
    }
}
