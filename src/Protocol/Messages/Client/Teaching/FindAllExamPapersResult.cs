/*
 * Wraps one page of exam paper search results: the papers found and the total number of matches.
 * The public constructor adds each paper message to a list element. It then rebuilds ExamPapers by
 * passing every list entry through ExamPaperMessage.Convert, so the property reflects the list as
 * written rather than the caller's list. The message constructor repeats that conversion on the
 * received ExamPapers list and reads TotalCount, and Convert admits only the
 * FindAllExamPapersResult tag.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 搜索所有卷子结果
    /// </summary>
    internal class FindAllExamPapersResult : DictionaryMessage
    {
        /// <summary>
        /// 试卷列表
        /// </summary>
        public IReadOnlyList<ExamPaperMessage> ExamPapers { get; set; }
        /// <summary>
        /// 试卷总数
        /// </summary>
        public int TotalCount { get; }

        /// <summary>
        /// 搜索所有卷子结果
        /// </summary>
        /// <param name="examPapers"></param>
        /// <param name="totalCount"></param>
        public FindAllExamPapersResult(IReadOnlyList<ExamPaperMessage> examPapers, int totalCount) : base(TeachingTags.FindAllExamPapersResult)
        {
            var examPaperListElement = new ListElement();
            // examPapers must not be null. An empty list still produces an empty ExamPapers
            // element, and TotalCount is still written.
            foreach (var examPaperMessage in examPapers)
            {
                examPaperListElement.AddMessage(examPaperMessage);
            }
            ExamPapers = new List<ExamPaperMessage>(examPaperListElement.Value.Select(ExamPaperMessage.Convert).ToList());
            AddMessage(TeachingTags.ExamPapers, examPaperListElement);
            // TotalCount is stored separately from the list and is not derived from it; for
            // example, a page of 10 papers can carry a total of 57.
            TotalCount = totalCount;
            AddMessage(TeachingTags.TotalCount, new IntegerElement(totalCount));
        }


        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        private FindAllExamPapersResult(Message message):base(message)
        {
            ExamPapers = new List<ExamPaperMessage>(GetElement<ListElement>(TeachingTags.ExamPapers).Value.Select(ExamPaperMessage.Convert).ToList());
            TotalCount = GetElement<IntegerElement>(TeachingTags.TotalCount).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static FindAllExamPapersResult Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindAllExamPapersResult)
            {
                return null;
            }
            return new FindAllExamPapersResult(message);
        }
        #endregion 
    }
}
