/*
 * Paged request for a teacher's classes with a keyword filter. Values are written under their tags
 * when built and read back from a received message only through Convert.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 获取授课班级请求。
    /// </summary>
    public class GetClassesRequest : ClientRequestMessage
    {
        public string TeacherId { get; }

        public int PageIndex { get; }

        public int PageSize { get; }

        public string Keyword { get; }

        public GetClassesRequest(string teacherId, int pageIndex, int pageSize, string keyword)
            : base(TeachingTags.GetClassesRequest)
        {
            TeacherId = teacherId;
            PageIndex = pageIndex;
            PageSize = pageSize;
            Keyword = keyword;
            // Elements are written from the parameters, which hold the same values just stored in
            // the properties.
            AddMessage(TeachingTags.TeacherId, new StringElement(teacherId));
            AddMessage(TeachingTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(TeachingTags.PageSize, new IntegerElement(pageSize));
            AddMessage(TeachingTags.Keyword, new StringElement(keyword));
        }

        private GetClassesRequest(Message message)
            : base(message)
        {
            TeacherId = GetElement<StringElement>(TeachingTags.TeacherId).Value;
            PageIndex = GetElement<IntegerElement>(TeachingTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(TeachingTags.PageSize).Value;
            Keyword = GetElement<StringElement>(TeachingTags.Keyword).Value;
        }

        public static GetClassesRequest Convert(Message message)
        {
            // Exceptions from the reading constructor are caught, logged with the type name and
            // turned into null, so callers get the same null for a wrong tag as for a message that
            // fails to read.
            try
            {
                if (message.Tag != TeachingTags.GetClassesRequest)
                    return null;

                return new GetClassesRequest(message);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"The message is not a {nameof(GetClassesRequest)}, error:{e}");
            }
            return null;
        }
    }
}
