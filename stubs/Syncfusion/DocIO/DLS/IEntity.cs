// Stand-in for Syncfusion.DocIO.DLS.IEntity of the paid Syncfusion DocIO package: a part of a
// document, which knows what holds it.
namespace Syncfusion.DocIO.DLS
{
    public interface IEntity
    {
        Entity Owner { get; }
    }
}
