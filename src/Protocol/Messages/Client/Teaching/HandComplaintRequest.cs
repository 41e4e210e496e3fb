/*
 * Carries a complaint about a record: the record's id, the complaint text and a flag saying
 * whether the teacher side sent it. The first constructor stores the three values and writes them
 * as string, string and bool elements under Id, ContentOfComplaint and IsTeacher. Convert checks
 * for the HandComplaintRequest tag and hands matching messages to the message constructor, which
 * reads the same keys back.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 投诉
    /// </summary>
    public class HandComplaintRequest : ClientRequestMessage
    {
        /// <summary>
        /// 作答记录或听课记录的Id
        /// </summary>
        public string Id { get; }
        /// <summary>
        /// 投诉内容
        /// </summary>
        public string ContentOfComplaint { get; }
        /// <summary>
        /// 是否老师端投诉
        /// </summary>
        public bool IsTeacher { get; }

        /// <summary>
        /// 投诉
        /// </summary>
        /// <param name="id">作答记录或听课记录的Id</param>
        /// <param name="contentOfComplaint">投诉内容</param>
        /// <param name="isTeacher">是否老师端投诉</param>
        public HandComplaintRequest(string id, string contentOfComplaint, bool isTeacher)
            : base(TeachingTags.HandComplaintRequest)
        {
            Id = id;
            ContentOfComplaint = contentOfComplaint;
            IsTeacher = isTeacher;
            AddMessage(TeachingTags.Id, new StringElement(Id));
            AddMessage(TeachingTags.ContentOfComplaint, new StringElement(ContentOfComplaint));
            AddMessage(TeachingTags.IsTeacher, new BoolElement(IsTeacher));
        }

        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        public HandComplaintRequest(Message message)
            : base(message)
        {
            // Because this constructor is public, it can be called without Convert, and then no
            // tag check runs. It relies on the three keys written by the other constructor.
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
            ContentOfComplaint = GetElement<StringElement>(TeachingTags.ContentOfComplaint).Value;
            IsTeacher = GetElement<BoolElement>(TeachingTags.IsTeacher).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static HandComplaintRequest Convert(Message message)
        {
            // Any other tag gives null rather than an exception, so a message can be tried against
            // several Convert methods in turn.
            if (message.Tag != TeachingTags.HandComplaintRequest)
            {
                return null;
            }
            return new HandComplaintRequest(message);
        }
        #endregion 
    }
}
