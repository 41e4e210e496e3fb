/*
 * Carries one exam subject: its id, its name and the ids of the items it contains, as a keyed
 * message under the ExamSubjectMessage tag. The public constructor stores the values in properties
 * and writes them as Id, Subject and Items elements, with the items packed into one list element
 * holding one Item entry per string. Convert checks the tag and then calls the private
 * constructor, which reads the same three keys back, so the keys written and the keys read must
 * stay identical.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 试卷科目
    /// </summary>
    public class ExamSubjectMessage : DictionaryMessage
    {
        /// <summary>
        /// 试卷科目的Id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 科目的名称
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// 科目包含的题
        /// </summary>
        public List<string> Items { get; set; }

        /// <summary>
        /// 试卷科目
        /// </summary>
        /// <param name="id"></param>
        /// <param name="subject"></param>
        /// <param name="items"></param>
        public ExamSubjectMessage(string id, string subject, List<string> items) : base(TeachingTags.ExamSubjectMessage)
        {
            Id = id;
            Subject = subject;
            Items = items;
            // Items must not be null, because the loop enumerates it and a null list throws before
            // any element is added. An empty list gives an empty Items list element.
            var itemElement = new ListElement();
            foreach (var item in Items)
            {
                itemElement.AddMessage(TeachingTags.Item, new StringElement(item));
            }
            AddMessage(TeachingTags.Id, new StringElement(Id));
            AddMessage(TeachingTags.Subject, new StringElement(Subject));
            AddMessage(TeachingTags.Items, itemElement);
        }

        #region 反向转换支持.

        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        private ExamSubjectMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
            Subject = GetElement<StringElement>(TeachingTags.Subject).Value;
            // Each list entry's Element is cast to StringElement, so an entry holding any other
            // element type throws an InvalidCastException here.
            Items = GetElement<ListElement>(TeachingTags.Items).Value.Select(x => ((StringElement)x.Element).Value).ToList();
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static ExamSubjectMessage Convert(Message message)
        {
            if (message.Tag != TeachingTags.ExamSubjectMessage)
            {
                return null;
            }
            return new ExamSubjectMessage(message);
        }

        #endregion
    }
}
