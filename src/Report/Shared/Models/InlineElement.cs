/*
 * Abstract base for inline report elements; it adds no state and only forwards the parent to
 * Element.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public abstract class InlineElement : Element, IInLineElemnt
    {

        #region 公共方法

        protected InlineElement(IElement parent) : base(parent)
        {
        }

        #endregion
    }
}
