namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// Where a cell starts in its grid and how many rows and columns it spans. Positions are equal
    /// when all four values are, so a position that is a dictionary key must leave the dictionary
    /// before it changes.
    /// </summary>
    public class CellPostion
    {
        public int Row { get; set; }

        public int Column { get; set; }

        public int RowSpan { get; set; }

        public int ColumnSpan { get; set; }

        public CellPostion(int row, int column, int rowSpan, int columnSpan)
        {
            Row = row;
            Column = column;
            RowSpan = rowSpan;
            ColumnSpan = columnSpan;
        }

        public CellPostion Clone()
        {
            return new CellPostion(Row, Column, RowSpan, ColumnSpan);
        }

        public override bool Equals(object obj)
        {
            return obj is CellPostion other && Row == other.Row && Column == other.Column && RowSpan == other.RowSpan && ColumnSpan == other.ColumnSpan;
        }

        public override int GetHashCode()
        {
            return ((Row * 397 ^ Column) * 397 ^ RowSpan) * 397 ^ ColumnSpan;
        }
    }
}
