// Stand-in for Syncfusion.DocIO.DLS.WTextRange of the paid Syncfusion DocIO package: a run of text
// with one character format.
namespace Syncfusion.DocIO.DLS
{
    public class WTextRange : Entity, IWTextRange
    {
        public string Text { get; set; } = string.Empty;

        public WCharacterFormat CharacterFormat { get; } = new WCharacterFormat();
    }
}
