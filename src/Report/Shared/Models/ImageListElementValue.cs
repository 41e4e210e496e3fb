/*
 * List of image values that reports ValueType.ImageList.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class ImageListElementValue : ListElementValue<IImageElementValue>
    {
        public ImageListElementValue(IEnumerable<IImageElementValue> imageElementValues) 
            : base(imageElementValues)
        {
            ValueType = ValueType.ImageList;
        }

        public override IElementValue Clone()
        {
            // Value returns a fresh list, so the copy has its own list but holds the same item
            // objects.
            return new ImageListElementValue(Value);
        }
    }

}
