/*
 * Image element that carries its bytes directly. Clone copies the image settings and assigns the
 * same Source array reference, so both copies share one buffer.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class StaticImage : RTImage,IStaticImage
    {
        public byte[] Source { get; set; }

        public StaticImage(IElement parent):base(parent)
        {
            ElementType = ElementType.StaticImage;
        }

        public override IElement Clone()
        {
            var element = new StaticImage(null);
            InitilizeCloneImageElement(element);
            element.Source = Source;
            return element;
        }
    }
}
