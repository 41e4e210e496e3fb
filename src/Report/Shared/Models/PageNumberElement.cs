/*
 * A text element that carries a page number style; cloning copies the shared text settings and the
 * style into a new instance with no parent.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{

    public class PageNumberElement: TextElement, IPageNumberElement
    {
        public PageNumberStyle PageNumberStyle { get; set; }

        public PageNumberElement(IElement parent) : base(parent)
        {
            ElementType = ElementType.PageNumber;
        }

        public override IElement Clone()
        {
            var element=new PageNumberElement(null);
            this.InitializeCloneTextElement(element);
            element.PageNumberStyle = this.PageNumberStyle;
            return element;
        }
    }
}
