// Stand-in for Syncfusion.DocIO.DLS.Borders of the paid Syncfusion DocIO package: the borders of a
// table or cell. Setting BorderType, LineWidth or Color here sets it on every side, and for a table
// on the lines between rows (Horizontal) too.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class Borders
    {
        private BorderStyle _borderType;
        private float _lineWidth;
        private Color _color;

        public Border Left { get; } = new Border();

        public Border Top { get; } = new Border();

        public Border Right { get; } = new Border();

        public Border Bottom { get; } = new Border();

        public Border Horizontal { get; } = new Border();

        public BorderStyle BorderType
        {
            get
            {
                return _borderType;
            }
            set
            {
                _borderType = value;
                foreach (var border in All)
                {
                    border.BorderType = value;
                }
            }
        }

        public float LineWidth
        {
            get
            {
                return _lineWidth;
            }
            set
            {
                _lineWidth = value;
                foreach (var border in All)
                {
                    border.LineWidth = value;
                }
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                foreach (var border in All)
                {
                    border.Color = value;
                }
            }
        }

        private Border[] All => new[] { Left, Top, Right, Bottom, Horizontal };
    }
}
