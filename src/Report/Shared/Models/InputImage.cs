/*
 * A single image element used as report input, centered both ways by default, that also presents
 * the image-list element shape with fixed values so it can be handled like a list holding one
 * image. Clone copies the shared image settings and then the input flags.
 */
using Newtonsoft.Json;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class InputImage : RTImage, IInputImage, IInputImageListElement
    {
        public static readonly RTColor ImageBorderColor = RTColor.DimGray;

        public string Comment { get; set; }

        public bool IsReadOnly { get; set; }

        public bool HasBorder { get; set; }

        public bool TransparentBackground { get; set; }

        /// <summary>
        /// Column always reads 1 and HasGap always reads false; assignments to either are ignored.
        /// </summary>
        public int Column
        {
            get => 1;
            set { }
        }

        public bool HasGap
        {
            get => false;
            set { }
        }

        /// <summary>
        /// Border state is stored only in HasBorder; this property reads it and discards writes.
        /// </summary>
        public bool HasImageBorder
        {
            get => HasBorder;
            set { }
        }

        public const int ImageBorderThickness = 1;

        public const int ImageBorderPadding = 3;

        public const int ImageBorderIncreament = 7;

        public InputImage(IElement parent): base(parent)
        {
            ElementType = ElementType.InputImage;
            HorizontalAlignment = HorizontalLayout.Center;
            VerticalAlignment  = VerticalLayout.Center;
        }

        public IElementValue GetDefaultValue()
        {
            return new FileImageValue(string.Empty);
        }

        public override IElement Clone()
        {
            // The clone is built with a null parent.
            var clone = new InputImage(null);
            InitilizeCloneImageElement(clone);
            clone.Comment = Comment;
            clone.IsReadOnly = IsReadOnly;
            clone.HasBorder = HasBorder;
            clone.TransparentBackground = TransparentBackground;
            return clone;
        }
    }
}
