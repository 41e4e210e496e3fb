/*
 * A block element for a grid of input images, holding image size, column count, border, gap and
 * read-only settings; new lists default to two columns, left alignment and a gap. Its default
 * value is an empty image list, and Clone copies the settings but not the Elements list.
 */
using System.Collections.Generic;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Newtonsoft.Json;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class InputImageList : Element, IBlockElement, IInputImageListElement
    {
        public const float ImageListCellSpacing = 1.5f;

        public IReadOnlyList<IElement> Elements { get; }

        public double ImageWidth { get; set; }

        public double ImageHeight { get; set; }

        public bool HasImageBorder { get; set; }

        public int Column { get; set; }

        public bool IsReadOnly { get; set; }

        public bool TransparentBackground { get; set; }

        public bool HasGap { get; set; }

        public InputImageList(IReportElement parent): base(parent)
        {
            // Elements starts empty and is exposed only as a read-only list, so nothing here adds
            // to it.
            Elements = new List<IElement>();
            ElementType = ElementType.ImageList;
            Column = 2;
            HorizontalAlignment = HorizontalLayout.Left;
            HasGap = true;
        }

        public IElementValue GetDefaultValue()
        {
            return new ImageListElementValue(new List<IImageElementValue>());
        }

        public override IElement Clone()
        {
            // The clone has a null parent and its own empty Elements list; only the settings below
            // are copied.
            var clone = new InputImageList(null);
            InitializeCloneElement(clone);
            clone.ImageHeight = ImageHeight;
            clone.ImageWidth = ImageWidth;
            clone.HasImageBorder = HasImageBorder;
            clone.Column = Column;
            clone.IsReadOnly = IsReadOnly;
            clone.TransparentBackground = TransparentBackground;
            clone.HasGap = HasGap;
            return clone;
        }
    }
}
