/*
 * List of review comment values that reports ValueType.CommentStringList.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <inheritdoc />
    /// <summary>
    /// 用于审阅模块的评论赋值类
    /// </summary>
    public class ReportCommentsElementValue : ListElementValue<CommentTextElementValue>
    {
        public ReportCommentsElementValue(IEnumerable<CommentTextElementValue> textElementValues)
            : base(textElementValues)
        {
            ValueType = ValueType.CommentStringList;
        }

        public override IElementValue Clone()
        {
            // Value returns a new list, so the clone's list is separate, yet its
            // CommentTextElementValue items are the same instances.
            return new ReportCommentsElementValue(Value);
        }
    }
}
