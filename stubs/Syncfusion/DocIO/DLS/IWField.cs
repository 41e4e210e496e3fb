// Stand-in for Syncfusion.DocIO.DLS.IWField of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public interface IWField : IWTextRange
    {
    }
}
