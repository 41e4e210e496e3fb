// Stand-in for Syncfusion.DocIO.DLS.IWPicture of the paid Syncfusion DocIO package.
using Syncfusion.DocIO;

namespace Syncfusion.DocIO.DLS
{
    public interface IWPicture : IEntity
    {
        float Width { get; set; }

        float Height { get; set; }

        ShapeHorizontalAlignment HorizontalAlignment { get; set; }

        ShapeVerticalAlignment VerticalAlignment { get; set; }
    }
}
