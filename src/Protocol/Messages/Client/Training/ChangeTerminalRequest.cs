/*
 * Represents a client request to switch a course to a given terminal, holding only the course ID
 * and the terminal ID. Both values are written as string elements under the ChangeTerminalRequest
 * tag. Convert filters on that tag, and the private constructor reads the two strings back.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 切换终端请求。
    /// </summary>
    class ChangeTerminalRequest : ClientRequestMessage
    {
        #region 属性

        /// <summary>
        /// 获取要切换的课程ID。
        /// </summary>
        public string CourseId { get; }

        /// <summary>
        /// 获取要切换的终端ID。
        /// </summary>
        public string TerminalId { get; }

        #endregion

        #region 构造函数及相关方法

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="courseId">课程ID。</param>
        /// <param name="terminalId">终端ID。</param>
        public ChangeTerminalRequest(string courseId, string terminalId)
            : base(TrainingTags.ChangeTerminalRequest)
        {
            CourseId = courseId;
            TerminalId = terminalId;

            // Both IDs travel as string elements keyed by tag, which is how the Message
            // constructor finds them again.
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.TerminalId, new StringElement(TerminalId));
        }

        /// <summary>
        /// 由message构造的构造器。
        /// </summary>
        /// <param name="message">有效的Message对象。</param>
        private ChangeTerminalRequest(Message message)
            : base(message)
        {
            // Both lookups expect StringElement under their tags, matching what the public
            // constructor wrote.
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            TerminalId = GetElement<StringElement>(TrainingTags.TerminalId).Value;
        }

        /// <summary>
        /// 转换器，用于从一个Message对象得到一个ChangeTerminalRequest对象。
        /// </summary>
        /// <param name="message">有效的Message对象</param>
        /// <returns>如果解析成功，则返回一个ChangeTerminalRequest对象，否则，返回null</returns>
        public static ChangeTerminalRequest Convert(Message message)
        {
            // A message with another tag gives null, so nothing is parsed from it.
            if (message.Tag != TrainingTags.ChangeTerminalRequest)
                return null;

            return new ChangeTerminalRequest(message);
        }

        #endregion
    }
}
