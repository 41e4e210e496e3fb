/*
 * Text value for review comments that also carries the IsTitie flag; it reports
 * ValueType.CommentString, and Clone copies both the text and the flag.
 */
namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <inheritdoc />
    /// <summary>
    /// 用于审阅模块的评论模块赋值类
    /// </summary>
    public class CommentTextElementValue : TextElementValue
    {
        public bool IsTitie { get; set; }

        public CommentTextElementValue(string value, bool isTitile) : base(value)
        {
            ValueType = ValueType.CommentString;
            IsTitie = isTitile;
        }

        public override IElementValue Clone()
        {
            return new CommentTextElementValue(Value, IsTitie);
        }
    }
}
