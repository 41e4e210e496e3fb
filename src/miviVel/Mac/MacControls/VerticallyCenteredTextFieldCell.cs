using AppKit;

namespace miviVel.Mac.MacControls
{
    /// <summary>
    /// The cell of a table's text cells that draws its text in the middle of the row's height rather
    /// than at the top; headless there is nothing to draw, so it is a plain text field cell.
    /// </summary>
    class VerticallyCenteredTextFieldCell : NSTextFieldCell
    {
    }
}
