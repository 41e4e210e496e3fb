/*
 * Common base that lets byte-array and file-backed image values sit in one IImageElementValue
 * list.
 */
namespace Alsaren.miviVel.Report.Shared.Models
{
    public abstract class ImageElementValue<T> : ElementValue<T>, IImageElementValue
    {
        protected ImageElementValue(T value) : base(value)
        {
        }
    }
}
