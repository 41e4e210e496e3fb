/*
 * Base for image elements, defaulting to a 200 by 200 size with uniform stretch. Its clone helper
 * copies the shared element fields plus stretch and size onto a new image.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;


namespace Alsaren.miviVel.Report.Shared.Models
{
    public abstract class RTImage : InlineElement, IImage
    {
        protected RTImage(IElement parent) : base(parent)
        {
            Stretch = ImageStretch.Uniform;
            Width = 200;
            Height = 200;
        }


        public ImageStretch Stretch { get; set; }

        public double Width { get; set; }
        public double Height { get; set; }

        protected void InitilizeCloneImageElement(IImage image)
        {
            InitializeCloneElement(image);
            image.Stretch = Stretch;
            image.Width = Width;
            image.Height = Height;
        }
    }
}
