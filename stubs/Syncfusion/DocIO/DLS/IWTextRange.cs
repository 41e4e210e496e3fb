// Stand-in for Syncfusion.DocIO.DLS.IWTextRange of the paid Syncfusion DocIO package.
namespace Syncfusion.DocIO.DLS
{
    public interface IWTextRange : IEntity
    {
        string Text { get; set; }

        WCharacterFormat CharacterFormat { get; }
    }
}
