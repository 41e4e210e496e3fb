/*
 * Result of a class query that holds a total count and a class list. The list starts empty and is
 * filled through Add after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 获取授课班级结果。
    /// </summary>
    public class GetClassesResult : DictionaryMessage
    {
        /// <summary>
        /// Kept so that Add can keep appending to the same element already registered under the
        /// Classes tag.
        /// </summary>
        private readonly ListElement _classes;

        /// <summary>
        /// Decodes every entry on each access and returns a new list.
        /// </summary>
        public IReadOnlyList<ClassMessage> Classes => _classes.Value.Select(ClassMessage.Convert).ToList();

        public int TotalCount { get; }

        /// <summary>
        /// totalCount defaults to 0 and is fixed here, separately from the list, so nothing makes
        /// it match the number of classes later added.
        /// </summary>
        public GetClassesResult(int totalCount = 0)
            : base(TeachingTags.GetClassesResult)
        {
            _classes = new ListElement();
            AddMessage(TeachingTags.Classes, _classes);
            TotalCount = totalCount;
            AddMessage(TeachingTags.TotalCount, new IntegerElement(totalCount));
        }

        private GetClassesResult(Message message)
            : base(message)
        {
            _classes = GetElement<ListElement>(TeachingTags.Classes);
            TotalCount = GetElement<IntegerElement>(TeachingTags.TotalCount).Value;
        }

        /// <summary>
        /// Appends to the element already in the message, so added classes are part of what is
        /// sent, in call order.
        /// </summary>
        public void Add(ClassMessage classMessage)
        {
            _classes.AddMessage(classMessage);
        }

        /// <summary>
        /// Returns null on a wrong tag, and also after logging when reading throws.
        /// </summary>
        public static GetClassesResult Convert(Message message)
        {
            try
            {
                if (message.Tag != TeachingTags.GetClassesResult)
                    return null;

                return new GetClassesResult(message);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"The message is not a {nameof(GetClassesResult)}, error:{e}");
            }
            return null;
        }
    }
}
