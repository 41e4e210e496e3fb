/*
 * Holds the four outer border lines of a table or block element; each side is created once and
 * never replaced, and Clone returns a copy with its own four RTBorder objects, each filled from
 * the matching side of this one through Update.
 */
namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <summary>
    /// 表格，区块元素外边线
    /// </summary>
    public class Borders
    {
        public RTBorder Left { get; }

        public RTBorder Top { get; }

        public RTBorder Right { get; }

        public RTBorder Bottom { get; }

        public Borders()
        {
            Left = new RTBorder();
            Top = new RTBorder();
            Right = new RTBorder();
            Bottom = new RTBorder();
        }

        public Borders Clone()
        {
            var bordersClone = new Borders();
            bordersClone.Left.Update(Left);
            bordersClone.Top.Update(Top);
            bordersClone.Right.Update(Right);
            bordersClone.Bottom.Update(Bottom);
            return bordersClone;
        }
    }
}
