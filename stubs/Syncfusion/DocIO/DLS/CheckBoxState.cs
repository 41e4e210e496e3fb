// Stand-in for Syncfusion.DocIO.DLS.CheckBoxState of the paid Syncfusion DocIO package: the
// character, and its font, that a check box shows in one state.
namespace Syncfusion.DocIO.DLS
{
    public class CheckBoxState
    {
        public string Font { get; set; }

        public string Value { get; set; }
    }
}
